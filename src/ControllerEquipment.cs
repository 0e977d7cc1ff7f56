using UnityEngine;
using TMPro;

/// <summary>
/// A piece of equipment lying on a tile (the Prefabs/Equipment component). It is for sale only in
/// rooms where things can be purchased, and never once marked free.
/// </summary>
public class ControllerEquipment : MonoBehaviour
{
    public CSEquipment equipment;
    public bool itemIsFree;

    public SpriteRenderer spriteRenderer;
    public SpriteOutline spriteOutline;
    public GameObject costBox;
    public TextMeshPro costText;

    int buyCost;

    public void SetSprites()
    {
        spriteRenderer.sprite = equipment.GetSprite();
    }

    /// <summary>
    /// The price is the equipment's cost at the run's difficulty level, or 0 for a free item or a
    /// room where nothing is sold (battle rewards, item and spell rooms). A price above 0 is shown.
    /// </summary>
    public void SetBuyCost(MetaManagerBattleScene data)
    {
        buyCost = 0;
        if (!itemIsFree && data.managerAreas.GetCurrentEntity().GetEntityData().ThingsCanBePurchased())
        {
            buyCost = equipment.GetEquipmentBuyCost(ManagerDifficulty.GetCurrentDifficultyLevel(data.metaManagerAllScenes).difficultyLevel);
        }

        int cost = GetBuyCost(data);
        costBox.SetActive(cost > 0);
        costText.text = cost.ToString();
    }

    /// <summary>
    /// The price minus the shop discounts of the run's relics, never below 0. For example, a price
    /// of 4 with discounts of 1 and 2 gives 1.
    /// </summary>
    public int GetBuyCost(MetaManagerBattleScene data)
    {
        int discounts = 0;
        foreach (CCEquipment relic in data.managerSave.s.runData.relics)
        {
            discounts = discounts + relic.GetEquipmentData().GetShopDiscount();
        }
        return Mathf.Max(0, buyCost - discounts);
    }
}
