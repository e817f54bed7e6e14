/*
 * Spawns enemies at a random x between minX and maxX. While canSpawn is true, Update starts
 * SpawnObject. SpawnObject spawns one enemy, clears canSpawn, waits waitTime and sets canSpawn
 * again. spawnMode picks the tag for new enemies, and mainSwitch ends the cycle after the current
 * spawn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class enemySpawn : MonoBehaviour
{

    public GameObject objectToSpawn;

    public float waitTime;

    public bool canSpawn;
    public bool mainSwitch;

    public float speed = 2;

    [SerializeField]
    private float minX = -160f;
    [SerializeField]
    private float maxX = -105f;

    [SerializeField]
    private Transform parent;

    public bool spawnMode = true;

    // Update is called once per frame
    void Update()
    {
        if (canSpawn == true)
        {
            StartCoroutine(SpawnObject());
        }
    }

    IEnumerator SpawnObject()
    {
        GameObject x = Instantiate(objectToSpawn, new Vector3(Random.Range(minX, maxX), transform.position.y, transform.position.z), Quaternion.Euler(0, 0, 0), parent);
        if(spawnMode == true)
        {
            x.gameObject.tag = "szunyogUntag";
        }
        else
        {
            x.gameObject.tag = "szunyog";
        }
        // Cleared before the first yield, so the next Update does not start a second coroutine.
        canSpawn = false;
        if (mainSwitch)
        {
            mainSwitch = false;
            yield break;
        }
        yield return new WaitForSeconds(waitTime);
        // Checked again after the wait, so a stop requested during the wait still ends the loop.
        if (mainSwitch)
        {
            mainSwitch = false;
            yield break;
        }
        canSpawn = true;
    }
}
