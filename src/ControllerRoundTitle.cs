/*
 * Shows a phase banner. SetRoundTitle fades in a title with its background and shadow. When the
 * text fade-in completes, FadeOut holds the banner for a per-call delay and then fades everything
 * out, and Finish hides the panel and sets the flag that IsFinished reports. On a victory call,
 * ShowObjectives also staggers in the main objective and, if one exists, the bonus objective;
 * their fade-in callbacks colour the descriptions and play a sound. Those callbacks reuse the data
 * reference stored by SetRoundTitle, so SetRoundTitle must run first.
 */
using System;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class ControllerRoundTitle : MonoBehaviour
{
    public GameObject panelObj;
    public TextMeshProUGUI text;
    public Image background;
    public Image shadow;
    public ControllerObjective mainObjective;
    public ControllerObjective bonusObjective;
    /// <summary>
    /// Hold times between the end of the title fade-in and the start of its fade-out; for a victory
    /// the banner starts fading out at 4.0 s and is gone at 4.5 s, otherwise it starts at 1.5 s and
    /// is gone at 2.0 s.
    /// </summary>
    float delayBeforeFading = 1f;
    float delayBeforeFadingVictory = 3.5f;
    float delayThisTime;
    /// <summary>
    /// Duration in seconds of every fade in this class, both in and out.
    /// </summary>
    float fadeTime = 0.5f;
    public GameObject explosionSpriteRenderer;
    /// <summary>
    /// Set by SetRoundTitle and read later by the tween callbacks UpdateMainObjective and
    /// UpdateBonusObjective.
    /// </summary>
    MetaManagerBattleScene data;

    public void SetRoundTitle(string roundTitleString, bool isVictory, MetaManagerBattleScene _data)
    {
        this.data = _data;

        // With banners skipped, nothing is animated and isFinished is set at once, so a caller
        // polling IsFinished moves on straight away.
        if (this.data.managerSave.s.accountData.skipPhaseBanners == true)
        {
            isFinished = true;
            return;
        }
        
        
        delayThisTime = isVictory ? delayBeforeFadingVictory : delayBeforeFading;

        panelObj.SetActive(true);

        // Alphas go to zero before the tweens start, so each fade below runs from fully
        // transparent to opaque.
        text.color = new Color(text.color.r, text.color.g, text.color.b, 0);
        background.color = new Color(background.color.r, background.color.g, background.color.b, 0);
        shadow.color = new Color(shadow.color.r, shadow.color.g, shadow.color.b, 0);

        text.text = roundTitleString.ToUpper();

        // The start colour is read after the reset above, so it has alpha 0; FadeOut is chained
        // only to this text tween, while the background and shadow tweens run for the same
        // duration alongside it.
        LeanTween.value(text.gameObject,
            a => { text.color = a; },
            new Color(text.color.r, text.color.g, text.color.b, text.color.a),
            new Color(text.color.r, text.color.g, text.color.b, 1), fadeTime).setOnComplete(FadeOut);
        LeanTween.alpha(background.rectTransform, 1, fadeTime);
        LeanTween.alpha(shadow.rectTransform, 1, fadeTime);

        // Both objectives are hidden on every call, so a non-victory banner never shows objectives
        // left over from an earlier victory.
        mainObjective.gameObject.SetActive(false);
        bonusObjective.gameObject.SetActive(false);

        if (isVictory == true)
            ShowObjectives(this.data);

        // Reset here so IsFinished reports false until Finish runs at the end of the title
        // fade-out.
        isFinished = false;
    }

    void ShowObjectives(MetaManagerBattleScene data)
    {
        // Both objectives' texts take the main description's RGB with alpha 0, so the bonus text
        // colour follows the main one.
        var descriptionColor = mainObjective.objectiveDescription.color;
        descriptionColor.a = 0;
        
        // ***********************************************
        // Main objective
        // ***********************************************
        mainObjective.gameObject.SetActive(true);

        mainObjective.objectiveDescription.text = data.managerBonusObjectives.GetMainObjectiveDescription();
        mainObjective.goldAmount.text = data.managerBonusObjectives.GetMainObjectiveGoldAmount();

        mainObjective.objectiveDescription.color = descriptionColor;
        mainObjective.goldAmount.color = descriptionColor;

        mainObjective.image.sprite = data.managerBonusObjectives.GetMainObjectiveImage();
        mainObjective.image.color = new Color(1, 1, 1, 0);
        
        mainObjective.backgroundImage.color = new Color(0, 0, 0, 0);
        
        // The main objective starts fading in 0.5 s after the call, the same moment the title
        // finishes its own fade-in.
        LeanTween.delayedCall(mainObjective.gameObject, 0.5f, () =>
        {
            LeanTween.color(mainObjective.image.rectTransform, Color.white, fadeTime);
            LeanTween.color(mainObjective.backgroundImage.rectTransform, Color.black, fadeTime);

            LeanTween.value(mainObjective.gameObject,
                a => { mainObjective.goldAmount.color = a; },
                new Color(mainObjective.goldAmount.color.r, mainObjective.goldAmount.color.g, mainObjective.goldAmount.color.b, 0),
                new Color(mainObjective.goldAmount.color.r, mainObjective.goldAmount.color.g, mainObjective.goldAmount.color.b, 1), fadeTime);

            
            // Only the description tween carries the completion callback; with equal durations,
            // the gold amount finishes at the same time.
            LeanTween.value(mainObjective.gameObject,
                a => { mainObjective.objectiveDescription.color = a; },
                new Color(mainObjective.objectiveDescription.color.r, mainObjective.objectiveDescription.color.g,
                    mainObjective.objectiveDescription.color.b, 0),
                new Color(mainObjective.objectiveDescription.color.r, mainObjective.objectiveDescription.color.g,
                    mainObjective.objectiveDescription.color.b, 1), fadeTime).setOnComplete(UpdateMainObjective);
        });



        // ***********************************************
        // Bonus objective
        // ***********************************************
        if (data.managerBonusObjectives.BonusObjectiveExists() == false)
            return;

        // Reached only when a bonus objective exists; otherwise it stays hidden from
        // SetRoundTitle.
        bonusObjective.gameObject.SetActive(true);

        bonusObjective.objectiveDescription.text = data.managerBonusObjectives.GetBonusObjectiveDescription();
        bonusObjective.goldAmount.text = data.managerBonusObjectives.GetBonusObjectiveGoldAmount();

        bonusObjective.objectiveDescription.color = descriptionColor;
        bonusObjective.goldAmount.color = descriptionColor;
        
        // Unlike the main image, the bonus image starts as transparent black, so its tween to
        // white raises the RGB as well as the alpha.
        bonusObjective.image.color = new Color(0, 0, 0, 0);
        bonusObjective.image.sprite = data.managerBonusObjectives.GetBonusObjectiveImage();
        
        bonusObjective.backgroundImage.color = new Color(0, 0, 0, 0);
        
        // The bonus starts 1.5 s after the call, one second after the main objective, and its fade
        // ends at 2.0 s.
        LeanTween.delayedCall(bonusObjective.gameObject, 1.5f, () =>
        {
            LeanTween.color(bonusObjective.image.rectTransform, Color.white, fadeTime);
            LeanTween.color(bonusObjective.backgroundImage.rectTransform, Color.black, fadeTime);

            LeanTween.value(bonusObjective.gameObject,
                a => { bonusObjective.goldAmount.color = a; },
                new Color(bonusObjective.goldAmount.color.r, bonusObjective.goldAmount.color.g, bonusObjective.goldAmount.color.b, 0),
                new Color(bonusObjective.goldAmount.color.r, bonusObjective.goldAmount.color.g, bonusObjective.goldAmount.color.b, 1), fadeTime);
            
            LeanTween.value(bonusObjective.gameObject,
                a => { bonusObjective.objectiveDescription.color = a; },
                new Color(bonusObjective.objectiveDescription.color.r, bonusObjective.objectiveDescription.color.g,
                    bonusObjective.objectiveDescription.color.b, 0),
                new Color(bonusObjective.objectiveDescription.color.r, bonusObjective.objectiveDescription.color.g,
                    bonusObjective.objectiveDescription.color.b, 1), fadeTime).setOnComplete(UpdateBonusObjective);
        });
    }

    /// <summary>
    /// Runs when the main description has faded in and marks the main objective complete
    /// unconditionally, without asking the objectives manager.
    /// </summary>
    void UpdateMainObjective()
    {
        mainObjective.objectiveDescription.color = Color.green;
        data.managerSound.PlayObjectiveComplete();

    }

    /// <summary>
    /// Runs when the bonus description has faded in and shows the result of
    /// BonusObjectiveWasAchieved: green with the complete sound, or red and struck through with the
    /// failed sound.
    /// </summary>
    void UpdateBonusObjective()
    {
        if (data.managerBonusObjectives.BonusObjectiveWasAchieved() == true)
        {
            data.managerSound.PlayObjectiveComplete();
            bonusObjective.objectiveDescription.color = Color.green;
        }
        else
        {
            data.managerSound.PlayObjectiveFailed();
            bonusObjective.objectiveDescription.color = Color.red;
            bonusObjective.objectiveDescription.fontStyle = FontStyles.Strikethrough;
        }
     
    }
    
    /// <summary>
    /// Chained to the end of the title fade-in, so every fade-out here begins delayThisTime after
    /// that point; the objective images and backgrounds clear together with the title, while the
    /// objective texts are not tweened here.
    /// </summary>
    void FadeOut()
    {
        LeanTween.delayedCall(text.gameObject, delayThisTime, () =>
        {
            LeanTween.value(text.gameObject,
                a => { text.color = a; },
                new Color(text.color.r, text.color.g, text.color.b, text.color.a),
                new Color(text.color.r, text.color.g, text.color.b, 0), fadeTime).setOnComplete(Finish);

            LeanTween.alpha(background.rectTransform, 0, fadeTime);
            LeanTween.alpha(shadow.rectTransform, 0, fadeTime);
        });
        
        LeanTween.delayedCall(bonusObjective.gameObject, delayThisTime, () => { LeanTween.color(bonusObjective.image.rectTransform, Color.clear, fadeTime); });
        LeanTween.delayedCall(mainObjective.gameObject, delayThisTime, () => { LeanTween.color(mainObjective.image.rectTransform, Color.clear, fadeTime); });
        LeanTween.delayedCall(bonusObjective.gameObject, delayThisTime, () => { LeanTween.color(bonusObjective.backgroundImage.rectTransform, Color.clear, fadeTime); });
        LeanTween.delayedCall(mainObjective.gameObject, delayThisTime, () => { LeanTween.color(mainObjective.backgroundImage.rectTransform, Color.clear, fadeTime); });
    }

    /// <summary>
    /// Called when the title text reaches alpha 0; the background and shadow tweens started
    /// alongside it have the same length.
    /// </summary>
    void Finish()
    {
        panelObj.SetActive(false);
        isFinished = true;
    }

    /// <summary>
    /// False until a skipped banner or a finished fade-out sets it; callers poll it through
    /// IsFinished.
    /// </summary>
    private bool isFinished;

    public bool IsFinished()
    {
        return isFinished;
    }
}
