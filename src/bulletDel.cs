/*
 * Destroys its own object when it leaves a trigger tagged bulletDeleter.
 */
using UnityEngine;

public class bulletDel : MonoBehaviour
{
    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "bulletDeleter")
        {
            Destroy(this.gameObject);
        }

    }
}
