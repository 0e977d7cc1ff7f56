/*
 * Shows one spell slot and its remaining casts. SetButton loads a spell and resets its casts to
 * the maximum. ReduceSpellCasts and ActivateButton make sure the button cannot be pressed once no
 * casts are left. DeploySpell hands this button to the deploy manager.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ControllerSpellButton : MonoBehaviour
{
    public Button button;
    public Image icon;
    public TextMeshProUGUI numberOfCasts;
    public ToolTipUIText tooltip;

    private int castsRemaining = 1;
    private CSSpellData spellData;

    public void SetButtonAsLocked(Sprite sprite)
    {
        button.interactable = false;
        icon.sprite = sprite;
        numberOfCasts.text = "";
    }

    public void SetButton(CCSpell spell, MetaManagerBattleScene data)
    {
        if (spell == null)
            return;

        var spellName = data.managerLocalization.GetString(spell.GetNameLocID());
        var spellDesc = data.managerLocalization.GetString(spell.GetDescriptionLocID());
        
        // Outside battle, a red note is added to the tooltip saying the spell can only be used in
        // battle.
        if(data.managerAreas.GetCurrentEntity().entityType != CSMapEntity.Type.Battle)
            spellDesc += string.Format("\n\n<color=red>{0}</color>", data.managerLocalization.GetString("SpellIsOnlyUsableInBattle"));

        tooltip.SetTooltipText(spellName, spellDesc);

        spellData = spell.GetSpellData();
        
        icon.sprite = spellData.GetSprite();

        // Each call refills casts to the maximum, so with a maximum of 2 the label shows "2/2",
        // and "1/2" after one cast.
        castsRemaining = spellData.GetMaxCasts();
        UpdateText();
    }

    private void UpdateText()
    {
        if( spellData == null)
        {
            button.interactable = false;
            return;
        }

        numberOfCasts.text = string.Format("{0}/{1}", castsRemaining, spellData.GetMaxCasts());
    }

    /// <summary>
    /// Returns a new CCSpell built from the stored spell data, not the instance passed to
    /// SetButton.
    /// </summary>
    public CCSpell GetSpell()
    {
        return new CCSpell(spellData);
    }

    public void ReduceSpellCasts()
    {
        castsRemaining--;
        UpdateText();
        CheckIfCastsRemain();
    }

    /// <summary>
    /// Even when asked to activate, a button with no casts left stays disabled.
    /// </summary>
    public void ActivateButton(bool activate)
    {
        if(spellData == null)
        {
            button.interactable = false;
            return;
        }

        button.interactable = activate;
        CheckIfCastsRemain();
    }
    
    public void DeploySpell()
    {
        if(spellData == null)
        {
            button.interactable = false;
            return;
        }

        FindObjectOfType<ManagerDeploy>().SetSpell(this);
    }

    private void CheckIfCastsRemain()
    {
        if (castsRemaining <= 0)
            button.interactable = false;
    }
}
