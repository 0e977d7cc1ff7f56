/*
 * Moves the object by speed each second. With destroyAfterTime set, it destroys the object once
 * destroyTimer drops below zero and never checks the X limits; with limitX set, movement stops
 * once x leaves the range from xLimit[0] to xLimit[1].
 */
using UnityEngine;

public class BasicMoveAnimation : MonoBehaviour
{
    public Vector3 speed;

    public bool limitX;
    /// <summary>
    /// Read only when limitX is set, and must then hold at least two entries: the minimum and
    /// maximum x.
    /// </summary>
    public float[] xLimit;

    public bool destroyAfterTime;
    public float destroyTimer = 4;
    
    void Update()
    {
        transform.position += speed * Time.deltaTime;

        if (destroyAfterTime)
        {
            destroyTimer -= Time.deltaTime;

            if (destroyTimer < 0)
            {
                Destroy(this.gameObject);
            }
            
            return;
        }
        
        if (limitX)
        {
            if (transform.position.x < xLimit[0])
            {
                // Stopping zeroes the whole velocity, Y and Z as well as X, and it stays zero from
                // then on.
                speed = Vector3.zero;
            }

            if (transform.position.x > xLimit[1])
            {
                speed = Vector3.zero;
            }
        }
    }
}
