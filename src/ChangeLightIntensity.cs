/*
 * Pulses a 2D light: it sets the starting intensity at once, then loops a sine-eased tween back
 * and forth between the starting and ending intensity, with each leg lasting period seconds.
 */
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;

public class ChangeLightIntensity : MonoBehaviour
{
    public Light2D lightObj;
    public float startingIntensity;
    public float endingIntensity;
    public float period = 5f;

    void Start()
    {
      ChangeIntesnity(startingIntensity);

      LeanTween.value(lightObj.gameObject, ChangeIntesnity, startingIntensity, endingIntensity, period).setEaseInOutSine().setLoopPingPong();
    }

    void ChangeIntesnity(float f)
    {
      lightObj.intensity = f;
    }
}
