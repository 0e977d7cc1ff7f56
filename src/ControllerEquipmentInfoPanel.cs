using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Info panel for the equipment lying on the hovered tile: name, icon, effects and, where things
/// can be bought, its price.
/// </summary>
public class ControllerEquipmentInfoPanel : MonoBehaviour
{
    public GameObject panelObj;

    public TextMeshProUGUI equipmentName;

    public TextMeshProUGUI equipmentInfo;

    public Image equipmentImage;

    public GameObject costObject;

    public TextMeshProUGUI costText;

    /// <summary>
    /// A null tile, or a tile without equipment, hides the panel. deployNewTile is not used.
    /// </summary>
    public void SetPanelInfo(ControllerTile tile, ControllerTile deployNewTile, MetaManagerBattleScene data)
    {
        if (tile == null || tile.equipmentController == null)
        {
            panelObj.SetActive(false);
            return;
        }
        panelObj.SetActive(true);
        CSEquipment equipment = tile.equipmentController.equipment;
        equipmentName.text = data.managerLocalization.GetString(equipment.GetLocID()).ToUpper();
        equipmentInfo.text = equipment.GetEquipmentInfoString(data.metaManagerAllScenes);
        equipmentImage.sprite = equipment.GetSprite();

        costObject.SetActive(false);
        int cost = tile.equipmentController.GetBuyCost(data);
        if (cost > 0 && data.managerAreas.GetCurrentEntity().GetEntityData().ThingsCanBePurchased())
        {
            costObject.SetActive(true);
            costText.text = cost.ToString();
        }
    }
}
