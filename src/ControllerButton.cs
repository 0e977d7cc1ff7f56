/*
 * Wraps a UI button whose localized, upper-cased label and outline follow its enabled state.
 * EnableButton and DisableButton take the battle-scene manager for the label lookup. Calling
 * DisableButton with disableForever true blocks every later EnableButton, and calling it with
 * false lifts the block.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ControllerButton : MonoBehaviour
{
    public void EnableButton(MetaManagerBattleScene data)
    {
        if (this.permanentlyDisabled)
        {
            return;
        }
        this.button.interactable = true;
        // An empty string ID keeps the label as it is.
        if (this.enabledStringID != "")
        {
            this.text.text = data.managerLocalization.GetString(this.enabledStringID).ToUpper();
        }
        // The colour override is applied only when enabling; disabling leaves the colour
        // unchanged.
        if (this.overrideTextColor)
        {
            this.text.color = this.textColor;
        }
        if (this.outline != null)
        {
            this.outline.SetActive(true);
        }
    }

    public void DisableButton(bool disableForever, MetaManagerBattleScene data)
    {
        this.permanentlyDisabled = disableForever;
        this.button.interactable = false;
        if (this.disabledStringID != "")
        {
            this.text.text = data.managerLocalization.GetString(this.disabledStringID).ToUpper();
        }
        if (this.outline != null)
        {
            this.outline.SetActive(false);
        }
    }

    public void SlideButton()
    {
        // Without a slide point, the button does not move.
        if (this.slidePoint == null)
        {
            return;
        }
        LeanTween.move(this.buttonBackground, this.slidePoint.transform.position, 0.25f);
    }

    public Button button;

    public TextMeshProUGUI text;

    public TextMeshProUGUI text2;

    public string enabledStringID;

    public string disabledStringID;

    public bool overrideTextColor;

    public Color textColor;

    public GameObject outline;

    public GameObject buttonBackground;

    public GameObject slidePoint;

    private bool permanentlyDisabled;
}
