using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Battle panel with the room's main objective and, when the room allows one, a bonus objective.
/// Both are handed to ManagerBonusObjectives, which tracks and colours them.
/// </summary>
public class ControllerObjectives : MonoBehaviour
{
    public GameObject panelObj;

    public ControllerObjective mainObjective;

    public ControllerObjective bonusObjective;

    /// <summary>
    /// Needs the entity's mainObjective, so it is only shown in battle rooms.
    /// </summary>
    public void ShowPanel(MetaManagerBattleScene data)
    {
        panelObj.SetActive(true);
        CSMapEntity entity = data.managerAreas.GetCurrentEntity().GetEntityData();

        SetObjective(mainObjective, entity.mainObjective, data);
        data.managerBonusObjectives.SetMainObjective(mainObjective);

        CSBonusObjective chosenObjective = ChooseBonusObjective(entity, data);
        if (chosenObjective == null)
        {
            bonusObjective.gameObject.SetActive(false);
            return;
        }
        bonusObjective.gameObject.SetActive(true);
        SetObjective(bonusObjective, chosenObjective, data);
        data.managerBonusObjectives.SetBonusObjective(bonusObjective);
    }

    public void HidePanel()
    {
        panelObj.SetActive(false);
    }

    private void SetObjective(ControllerObjective controllerObjective, CSBonusObjective objective, MetaManagerBattleScene data)
    {
        controllerObjective.bonusObjective = objective;
        controllerObjective.objectiveDescription.text = data.managerLocalization.GetString(objective.locID);
        controllerObjective.goldAmount.text = objective.goldAmount;
        controllerObjective.image.sprite = objective.sprite;
    }

    /// <summary>
    /// No bonus objective when the room does not allow one or the champion prevents them. An
    /// objective with a required unit is only offered while that unit is on the board; the pick
    /// uses the room's seeded random, so a reset room offers the same objective.
    /// </summary>
    private CSBonusObjective ChooseBonusObjective(CSMapEntity entity, MetaManagerBattleScene data)
    {
        if (!data.managerAreas.GetCurrentDungeonRoom().allowBonusObjectives)
        {
            return null;
        }
        if (entity.bonusObjectives == null || entity.bonusObjectives.Count == 0)
        {
            return null;
        }
        if (ManagerBoardInfo.GetChampionUnit(data).unit.GetPreventHazardsAndBonusObjectives())
        {
            return null;
        }

        List<CSBonusObjective> possibleObjectives = new List<CSBonusObjective>();
        foreach (CSBonusObjective objective in entity.bonusObjectives)
        {
            if (objective == null)
            {
                continue;
            }
            if (objective.requiredUnit != null && !UnitIsOnBoard(objective.requiredUnit, data))
            {
                continue;
            }
            possibleObjectives.Add(objective);
        }

        if (possibleObjectives.Count == 0)
        {
            return null;
        }
        return possibleObjectives[data.managerRandom.Range(0, possibleObjectives.Count)];
    }

    private bool UnitIsOnBoard(CSUnitData unitData, MetaManagerBattleScene data)
    {
        foreach (ControllerTile tile in data.tiles)
        {
            if (tile.unitController != null && tile.unitController.unit.IsUnit(unitData))
            {
                return true;
            }
        }
        return false;
    }
}
