/*
 * Animates the scene's top and bottom border bars by tweening their heights between 0 and 160 over
 * half a second, with panelIsShown stopping ShowPanel from restarting an open animation, and
 * briefly flashes a localized game-saved message.
 */
using UnityEngine;
using TMPro;

public class ControllerSceneBorder : MonoBehaviour
{
    public RectTransform topBorder;
    public RectTransform bottomBorder;

    public TextMeshProUGUI gameSavedText;

    private bool panelIsShown = false;

    /// <summary>
    /// Marks the borders as shown without tweening them, so ShowPanel does nothing until HidePanel
    /// clears the flag.
    /// </summary>
    public void SetPanel()
    {
        panelIsShown = true;
    }

    public void ShowPanel()
    {
        if (panelIsShown)
            return;
        
        LeanTween.size(topBorder, new Vector2(topBorder.rect.width, 160), 0.5f);
        LeanTween.size(bottomBorder, new Vector2(bottomBorder.rect.width, 160), 0.5f);

        panelIsShown = true;
    }

    /// <summary>
    /// Runs whether or not the borders are open, and always clears the flag.
    /// </summary>
    public void HidePanel()
    {
        LeanTween.size(topBorder, new Vector2(topBorder.rect.width, 0), 0.5f);
        LeanTween.size(bottomBorder, new Vector2(bottomBorder.rect.width, 0), 0.5f);
        
        panelIsShown = false;
    }
    
    /// <summary>
    /// The text waits 1.2 s, fades to opaque grey over 0.5 s, then FlashGameSavedOff fades it out
    /// over 1 s, about 2.7 s in all; a missing text object skips the flash.
    /// </summary>
    public void FlashGameSaved(MetaManagerBattleScene data)
    {
        if (gameSavedText == null)
            return;
     
        gameSavedText.text = data.managerLocalization.GetString("GameSaved");
        gameSavedText.color = new Color(0.25f, 0.25f, 0.25f, 0);
        
        LeanTween.delayedCall(gameSavedText.gameObject, 1.2f, () =>
        {
            LeanTween.value(gameSavedText.gameObject,
                a => { gameSavedText.color = a; },
                new Color(gameSavedText.color.r, gameSavedText.color.g, gameSavedText.color.b, 0),
                new Color(gameSavedText.color.r, gameSavedText.color.g, gameSavedText.color.b, 1), 0.5f)
                .setOnComplete(FlashGameSavedOff);
        });     
    }

    private void FlashGameSavedOff()
    {
        LeanTween.value(gameSavedText.gameObject,
            a => { gameSavedText.color = a; },
            new Color(gameSavedText.color.r, gameSavedText.color.g, gameSavedText.color.b, 1),
            new Color(gameSavedText.color.r, gameSavedText.color.g, gameSavedText.color.b, 0), 1);
    }
}
