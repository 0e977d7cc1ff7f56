/*
 * Loops a UI Image through sprites while animate is true, changing frame every 0.2 seconds, or
 * every overRideTimerValue seconds when overRideTimer is set before Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class ObjectAnimation_UI : MonoBehaviour
{
    public bool animate;
    public Image objectSpriteRenderer;
    public Sprite[] sprites;
    [Header("Options")]
    public bool overRideTimer;
    public float overRideTimerValue = 0.05f;
    public bool destroyAfterAnimation;
    float timer;
    float timerMax = 0.2f;
    int spriteNumber = 0;

    void Awake()
    {
      if(overRideTimer)
      {
        timerMax = overRideTimerValue;
      }
    }

    // Update is called once per frame
    void Update()
    {
      AnimateUnit();
    }

    void AnimateUnit()
    {
    if (!animate) return;

    if(timer > 0)
    {
      timer -= Time.deltaTime;
    }
    else
    {
      // The timer starts at 0, so with 3 sprites the first active frame shows index 1, then 2,
      // then 0. Wrapping to 0 destroys the object when destroyAfterAnimation is set.
      spriteNumber = (spriteNumber+1) % sprites.Length;

      if(spriteNumber == 0 && destroyAfterAnimation)
        Destroy(gameObject);

      timer = timerMax;
      objectSpriteRenderer.sprite = sprites[spriteNumber];
    }
    }
}
