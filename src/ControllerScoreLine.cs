/*
 * Fills one score row with a number and a localized description, then fades both in together after
 * the given delay, each over one second.
 */
using UnityEngine;
using TMPro;

public class ControllerScoreLine : MonoBehaviour
{
    public TextMeshProUGUI scoreDescription;
    public TextMeshProUGUI scoreAmount;

    /// <summary>
    /// Overwritten on each SetScore with the description's current colour, whose RGB both texts
    /// then use.
    /// </summary>
    public Color color;
    
    public void SetScore(int score, int otherValue, string locID, float delay, MetaManagerBattleScene data)
    {
        color = scoreDescription.color;
        scoreAmount.text = score.ToString();
        // otherValue fills the localized format, and any " (0)" is stripped, so a template such as
        // "Kills ({0})" with 0 gives "Kills".
        scoreDescription.text = string.Format(data.managerLocalization.GetString(locID), otherValue).Replace(" (0)", "");

        // The amount text takes the description's RGB too, replacing its own colour.
        scoreDescription.color = new Color(color.r, color.g, color.b, 0);
        scoreAmount.color = new Color(color.r, color.g, color.b, 0);

        LeanTween.delayedCall(scoreDescription.gameObject, delay, () =>
        {
            LeanTween.value(scoreDescription.gameObject,
                a => { scoreDescription.color = a; },
                new Color(scoreDescription.color.r, scoreDescription.color.g, scoreDescription.color.b, 0),
                new Color(scoreDescription.color.r, scoreDescription.color.g, scoreDescription.color.b, 1), 1);            
        });

        LeanTween.delayedCall(scoreAmount.gameObject, delay, () =>
        {
            LeanTween.value(scoreAmount.gameObject,
                a => { scoreAmount.color = a; },
                new Color(scoreAmount.color.r, scoreAmount.color.g, scoreAmount.color.b, 0),
                new Color(scoreAmount.color.r, scoreAmount.color.g, scoreAmount.color.b, 1), 1);  
            
        });
    }
}
