/*
 * Fills the spell panel from the run's spell list, or hides it when the list is empty. Every
 * button is locked first and then filled in order. Slots beyond the spell count stay locked, and
 * spells beyond the slot count get no button.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class ControllerSpellPanel : MonoBehaviour
{
    public List<ControllerSpellButton> spellButtons;
    public Sprite lockedButtonIcon;
    public TextMeshProUGUI title;
    public GameObject panel;

    public void HideSpells()
    {
        panel.SetActive(false);
    }

    public void SetSpells(MetaManagerBattleScene data)
    {
        if ( data.managerSave.s.runData.spells.Count == 0)
        {
            panel.SetActive(false);
            return;
        }

        panel.SetActive(true);
        title.text = data.managerLocalization.GetString("Spells").ToUpper();

        foreach (var spellbutton in spellButtons)
        {
            spellbutton.SetButtonAsLocked(lockedButtonIcon);
        }
        
        for (var i = 0; i < spellButtons.Count && i < data.managerSave.s.runData.spells.Count; i++)
        {
            spellButtons[i].SetButton(data.managerSave.s.runData.spells[i], data);
        }
    }

    public void ActivateSpells(bool activate)
    {
        foreach ( var spellButton in spellButtons)
        {
            spellButton.ActivateButton(activate);
        }
    }
}
