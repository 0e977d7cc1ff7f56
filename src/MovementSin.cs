/*
 * Bobs the object without end between its current local Y and offsetY, with one leg per period.
 */
using UnityEngine;

public class MovementSin : MonoBehaviour
{
    public float offsetY = 1f;
    public float period = 1f;
    void Start()
    {
      LeanTween.moveLocalY(gameObject, offsetY, period).setEaseInOutSine().setLoopPingPong();
    }
}
