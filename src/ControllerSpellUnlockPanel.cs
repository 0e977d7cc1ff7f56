using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Opened by picking up a choose-relic item: shows its relic choices, one to a slot, and the player
/// takes one. A relic that teaches a spell also adds that spell to the run. Deployment is paused
/// while the panel is open.
/// </summary>
public class ControllerSpellUnlockPanel : MonoBehaviour
{
    public GameObject panelObj;

    /// <summary>
    /// One entry per choice slot in each list; choices beyond the slots are not offered.
    /// </summary>
    public List<GameObject> choiceObjs;

    public List<Image> choiceImages;

    public List<TextMeshProUGUI> choiceNames;

    public List<TextMeshProUGUI> choiceDescriptions;

    private List<CSEquipment> relicChoices;

    private ControllerTile tile;

    private MetaManagerBattleScene data;

    public void SetPanel(List<CSEquipment> _relicChoices, ControllerTile _tile, MetaManagerBattleScene _data)
    {
        relicChoices = _relicChoices;
        tile = _tile;
        data = _data;
        panelObj.SetActive(true);
        for (int i = 0; i < choiceObjs.Count; i++)
        {
            if (i >= relicChoices.Count)
            {
                choiceObjs[i].SetActive(false);
                continue;
            }
            choiceObjs[i].SetActive(true);
            choiceImages[i].sprite = relicChoices[i].GetSprite();
            choiceNames[i].text = data.managerLocalization.GetString(relicChoices[i].GetLocID()).ToUpper();
            choiceDescriptions[i].text = relicChoices[i].GetEquipmentInfoString(data.metaManagerAllScenes);
        }
    }

    /// <summary>
    /// A choice slot's button, with the slot's index. The relic joins the run, its spell if any is
    /// learned, the item leaves its tile and the panel closes.
    /// </summary>
    public void ChooseRelic(int index)
    {
        CSEquipment relic = relicChoices[index];
        data.managerResources.AddRelic(new CCEquipment(relic), data);
        if (relic.GetSpellLearned() != null)
        {
            data.managerSave.s.runData.spells.Add(new CCSpell(relic.GetSpellLearned()));
        }
        data.managerSound.PlayEquip();
        tile.equipmentController.gameObject.SetActive(false);
        tile.equipmentController = null;
        panelObj.SetActive(false);
    }
}
