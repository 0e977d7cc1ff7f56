using UnityEngine;

public class Rotate : MonoBehaviour
{
    public float speed;
    // Update is called once per frame
    void Update()
    {
        // Speed is in degrees per second around Z, independent of frame rate.
        transform.Rotate(new Vector3(0,0,speed)*Time.deltaTime);
    }
}
