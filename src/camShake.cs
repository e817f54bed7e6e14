/*
 * Shakes the object up and down while shake is set, flipping the offset's sign each frame.
 */
using UnityEngine;

public class camShake : MonoBehaviour
{
    public bool shake = false;
    private float ShakeY = 0.8f;
    private float ShakeYSpeed = 0.8f;
    private void Update()
    {
        if(shake)
            {
            Vector2 offset = new Vector2(0, ShakeY);
            // Only the negative half is scaled, so the offsets run 0.8, -0.8, 0.64, -0.64, and
            // each pair cancels out.
            if (ShakeY < 0)
            {
                ShakeY *= ShakeYSpeed;
            }
            ShakeY = -ShakeY;
            this.transform.Translate(offset, Space.Self);
            }
    }

    


}
