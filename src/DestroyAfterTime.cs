using UnityEngine;

public class DestroyAfterTime : MonoBehaviour
{
    public float lifeTime = 1f;
    // Update is called once per frame
    void Update()
    {
        // Counts down lifetime per frame; the object is destroyed on the first frame after it
        // reaches zero.
        if(lifeTime > 0)
        {
          lifeTime -= Time.deltaTime;
        }
        else
        {
          Destroy(gameObject);
        }
    }
}
