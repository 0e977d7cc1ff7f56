/*
 * Tweens the RectTransform's scale to endSize over time seconds with the chosen easing as soon as
 * Awake runs, and loops it back and forth when pingPong is set.
 */
using UnityEngine;

public class Scale : MonoBehaviour
{
    public RectTransform rectTransform;
    public Vector3 endSize;
    public float time;
    public bool pingPong;
    public LeanTweenType easingType;

      void Awake()
      {
        if(pingPong)
        {
          LeanTween.scale(rectTransform, endSize, time).setEase(easingType).setLoopPingPong();
        }
        else
        {
          LeanTween.scale(rectTransform, endSize, time).setEase(easingType);
        }
      }
}
