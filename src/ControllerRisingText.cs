/*
 * Animates a floating combat label: a number or string rises, pops in size, fades out and then
 * destroys its own object. Both setters must set isString before calling Move, which reads it to
 * pick the height and timing.
 */
using UnityEngine;
using UnityEngine.Events;
using TMPro;
using UnityEngine.UI;

public class ControllerRisingText : MonoBehaviour
{
    [SerializeField] private TextMeshPro text;
    public bool isString;

    public void SetTextInt(int amount, Color color)
    {
        text.text = amount.ToString();
        text.color = color;
        isString = false;

        Move(0,5,7);
    }

    public void SetTextString(string _text, Color color)
    {
        int spamDampenOffset = 0;
        ManagerBattleStats stats = FindObjectOfType<ManagerBattleStats>();
        if (stats != null)
        {
            // The counter mod 3 cycles 0, 1, 2, so back-to-back strings stop at heights 1.2, 0.9
            // and 0.6 instead of overlapping; without ManagerBattleStats the offset stays 0.
            spamDampenOffset = stats.GetNumberOfTextSpawns() % 3;
            stats.IncrementNumberOfTextSpawns();
        }

        float distanceModifier = -1*spamDampenOffset*.3f;
        text.text = _text;
        text.color = color;
        isString = true;

        Move(distanceModifier, 3, 3.5f);
    }

    private void Move(float distanceModifier, float fontSizeStart, float fontSizePop)
    {
        float distanceToMove = isString ? 1.2f + distanceModifier : .15f + distanceModifier;
        float delay = isString ? 2.5f : 2f;
        // moveLocalY targets an absolute local Y, not an offset from the current one.
        LeanTween.moveLocalY(text.gameObject, distanceToMove, 1.75f).setEaseOutQuint();
        LeanTween.value(text.gameObject, (float val) => 
        {
            text.fontSize = val;
        }, fontSizeStart, fontSizePop, .25f).setEaseInOutCubic().setLoopPingPong(1);
        // The fade starts at delay minus one (1.5 s for strings, 1 s for numbers) and lasts 1 s
        // before the object is destroyed.
        LeanTween.delayedCall(text.gameObject, delay-1, () => 
        {
            LeanTween.value(text.gameObject, (Color val) => 
            {
                text.color = val;
            }, new Color(text.color.r, text.color.g, text.color.b, text.color.a), 
            new Color(text.color.r, text.color.g, text.color.b, 0), 1).setOnComplete(DestoryThisObject);
        });
    }

    private void DestoryThisObject()
    {
        Destroy(this.gameObject);
    }
}
