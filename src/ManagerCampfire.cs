/*
 * Handles buying and selling units and buying equipment, charging or refunding gold through the
 * resource manager on the scene data. A unit changes hands by flipping its enemy flag: buying
 * turns an enemy-side unit friendly, and selling turns a friendly one back. A paid transaction
 * shows rising gold text, then re-shows the refresh button for the current map entity, either a
 * campfire or a store, unless that entity is marked noRefresh. SetData must run first, since gold
 * and UI calls go through the stored scene data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds two separate tile lists, one for tiles with friendly units and one for tiles with enemy
/// units.
/// </summary>
class FriendlyAndEnemyTiles
{
    public List<ControllerTile> allFriendlyUnitTiles = new List<ControllerTile>();

    public List<ControllerTile> allEnemyUnitTiles = new List<ControllerTile>();        
}

public class ManagerCampfire : MonoBehaviour
{
    MetaManagerBattleScene meta;

    public void SetData(MetaManagerBattleScene _meta)
    {
        meta = _meta;
    }

    public void BuyUnit(ControllerTile tile, ControllerTile newTile, MetaManagerBattleScene data)
    {
        if (tile == null) { return; }
        if (tile.unitController == null) { return; }

        Debug.Log(string.Format("[<color=purple>BUY</color>] Trying to buy unit {0}!", tile.unitController.unit.GetNameID()));

        // Only enemy-side units can be bought.
        if (!tile.unitController.unit.enemy) { return; }

        int goldAmount = tile.unitController.unit.GetBuyCost(data);
        // The purchase needs at least the full cost in gold; for example, a cost of 5 with 4 gold
        // returns with nothing changed.
        if (goldAmount > meta.managerResources.GetGoldAmount(meta.metaManagerAllScenes)) { return; }

        tile.unitController.unit.enemy = false;
        
        // A free unit changes sides and returns here, so it shows no gold text, sends no analytics
        // and leaves the refresh buttons alone.
        if(goldAmount == 0) { return; }

        meta.managerResources.ChangeGold(-1 * goldAmount, meta.metaManagerAllScenes);

        string uiString = String.Format("{0} {1}", FormatText.FormatAmount(-1 * goldAmount), meta.managerLocalization.GetString("Value_Gold"));
        meta.managerBattleSceneActions.SpawnRisingTextString(newTile.gameObject.transform.position, uiString, ManagerBattleSceneActions.HoverTextCondition.Bad);

        Debug.Log(string.Format("[<color=purple>BUY</color>] Bought unit {0} for {1} gold!", tile.unitController.unit.GetNameID(), goldAmount));

        if (!tile.unitController.unit.unitHasBeenPurchased)
        {
            // Only send analytics for the first gold reward since many players hit sell/buy buttons quickly
            tile.unitController.unit.unitHasBeenPurchased = true;
            ManagerAnalytics.UnitPurchase(tile.unitController.unit, meta);
        }

        UpdateRefreshButtons(meta);
    }

    public void SellUnit(ControllerTile tile, ControllerTile newTile, MetaManagerBattleScene data)
    {
        if (tile == null) { return; }
        if (tile.unitController == null) { return; }

        Debug.Log(string.Format("[<color=purple>BUY</color>] Trying to sell unit {0}!", tile.unitController.unit.GetNameID()));

        if (tile.unitController.unit.enemy)
        {
            ManagerDebug.RecordError(String.Format("Trying to sell an enemy unit!"));
            return;
        }

        // The refund uses the same GetBuyCost as buying, so selling a unit and buying it back
        // costs nothing net while its cost stays the same.
        int goldAmount = tile.unitController.unit.GetBuyCost(data);

        // Selling returns the unit to the enemy side, where BuyUnit can buy it again.
        tile.unitController.unit.enemy = true;

        if (goldAmount == 0) { return; }

        meta.managerResources.ChangeGold(goldAmount, meta.metaManagerAllScenes);

        string uiString = String.Format("{0} {1}", FormatText.FormatAmount(goldAmount), meta.managerLocalization.GetString("Value_Gold"));
        meta.managerBattleSceneActions.SpawnRisingTextString(newTile.gameObject.transform.position, uiString, ManagerBattleSceneActions.HoverTextCondition.Good);

        Debug.Log(string.Format("[<color=purple>SELL</color>] Sold unit {0} for {1} gold!", tile.unitController.unit.GetNameID(), goldAmount));

        UpdateRefreshButtons(meta);
    }

    public void BuyEquipment(ControllerTile tile, ControllerEquipment equipment, MetaManagerBattleScene data)
    {
        if (tile == null) { return; }
        if (tile.unitController == null) { return; }
        if (tile.unitController.unit.enemy)
        {
            ManagerDebug.RecordError(String.Format("Trying to assign equipment to an enemy!"));
            return;            
        }

        // The cost is checked against gold before anything changes; the same cost is read again
        // below for the charge.
        if (equipment.GetBuyCost(data) > meta.managerResources.GetGoldAmount(meta.metaManagerAllScenes)) { return; };

        int goldAmount = equipment.GetBuyCost(data);

        meta.managerResources.ChangeGold(-1 * goldAmount, meta.metaManagerAllScenes);

        string uiString = String.Format("{0} {1}", FormatText.FormatAmount(-1 * goldAmount), meta.managerLocalization.GetString("Value_Gold"));
        // Unlike unit deals, the gold text rises over the target tile, not over newTile.
        meta.managerBattleSceneActions.SpawnRisingTextString(tile.gameObject.transform.position, uiString, ManagerBattleSceneActions.HoverTextCondition.Bad);

        Debug.Log(string.Format("[<color=purple>BUY</color>] Bought equipment {0} for {1} gold!", equipment.equipment.GetLocID(), goldAmount));

        ManagerAnalytics.EquipmentPurchase(equipment.equipment, meta);

        UpdateRefreshButtons(data);
    }

    public void UpdateRefreshButtons(MetaManagerBattleScene data)
    {
        // Entities flagged noRefresh get no refresh button from here; for the others, only the
        // button matching a Campfire or Store entity is shown and enabled.
        if (data.managerAreas.GetCurrentEntity().GetEntityData().noRefresh)
        {
            return;
        }

        if (data.managerAreas.GetCurrentEntity().GetEntityData().type == CSMapEntity.Type.Campfire)
        {
            EnableCampfireRefresh(data);
        }
        if (data.managerAreas.GetCurrentEntity().GetEntityData().type == CSMapEntity.Type.Store)
        {
            EnableStoreRefresh(data);
        }
    }

    private void EnableCampfireRefresh(MetaManagerBattleScene data)
    {
        data.managerUI.refreshCampfireButton.ShowButton();
        data.managerUI.refreshCampfireButton.EnableButton(data);
        data.managerUI.controllerBottomButtonPanel.buttonBackground.SetActive(true);
    }

    private void EnableStoreRefresh(MetaManagerBattleScene data)
    {
        data.managerUI.refreshStoreButton.ShowButton();
        data.managerUI.refreshStoreButton.EnableButton(data);
        data.managerUI.controllerBottomButtonPanel.buttonBackground.SetActive(true);
    }
}
