/*
 * Plays the victory sequence after Abaddon is defeated. SetPanel fills the two text lines, makes
 * them transparent and starts a chain of LeanTween callbacks. The background fades from clear to
 * white over 2 s, then after a 1.5 s delay the top line fades in over 1 s. After another 1.5 s
 * delay the bottom line does the same, and 3 s later the score panel is shown.
 */
using UnityEngine.EventSystems;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ControllerDefeatAbaddon : MonoBehaviour
{
    public TextMeshProUGUI textTopLine;
    public TextMeshProUGUI textBottomLine;
    public GameObject panelObj;
    public Image backgroundImage;
    MetaManagerBattleScene data;

    public void SetPanel(MetaManagerBattleScene _data)
    {
        data = _data;
        backgroundImage.color = Color.clear;
        CSDifficultyLevel level = ManagerDifficulty.GetCurrentDifficultyLevel(data.metaManagerAllScenes);
        // The bottom line reads the upper-cased level name followed by the localized Completed
        // text, and it is blanked when the level sets dontShowDescription.
        textBottomLine.text = string.Format("{0} {1}", data.managerLocalization.GetString(level.GetLocID()).ToUpper(), data.managerLocalization.GetString("Completed"));
        if(level.dontShowDescription == true)
        {
            textBottomLine.text = string.Format("");
        }
        // Both lines take the top line's color with zero alpha, so the bottom line also takes on
        // the top line's RGB.
        Color clearedColor = textTopLine.color;
        clearedColor.a = 0;
        textBottomLine.color = clearedColor;
        textTopLine.text = data.managerLocalization.GetString("AbaddonDefeatedVictoryLine");
        textTopLine.color = clearedColor;
        panelObj.SetActive(true);
        AnimatePanel();
    }

    void AnimatePanel()
    {
        LeanTween.color(backgroundImage.rectTransform, Color.white, 2).setOnComplete(FadeInTopText);
    }

    void FadeInTopText()
    {
        LeanTween.delayedCall(textTopLine.gameObject, 1.5f, delegate ()
        {
            // Fades alpha from 0 to 1 over one second, keeping the line's RGB, and chains the
            // bottom line when it completes.
            LeanTween.value(textTopLine.gameObject, delegate (Color a)
            {
                textTopLine.color = a;
            }, new Color(textTopLine.color.r, textTopLine.color.g, textTopLine.color.b, 0), new Color(textTopLine.color.r, textTopLine.color.g, textTopLine.color.b, 1), 1).setOnComplete(FadeInBottomText);
        }
        );
    }

    void FadeInBottomText()
    {
        LeanTween.delayedCall(textBottomLine.gameObject, 1.5f, delegate ()
        {
            LeanTween.value(textBottomLine.gameObject, delegate (Color a)
            {
                textBottomLine.color = a;
            }, new Color(textBottomLine.color.r, textBottomLine.color.g, textBottomLine.color.b, 0), new Color(textBottomLine.color.r, textBottomLine.color.g, textBottomLine.color.b, 1), 1).setOnComplete(Finish);
        }
        );
    }

    void Finish()
    {
        LeanTween.delayedCall(gameObject, 3.0f, delegate ()
        {
            // The stored managers open the score panel, passing true as the first argument.
            data.managerUI.controllrScorePanel.ShowPanel(true, data);
        }
        );
    }

}
