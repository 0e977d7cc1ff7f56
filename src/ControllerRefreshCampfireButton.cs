/*
 * Runs the campfire refresh button. EnableButton sets the button's look from gold, relics and a
 * sticky disable flag. RefreshCampfire pays gold to remove every enemy unit and then sets up the
 * current area's enemy group again. EnableButton must run first to store the scene data, and
 * RefreshCampfire calls it again afterwards.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ControllerRefreshCampfireButton : MonoBehaviour
{
    public Button button;
    public TextMeshProUGUI text;
    /// <summary>
    /// Set only by DisableButton; while true, EnableButton never makes the button clickable.
    /// </summary>
    private bool permanentlyDisabled = false;
    private MetaManagerBattleScene data;

    public void EnableButton(MetaManagerBattleScene _data)
    {
        data = _data;
        // A single relic that blocks campfire refreshes is enough to grey the button.
        bool hasNoRefresh = false;
        foreach(CCEquipment e in data.managerSave.s.runData.relics){
            if(e.GetEquipmentData().CantRefreshCampfires()){
                hasNoRefresh=true;
            }
        }
        // Running short of gold greys the button; a permanent disable stays as it was.
        if(
            data.managerResources.GetGoldAmount(data.metaManagerAllScenes) <
            data.metaManagerAllScenes.GetStartingData().refreshCampfireCost || hasNoRefresh
        )
        {
            DisableButton(permanentlyDisabled, data);
            return;
        }

        if (permanentlyDisabled)
        {
            return;
        }

        button.interactable = true;
        text.text = data.managerLocalization.GetString("RefreshCampfireText").ToUpper();
        text.color = Color.white;
    }

    public void DisableButton(bool disableForever, MetaManagerBattleScene data)
    {
        // Passing false lifts an earlier permanent disable; the label text is only greyed, not
        // changed.
        permanentlyDisabled = disableForever;
        text.color = Color.grey;
        button.interactable = false;
    }

    public void ShowButton()
    {
        button.gameObject.SetActive(true);
    }

    public void HideButton()
    {
        button.gameObject.SetActive(false);
    }

    public void RefreshCampfire()
    {
        if (data == null)
        {
            return;
        }
        // Only gold is rechecked here; the relic and sticky-disable rules act through the button's
        // interactable state.
        if (data.managerResources.GetGoldAmount(data.metaManagerAllScenes) < data.metaManagerAllScenes.GetStartingData().refreshCampfireCost)
        {
            return;
        }
        data.managerDeploy.DeselectDeployingUnitOrEquipment();

        ControllerTile[,] tiles = data.tiles;

        int lastTileX = tiles.GetUpperBound(0);
        int lastTileZ = tiles.GetUpperBound(1);
        for (int x = tiles.GetLowerBound(0); x <= lastTileX; x++)
        {
            for (int z = tiles.GetLowerBound(1); z <= lastTileZ; z++)
            {
                ControllerTile curTile = tiles[x, z];
                if (curTile.unitController == null)
                {
                    continue;
                }
                // Only enemy units are killed, and each leaves a smoke effect at its tile.
                if (curTile.unitController.unit.enemy)
                {
                    ActionDamage.KillUnit(curTile.position, curTile.unitController, false, data);
                    GameObject smoke = Instantiate(Resources.Load("Prefabs/Animations/Smoke") as GameObject, curTile.gameObject.transform.position, Quaternion.identity);
                }
            }
        }
        ManagerSetUpUnits.SetUnitGroup(data.managerAreas.GetCurrentEntity().GetEntityData().enemyGroup, true, true, data);

        // For example, a cost of 10 with 15 gold leaves 5, and the EnableButton call greys the
        // button since 5 is below 10.
        int cost = -1 * data.metaManagerAllScenes.GetStartingData().refreshCampfireCost;
        data.managerResources.ChangeGold(cost, data.metaManagerAllScenes);
        EnableButton(data);
    }
}
