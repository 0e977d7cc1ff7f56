/*
 * Fills one tile of the bestiary grid. SetController reads the save to decide whether the unit is
 * unlocked: unlocked tiles show the name and a lightly faded sprite, and locked ones show "???", a
 * dark silhouette and a disabled button. It also collects the unit and up to two further
 * levelled-up forms. DisplayUnit sends that list to the owning bestiary, clears every glow and
 * lights its own.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ControllerBestiaryUnitPreview : MonoBehaviour
{
    public void SetController(CSUnitData unitData, ControllerBestiary _controllerBestiary, MetaManagerAllScenes _meta)
    {
        this.meta = _meta;
        this.isUnlocked = this.meta.managerSave.s.GetUnitAccountData(unitData.GetLocID()).isUnlocked;
        this.unitImage.sprite = unitData.GetMainSprite();
        // The localized name is stored whether or not the unit is unlocked, even though only
        // unlocked tiles show it.
        this.localizedNameForSorting = this.meta.managerLocalization.GetString(unitData.GetNameID());
        if (this.isUnlocked)
        {
            this.unitName.text = this.localizedNameForSorting;
            this.unitImage.color = new Color(1f, 1f, 1f, 0.8f);
        }
        else
        {
            this.unitName.text = "???";
            this.unitImage.color = new Color(0f, 0f, 0f, 0.6f);
            this.button.interactable = false;
        }
        this.controllerBestiary = _controllerBestiary;
        // The form chain is the base unit, its levelled version, and that version's levelled
        // version, so a tile holds at most three forms.
        this.unitAndLevels.Add(unitData);
        if (unitData.GetLeveldUpVersion() != null)
        {
            this.unitAndLevels.Add(unitData.GetLeveldUpVersion());
            if (unitData.GetLeveldUpVersion().GetLeveldUpVersion() != null)
            {
                this.unitAndLevels.Add(unitData.GetLeveldUpVersion().GetLeveldUpVersion());
            }
        }
        this.ToggleGlow(false);
    }

    public void ToggleGlow(bool on)
    {
        this.unitGlow.gameObject.SetActive(on);
    }

    public void DisplayUnit(bool surpressClick)
    {
        // Locked tiles do nothing, even when DisplayUnit is called from code rather than from the
        // button.
        if (!this.isUnlocked)
        {
            return;
        }
        if (!surpressClick)
        {
            this.meta.managerSound.PlayClick();
        }
        this.controllerBestiary.UpdateUnitDisplay(this.unitAndLevels);
        this.controllerBestiary.ClearGlows();
        this.ToggleGlow(true);
    }

    /// <summary>
    /// The overload with no arguments always plays the click and fits a button callback.
    /// </summary>
    public void DisplayUnit()
    {
        this.DisplayUnit(false);
    }

    private List<CSUnitData> unitAndLevels = new List<CSUnitData>();

    public string localizedNameForSorting;

    public Image unitImage;

    public Image unitGlow;

    public Button button;

    public TextMeshProUGUI unitName;

    private ControllerBestiary controllerBestiary;

    private bool isUnlocked;

    private MetaManagerAllScenes meta;
}
