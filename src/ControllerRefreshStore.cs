/*
 * Runs the store refresh button the same way as the campfire button. EnableButton sets the
 * button's state from current gold and a sticky disable flag. RefreshStore pays gold to remove the
 * equipment on enemy-deploy tiles and stock new equipment. EnableButton must run first to store
 * the scene data, and RefreshStore calls it again so the button tracks the gold that is left.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ControllerRefreshStore : MonoBehaviour
{
    public Button button;
    public TextMeshProUGUI text;
    private bool permanentlyDisabled = false;
    private MetaManagerBattleScene data;

    public void EnableButton(MetaManagerBattleScene _data)
    {
        data = _data;
        // As with the campfire button, a gold shortfall greys the button; a permanent disable
        // stays as it was.
        if (data.managerResources.GetGoldAmount(data.metaManagerAllScenes) < data.metaManagerAllScenes.GetStartingData().refreshStoreCost)
        {
            DisableButton(permanentlyDisabled, data);
            return;
        }
        if (permanentlyDisabled)
        {
            return;
        }

        button.interactable = true;
        text.text = data.managerLocalization.GetString("RefreshStoreText").ToUpper();
        text.color = Color.white;
    }

    public void DisableButton(bool disableForever, MetaManagerBattleScene data)
    {
        // A later call with false lifts a permanent disable; the label keeps its text and is only
        // greyed.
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

    public void RefreshStore()
    {
        if (data == null)
        {
            return;
        }
        if (data.managerResources.GetGoldAmount(data.metaManagerAllScenes) < data.metaManagerAllScenes.GetStartingData().refreshStoreCost)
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
                if (curTile.equipmentController == null)
                {
                    continue;
                }
                // Only equipment on enemy deploy area tiles is removed. The object is hidden, not
                // destroyed, and the tile reference is cleared so the tile reads as holding no
                // equipment.
                if (curTile.IsEnemyDeployArea())
                {
                    curTile.equipmentController.gameObject.SetActive(false);
                    curTile.equipmentController = null;
                    GameObject smoke = Instantiate(Resources.Load("Prefabs/Animations/Smoke") as GameObject, curTile.gameObject.transform.position, Quaternion.identity);
                }
            }
        }
        // Restocking happens after the loop has finished, so the clearing pass never touches the
        // new items.
        ManagerSetUpUnits.SetEquipmentForStore(data);
        
        // The negative amount subtracts the cost; EnableButton then greys the button if the
        // remaining gold is below the next refresh cost.
        int cost = -1 * data.metaManagerAllScenes.GetStartingData().refreshStoreCost;
        data.managerResources.ChangeGold(cost, data.metaManagerAllScenes);
        EnableButton(data);
        
    }
}
