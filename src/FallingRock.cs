/*
 * Plays a falling-rock effect. Awake hides the rock and schedules MoveRock after a random delay,
 * and MoveRock fades the rock in while dropping it to local Y 0. When the fade ends,
 * StartAnimation clears the rock sprite, shows the first impact frame and plays the sound. Update
 * then steps through the frames every 0.2 seconds. After the last frame the object is destroyed,
 * or, if debris is set, the rock shows the debris, which fades out before the object is destroyed.
 */
using UnityEngine;

public class FallingRock : MonoBehaviour
{
  public GameObject rockObj;
  public SpriteRenderer animationSpriteRenderer;
  public Sprite[] sprites;
  public Sprite debrisSprite;
  float delayTimer;
  public float time = 0.5f;
  public float delayTimerMin = 0.5f;
  public float delayTimerMax = 2f;
  public AudioClip sfx;

  float timer = 0.2f;
  float timerMax = 0.2f;
  bool animate = false;
  int spriteNumber = 0;

    void Awake()
    {
      rockObj.GetComponent<SpriteRenderer>().color = new Color(1,1,1,0);
      delayTimer = Random.Range(delayTimerMin, delayTimerMax);

      // Invoke finds the method by its name string, so that string must match MoveRock.
      Invoke("MoveRock", delayTimer);


    }

    void Update()
    {
      Animate();
    }

    void MoveRock()
    {
        LeanTween.alpha(rockObj, 1, time).setEase(LeanTweenType.linear).setOnComplete(StartAnimation);
        LeanTween.moveLocalY(rockObj, 0, time).setEase(LeanTweenType.easeInCubic);
    }

    void StartAnimation()
    {
      animate = true;
      rockObj.GetComponent<SpriteRenderer>().sprite = null;
      animationSpriteRenderer.sprite = sprites[spriteNumber];

      if(FindObjectOfType<ManagerSound>() != null)
        FindObjectOfType<ManagerSound>().PlaySFX(sfx, 1f, 1f, 1f);
    }

    void Animate()
    {
    if (!animate) return;

      if(timer > 0)
      {
        timer -= Time.deltaTime;
      }
      else
      {
            timer = timerMax;
            spriteNumber += 1;
            animationSpriteRenderer.sprite = sprites[spriteNumber];

        // Stops on the last index: with 5 sprites it ends right after showing index 4.
        if(spriteNumber >= sprites.Length -1)
        {
          animate= false;
          if(debrisSprite == null || rockObj == null)
          {
            DestoryThisObj();
          }
          else
          {
            rockObj.GetComponent<SpriteRenderer>().sprite = debrisSprite;
            LeanTween.alpha(animationSpriteRenderer.gameObject, 0, 0.2f);
            // The debris stays for 0.5 seconds, then fades over 1.2 seconds, and then the object
            // is destroyed.
            LeanTween.delayedCall(rockObj, 0.5f, delegate()
            {
              LeanTween.alpha(rockObj, 0, 1.2f).setOnComplete(DestoryThisObj);
            }
            );
          }

        }
      }
    }

    void DestoryThisObj()
    {
      Destroy(gameObject);
    }
}
