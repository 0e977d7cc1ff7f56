/*
 * Destroys this GameObject, or its parent, when called; DestroyParent needs the object to have a
 * parent.
 */
using UnityEngine;

public class DestroyAnimation : MonoBehaviour
{
    public void DestroySelf()
    {
      Destroy(gameObject);
    }

    public void DestroyParent()
    {
        Destroy(transform.parent.gameObject);
    }
}
