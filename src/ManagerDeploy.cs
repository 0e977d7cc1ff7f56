/*
 * Drives the pick-up and put-down interaction on the battle scene's tile grid. A left click on a
 * tile holding a unit or item creates a DeployEntity describing what is carried, and the next left
 * click on a target tile dispatches it to unit swapping, item placement or spell casting. Spells
 * enter through SetSpell and sales through SellUnitOrEquipment, both called from outside. The
 * single deployEntity field is the shared state: null means nothing is held, and most completed or
 * cancelled actions end in DeselectDeployingUnitOrEquipment. SetData must run before the first
 * Update, because DeploymentIsPaused dereferences data without a null check.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

public class ManagerDeploy : MonoBehaviour
{
    /// <summary>
    /// The current selection: null when nothing is held, otherwise the unit, hero, item or spell
    /// being carried together with its source tile. It is public, and SomethingIsBeingDeployed
    /// reports whether it is set.
    /// </summary>
    public DeployEntity deployEntity;
    /// <summary>
    /// Sprite that follows the cursor while something is held; UpdateDeployingUnitImagePosition
    /// snaps it to valid tiles and clears it when the selection is null.
    /// </summary>
    public ControllerDeployingUnit deployingUnitImage;
    public TextMeshProUGUI unitLimitText;
    /// <summary>
    /// Prefab instantiated by CollectGold at the pickup or sale position.
    /// </summary>
    public GameObject collectGoldEffect;

    /// <summary>
    /// Holds the tile grid and every manager this class calls; assigned only through SetData.
    /// </summary>
    MetaManagerBattleScene data;
    public void SetData(MetaManagerBattleScene _data)
    {
        data = _data;
    }

    // Validates that player is currently in a state where things cannot be deployed.    
    public bool DeploymentIsPaused()
    {
        // The checks run in order and the first match returns true. The relic choice panel opened
        // by OpenChooseRelicPanel is the spell unlock panel tested below, so choosing a relic also
        // pauses deployment. Running actions, such as a queued spell attack, block input until
        // they finish. Only the Loss phase blocks here; a Win phase does not.
        if (data.managerActionQueue.ActionsAreRunning())
        {
            return true;
        }
        if (data.managerUI.controllerBattleSceneMenu.MenuIsOpen())
        {
            return true;
        }
        if (data.managerUI.controllerConfirmAbandonRun.PanelIsOpen())
        {
            return true;
        }
        if (data.managerUI.controllerConfirmResetBattle.PanelIsOpen())
        {
            return true;
        }
        if (data.managerUI.controllerSpellUnlockPanel.panelObj.activeSelf) 
        {
            return true;
        }
        if (data.managerUI.controllerBestiary.PanelIsOpen())
        {
            return true;
        }
        if (data.managerTurn.GetPhase() == ManagerTurn.Phase.Loss)
        {
            return true;
        }
        return false;
    }
    public bool SomethingIsBeingDeployed()
    {
        // Used by other code to ask whether anything is currently held; equivalent to testing
        // deployEntity for null.
        if (deployEntity != null)
        {
            return true;
        }
        return false;
    }
    public void Update()
    {
        // While paused, any held selection is dropped every frame, so nothing stays attached to
        // the cursor behind an open menu or during running actions. The info panel is not cleared
        // on this path, unlike the Escape path.
        if (DeploymentIsPaused())
        {
            // Cancels deployment if player tries to deploy and it is paused.
            if (deployEntity != null)
            {
                DeselectDeployingUnitOrEquipment();
            }
            return;
        }
        // The drag image is moved before input is read, so the hover preview and tile info match
        // the tile the click is about to act on.
        UpdateDeployingUnitImagePosition();
        Controls();
    }
    
    private void Controls()
    {
        // Escape clears the info panel even when nothing is held.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            DeselectDeployingUnitOrEquipment();
            data.managerUI.UpdateDisplayedUnitOrEquipment(null, null);
            return;
        }
        // A right click cancels any held unit, hero, spell or tile item. An item taken from a unit
        // is not cancelled; that case falls through to the later right-click block, which cycles
        // to that unit's next item.
        if (Input.GetKeyDown(KeyCode.Mouse1))
        {
            if (deployEntity != null)
            {
                if (deployEntity.deployType != DeployEntity.DeployType.Equipment || deployEntity.deploySubType == DeployEntity.DeploySubType.EquipmentFromTile)
                {
                    DeselectDeployingUnitOrEquipment();
                    data.managerUI.UpdateDisplayedUnitOrEquipment(null, null);
                    return;
                }
            }
        }

        // The first left click picks something up and the next one places it. Returning stops a
        // right click pressed in the same frame from also being handled.
        if (Input.GetKeyDown(KeyCode.Mouse0))
        {
            if (deployEntity == null)
            {
                SetDeployingUnitOrEquipment();
                return;
            }
            if (deployEntity != null)
            {
                DeploySelectedEntity();
                return;
            }
        }

        // Reached by a right click when nothing is held or when an item taken from a unit is held.
        // SetDeployingEquipment then either picks up the hovered unit's first item or, on the same
        // unit, advances to its next item.
        if (Input.GetKeyDown(KeyCode.Mouse1))
        {
            SetEquipmentFromUnit();
            return;
        }
    }

    /// <summary>
    /// Fully resets the selection state. DeployHighlighting with None makes ValidDeploySpace return
    /// false for every tile, so every tile gets Color.clear. deployEntity is nulled last, and
    /// callers that still need its index or tile, such as SetDeployingEquipment, read them before
    /// calling this.
    /// </summary>
    public void DeselectDeployingUnitOrEquipment()
    {
        // Called with no tile, unlike the pickup paths, which pass the tile they lifted from.
        Highlight.HideUnit(null,data.tiles);
        deployingUnitImage.SetDeployingImage(null, null, DeployEntity.DeployType.None, data);
        DeployHighlighting(DeployEntity.DeployType.None);
        ToggleAllXP(false);
        data.managerUI.controllerSellPanel.HidePanel();

        deployEntity = null;
    }

    /// <summary>
    /// The data guard lets this run before SetData. Hiding applies to every unit on the board, but
    /// showing applies only to friendly units, so enemy XP bars stay hidden while an XP item is
    /// held. The loops use GetLowerBound and GetUpperBound inclusively, covering the whole 2D
    /// array.
    /// </summary>
    private void ToggleAllXP(bool showXP)
    {
        if(data == null)
        {
            return;
        }
        ControllerTile[,] tiles = data.tiles;
        int upperX = tiles.GetUpperBound(0);
        int upperY = tiles.GetUpperBound(1);

        for (int x = tiles.GetLowerBound(0); x <= upperX; x++)
        {
            for (int y = tiles.GetLowerBound(1); y <= upperY; y++)
            {
                ControllerTile tile = tiles[x, y];
                if(tile.unitController == null)
                {
                    continue;
                }
                if (!showXP)
                {
                    tile.unitController.HideXP();
                    continue;
                }

                if (tile.unitController.unit.enemy == false)
                {
                    tile.unitController.ShowXP();
                    continue;
                }      
            }
        }
    }

    /// <summary>
    /// A unit takes priority over an item on the same tile. Clicks outside the grid or on empty
    /// tiles leave nothing selected.
    /// </summary>
    private void SetDeployingUnitOrEquipment()
    {
        int[] gridLocation = GridLocation.MousePositionToGridSpace(data);
        if (GridLocation.ValidGridSpace(gridLocation, data) == false) // Is invalid space
        {
            return;
        }

        ControllerTile tile = data.tiles[gridLocation[0], gridLocation[1]];
        if (tile.unitController != null)
        {
            SetDeployingUnit(tile);
            return;
        }
        if (tile.equipmentController != null)
        {
            SetDeployingEquipment(tile);
            return;
        }
    }

    /// <summary>
    /// The tile's contents are not checked here; SetDeployingEquipment deselects when the tile has
    /// no usable item. A tile that holds a loose item is picked up the same way a left click would
    /// pick it up.
    /// </summary>
    private void SetEquipmentFromUnit()
    {
        int[] gridLocation = GridLocation.MousePositionToGridSpace(data);
        if (GridLocation.ValidGridSpace(gridLocation, data) == false)
        {
            return;
        }

        ControllerTile tile = data.tiles[gridLocation[0], gridLocation[1]];
        
        SetDeployingEquipment(tile);     
    }

    /// <summary>
    /// Replaces any current selection with the clicked spell button. deployEntity and its
    /// deployingSpell must be assigned before DeployHighlighting, because spell highlighting goes
    /// through ValidDeploySpaceSpell, which reads deployingSpell to build a test attack for every
    /// tile.
    /// </summary>
    public void SetSpell(ControllerSpellButton spell)
    {
        if (deployEntity != null)
        {
            DeselectDeployingUnitOrEquipment();
        }
        deployEntity = new DeployEntity();
        deployEntity.deployType = DeployEntity.DeployType.Spell;
        deployEntity.deployingSpell = spell;

        deployingUnitImage.SetDeployingImageSpell(spell.GetSpell().GetSpellData().GetSprite());
        DeployHighlighting(DeployEntity.DeployType.Spell);

        UpdateDeployingUnitImagePosition();
    }
    private void SetDeployingUnit(ControllerTile tile)
    {
        // Enemy units can be picked up only outside Battle rooms.
        if (tile.unitController.unit.enemy == true && data.managerAreas.GetCurrentEntity().GetEntityData().type == CSMapEntity.Type.Battle)
        {
            return;
        }
        // The stun and cannot-move checks run before the existing selection is dropped, so a
        // refused pickup keeps whatever was already held.
        if (tile.unitController.unit.UnitHasStatusEffect(CSStatusEffect.Effect.Stunned))
        {
            data.managerBattleSceneActions.SpawnRisingTextString(tile.gameObject.transform.position, data.managerLocalization.GetString("Stunned"),ManagerBattleSceneActions.HoverTextCondition.Bad);
            data.managerBattleSceneActions.PlayNegativeSound();
            return;
        }
        if(tile.unitController.unit.CantBeMoved() || tile.HasTileEffect(CSTileEffect.TileEffect.Web))
        {
            data.managerBattleSceneActions.SpawnRisingTextString(tile.gameObject.transform.position, data.managerLocalization.GetString("CantMove"), ManagerBattleSceneActions.HoverTextCondition.Bad);
            data.managerBattleSceneActions.PlayNegativeSound();
            return;
        }
        if (deployEntity != null)
        {
            DeselectDeployingUnitOrEquipment();
        }
        // The sell panel is offered only outside Battle rooms, and only for friendly units that
        // are not of the Hero class.
        if (data.managerAreas.GetCurrentEntity().GetEntityData().type != CSMapEntity.Type.Battle && tile.unitController.unit.enemy == false && tile.unitController.unit.GetClassType() != CSUnitData.ClassType.Hero)
        {
            data.managerUI.controllerSellPanel.ShowPanel(tile.unitController, data);
        }
        else
        {
            data.managerUI.controllerSellPanel.HidePanel();
        }

        deployEntity = new DeployEntity();    
        deployEntity.deployType = DeployEntity.DeployType.Unit;
        // Champions become the Hero type. That type is validated by ValidHeroDeploySpace, and
        // UnitIsBeingBoughtOrSold and SellUnitOrEquipment only act on Unit, so champions are never
        // bought or sold.
        if (tile.unitController.unit.IsChampion())
        {
            deployEntity.deployType = DeployEntity.DeployType.Hero;
        }
        deployEntity.deployingTile = tile;

        // The first sprite of the unit is used, so the unit must have at least one. The image is
        // always set with the Unit type, even for heroes.
        deployingUnitImage.SetDeployingImage(tile.unitController.unit.GetSprites()[0], tile, DeployEntity.DeployType.Unit ,data);
        Highlight.HideUnit(deployEntity.deployingTile, data.tiles);
        DeployHighlighting(deployEntity.deployType);

        data.managerDebug.Deploy(deployEntity.deployingTile);
        UpdateDeployingUnitImagePosition();
    }

    private void SetDeployingEquipment(ControllerTile tile)
    {
        // The previous item index and source tile are saved before the selection is dropped,
        // because repeated right clicks on the same unit cycle through its items.
        int equipmentIndex = 0;
        ControllerTile deployingTile = null;
        if (deployEntity != null)
        {
            equipmentIndex = deployEntity.equipmentIndex;
            deployingTile = deployEntity.deployingTile;
            DeselectDeployingUnitOrEquipment();
        }

        CSEquipment equipment = null;
        DeployEntity.DeploySubType deploySubType = DeployEntity.DeploySubType.None;
        int cost = 0;

        if (tile.unitController != null)
        {
            // Enemy units give up nothing. Any earlier selection has already been dropped above,
            // so the player ends with nothing held.
            if (tile.unitController.unit.enemy)
            {
                return;
            }

            // In Battle rooms, items can be taken off units only once the phase is Win.
            if(data.managerAreas.GetCurrentEntity().entityType == CSMapEntity.Type.Battle && data.managerTurn.GetPhase() != ManagerTurn.Phase.Win)
            { 
                data.managerBattleSceneActions.SpawnRisingTextString(tile.gameObject.transform.position, data.managerLocalization.GetString("CantUnequipInBattle"), ManagerBattleSceneActions.HoverTextCondition.Bad);
                return;
            }
            
            if (tile.unitController.unit.equipments.Count > 0)
            {
                // The index wraps with modulo over the unit's item count. For example, with 3
                // items, successive clicks on the same unit give indices 1, 2 and then (2+1)%3 =
                // 0. Clicking a different unit starts at 0.
                if(tile == deployingTile)
                {
                    equipmentIndex++;
                    equipmentIndex %= tile.unitController.unit.equipments.Count;
                }
                else
                {
                    equipmentIndex = 0;
                }
                equipment = tile.unitController.unit.equipments[equipmentIndex].GetEquipmentData();
                deploySubType = DeployEntity.DeploySubType.EquipmentFromUnit;
                cost = 0;
            }
        }        

        // A loose item on the tile overrides anything chosen from a unit above, and it carries the
        // tile item's buy cost.
        if (tile.equipmentController != null)
        {
            equipment = tile.equipmentController.equipment;
            deploySubType = DeployEntity.DeploySubType.EquipmentFromTile;
            cost = tile.equipmentController.GetBuyCost(data);
        }

        // Reached when the tile has neither a friendly unit with items nor a loose item.
        if (equipment == null) // Nothing to deploy.
        {
            DeselectDeployingUnitOrEquipment();
            return;
        }

        // Gold, choose-relic and relic items are never held. They are resolved on the click and
        // return before a DeployEntity is created.
        if (equipment.IsGold())
        {
            CollectGold(tile.equipmentController.equipment.GetGoldAmount(), GridLocation.GridSpaceToWorldSpace(tile.position[0], tile.position[1], tile.position[1], data));
            tile.equipmentController.gameObject.SetActive(false);
            tile.equipmentController = null;
            return;
        }

        if (equipment.IsChooseRelicItem())
        {
            OpenChooseRelicPanel(tile);            
            return;
        }

        if(equipment.IsRelic())
        {
            CollectRelic(tile);
            return;
        }

        // While an XP item is held, friendly units show their XP; any other item hides it.
        if (equipment.IsXP())
        {
            ToggleAllXP(true);
        }
        else
        {
            ToggleAllXP(false);
        }

        // Only items with a buy cost of 0 can be sold: those taken from units or free tile items.
        // Items that are still priced hide the panel, so they cannot be sold before they are
        // bought.
        if (cost == 0)
        {
            data.managerUI.controllerSellPanel.ShowPanel(null,data);
        }
        else
        {
            data.managerUI.controllerSellPanel.HidePanel();
        }
        deployEntity = new DeployEntity();
        deployEntity.equipmentIndex = equipmentIndex;
        deployEntity.equipment = equipment;
        deployEntity.deployType = DeployEntity.DeployType.Equipment;
        deployEntity.deploySubType = deploySubType;
        deployEntity.deployingTile = tile;

        deployingUnitImage.SetDeployingImage(equipment.GetSprite(), tile, deployEntity.deployType, data);
        // Only a loose item is hidden from its tile while held; a unit whose item is taken stays
        // visible.
        if (deployEntity.deploySubType == DeployEntity.DeploySubType.EquipmentFromTile)
        {
            Highlight.HideUnit(deployEntity.deployingTile, data.tiles);
        }
        DeployHighlighting(DeployEntity.DeployType.Equipment);
        data.managerDebug.Deploy(deployEntity.deployingTile);
        UpdateDeployingUnitImagePosition();
    }

    /// <summary>
    /// Adds the gold, then shows floating text at the given world position. For example, goldAmount
    /// 15 produces "15 " followed by the localized Value_Gold string. It also spawns
    /// collectGoldEffect there.
    /// </summary>
    private void CollectGold(int goldAmount, Vector3 position)
    {
        data.managerResources.ChangeGold(goldAmount, data.metaManagerAllScenes);
        data.managerSound.PlayGold();
        data.managerToolTip.DisableToolTip();

        string goldText = string.Format("{0} {1}", goldAmount, data.managerLocalization.GetString("Value_Gold"));
        data.managerBattleSceneActions.SpawnRisingTextString(position, goldText, ManagerBattleSceneActions.HoverTextCondition.Good);
        Object.Instantiate(collectGoldEffect, position, Quaternion.identity);
    }

    private void CollectRelic(ControllerTile tile)
    {
        // The tile's item data is wrapped in a new CCEquipment before it is handed to the resource
        // manager. The tile's item object is then deactivated and its reference cleared.
        CCEquipment relic = new CCEquipment(tile.equipmentController.equipment);
        data.managerResources.AddRelic(relic, data);
        data.managerSound.PlayEquip();
        data.managerToolTip.DisableToolTip();
        tile.equipmentController.gameObject.SetActive(false);
        tile.equipmentController = null;
        // In a SpellRoom, taking one relic removes every other relic on the board, so only one can
        // be collected there.
        if(data.managerAreas.GetCurrentEntity().entityType == CSMapEntity.Type.SpellRoom)
        {
            RemoveAllRelics();
        }
    }

    /// <summary>
    /// Hands the item's relic choices and its tile to the spell unlock panel. The tile's item is
    /// not removed here, and while the panel is open DeploymentIsPaused blocks other input.
    /// </summary>
    private void OpenChooseRelicPanel(ControllerTile tile)
    {
        data.managerSound.PlayEquip();
        data.managerToolTip.DisableToolTip();
        List<CSEquipment> relicChoices = tile.equipmentController.equipment.GetRelicChoices();
        data.managerUI.controllerSpellUnlockPanel.SetPanel(relicChoices,tile, data);
    }

    /// <summary>
    /// Clicks outside the grid do nothing and keep the selection, so the player can click again.
    /// </summary>
    private void DeploySelectedEntity()
    {
        int[] gridLocation = GridLocation.MousePositionToGridSpace(data);
        if(GridLocation.ValidGridSpace(gridLocation, data) == false)
        {
            return;
        }
        ControllerTile tile = data.tiles[gridLocation[0], gridLocation[1]];

        if (deployEntity == null)
        {
            return;
        }

        // Units and heroes share DeployUnit, which reads deployEntity.deployType for its own
        // validity check. Spells receive the raw grid location because they target a position, not
        // a tile's contents.
        switch (deployEntity.deployType)
        {
            case DeployEntity.DeployType.Unit:
                DeployUnit(tile);
                break;
            case DeployEntity.DeployType.Hero:
                DeployUnit(tile);
                break;
            case DeployEntity.DeployType.Equipment:
                DeployEquipment(tile);
                break;
            case DeployEntity.DeployType.Spell:
                DeploySpell(gridLocation);
                break;
            case DeployEntity.DeployType.None:
                DeselectDeployingUnitOrEquipment();
                break;
            default:
                ManagerDebug.RecordError(string.Format("{0} is not handled!", deployEntity.deployType));
                DeselectDeployingUnitOrEquipment();
                break;
        }
    }

    /// <summary>
    /// Each failed check returns without deselecting, so the unit stays held and the player can try
    /// another tile. Only a successful SwapUnits clears the selection.
    /// </summary>
    private void DeployUnit(ControllerTile tileToDeployTo)
    {
        if (deployEntity.deployingTile.unitController == null)
        {
            return;
        }

        if (tileToDeployTo.equipmentController != null)
        {
            return;
        }

        if(ValidDeploySpace(tileToDeployTo.position, data, deployEntity.deployType) == false)
        {
            return;
        }

        // Occupied target tiles can only be swapped with a unit on the same side.
        if(tileToDeployTo.unitController != null && deployEntity.deployingTile.unitController != null)
        {
            if(tileToDeployTo.unitController.unit.enemy != deployEntity.deployingTile.unitController.unit.enemy )
            {
                return;
            }
        }
        
        // For a purchase, the party must have room and the player must afford the unit's buy cost.
        // Both checks depend on UnitIsBeingBoughtOrSold(…, false), so they do not apply to plain
        // moves or sales.
        if(UnitIsBeingBoughtOrSold(tileToDeployTo, false) && data.managerResources.PartyIsFull(data) && deployEntity.deployingTile.unitController.unit.GetTile(data.tiles).IsFriendlyDeployArea() == false)
        {
            data.managerBattleSceneActions.SpawnRisingTextString(tileToDeployTo.gameObject.transform.position, data.managerLocalization.GetString("PartyFull"), ManagerBattleSceneActions.HoverTextCondition.Bad);
            data.managerBattleSceneActions.PlayNegativeSound();
            return;
        }

        if(UnitIsBeingBoughtOrSold(tileToDeployTo, false) && deployEntity.deployingTile.unitController.unit.GetBuyCost(data) > data.managerResources.GetGoldAmount(data.metaManagerAllScenes))
        {
            data.managerBattleSceneActions.SpawnRisingTextString(tileToDeployTo.gameObject.transform.position, data.managerLocalization.GetString("NotEnoughGold"), ManagerBattleSceneActions.HoverTextCondition.Bad);
            data.managerBattleSceneActions.PlayNegativeSound();
            return;
        }
        // The stun and cannot-move checks on the target only matter when it is occupied, because
        // the unit there will be moved to the source tile.
        if (tileToDeployTo.unitController != null && tileToDeployTo.unitController.unit.UnitHasStatusEffect(CSStatusEffect.Effect.Stunned))
        {
            data.managerBattleSceneActions.SpawnRisingTextString(tileToDeployTo.gameObject.transform.position, data.managerLocalization.GetString("Stunned"), ManagerBattleSceneActions.HoverTextCondition.Bad);
            data.managerBattleSceneActions.PlayNegativeSound();
            return;
        }
        if (tileToDeployTo.unitController != null && (tileToDeployTo.unitController.unit.CantBeMoved() || tileToDeployTo.HasTileEffect(CSTileEffect.TileEffect.Web)))
        {
            data.managerBattleSceneActions.SpawnRisingTextString(tileToDeployTo.gameObject.transform.position, data.managerLocalization.GetString("CantMove"), ManagerBattleSceneActions.HoverTextCondition.Bad);
            data.managerBattleSceneActions.PlayNegativeSound();
            return;
        }

        // Buying and selling only charge or pay. In both cases SwapUnits still runs afterwards to
        // move the unit onto the target tile, and the party limit is refreshed because the party
        // may have grown or shrunk.
        if (UnitIsBeingBoughtOrSold(tileToDeployTo, false))
        {
            data.managerCampfire.BuyUnit(deployEntity.deployingTile, tileToDeployTo, data);
        }
        else if(UnitIsBeingBoughtOrSold(tileToDeployTo, true))
        {
            data.managerCampfire.SellUnit(deployEntity.deployingTile, tileToDeployTo, data);
        }
        SwapUnits(deployEntity.deployingTile, tileToDeployTo);
        data.managerResources.UpdatePartyLimit(data);
    }    

    /// <summary>
    /// hasError is true when nothing was placed; the item then stays held. The effects below all
    /// need a unit on the target, so an item dropped on an empty tile just becomes a loose item.
    /// </summary>
    private void DeployEquipment(ControllerTile tileToDeployTo)
    {
        bool hasError = false;
        if(tileToDeployTo.unitController == null)
        {
            hasError = DeployEquipmentToTile(tileToDeployTo);
        }
        else
        {
            hasError = DeployEquipmentToUnit(tileToDeployTo);
        }

        if(hasError)
        {
            return;
        }

        if(deployEntity.equipment.IsXP() && tileToDeployTo.unitController != null)
        {
            data.managerSound.PlayHeal();
            ActionXP.GainXP(deployEntity.equipment.GetXPAmount(), tileToDeployTo.unitController, data);
        }
        if(deployEntity.equipment.IsHeal() && tileToDeployTo.unitController != null)
        {
            data.managerSound.PlayHeal();
            // Healing goes through ChangeHealth as negative damage. For example, a heal amount of
            // 5 is passed as -5.
            ActionDamage.ChangeHealth(tileToDeployTo.unitController, null, -1 * deployEntity.equipment.GetHealAmount(),false, data);
        }
        if ( deployEntity.equipment.IsMulticlass() && tileToDeployTo.unitController != null)
        {
            data.managerSound.PlayHeal();
            tileToDeployTo.unitController.unit.ChangeClassType(CSUnitData.ClassType.Any);
        }

        // A transforming item kills the target and summons the transformed unit on the same tile.
        // The party limit is refreshed because the unit on that tile has changed.
        if (deployEntity.equipment.IsTransforming() && tileToDeployTo.unitController != null)
        {
            data.managerSound.PlayHeal();
            ActionDamage.KillUnit(tileToDeployTo.position, tileToDeployTo.unitController, false, data);
            ActionSummon.SummonUnitOnTile(tileToDeployTo, deployEntity.equipment.GetTransformedUnit(data), false, false, null, data);
            data.managerResources.UpdatePartyLimit(data);
        }

        // A random item draws from the loot table, and a null draw adds nothing. The slot check
        // for this case was done in DeployEquipmentToUnit.
        if (deployEntity.equipment.IsRandomItem() && tileToDeployTo.unitController != null)
        {
            data.managerSound.PlayMagic();
            CSEquipment selectedItem = deployEntity.equipment.GetRandomItemFromLootTable(data.metaManagerAllScenes);
            if (selectedItem != null)
            {
                data.managerBattleSceneActions.SpawnRisingTextString(tileToDeployTo.gameObject.transform.position,
                        data.managerLocalization.GetString(selectedItem.GetLocID()), ManagerBattleSceneActions.HoverTextCondition.Neutral);
                tileToDeployTo.unitController.AddEquipment(selectedItem, data);
            }
        }

        if(deployEntity.equipment.IsConsumable() == false)
        {
            data.managerSound.PlayEquip();
        }
        // The source is cleared only after a successful drop. A unit loses the item it gave. A
        // loose tile item is deactivated and unlinked, while the purchase itself was handled in
        // DeployEquipmentToUnit.
        if (deployEntity.deploySubType == DeployEntity.DeploySubType.EquipmentFromUnit)
        {
            deployEntity.deployingTile.unitController.RemoveEquipment(deployEntity.equipment, data);
        }
        if(deployEntity.deploySubType == DeployEntity.DeploySubType.EquipmentFromTile)
        {
            deployEntity.deployingTile.equipmentController.gameObject.SetActive(false);
            deployEntity.deployingTile.equipmentController = null;
        }
        data.managerUI.UpdateDisplayedUnitOrEquipment(null, null);
        DeselectDeployingUnitOrEquipment();
    }

    /// <summary>
    /// Called with the price the sell panel offers. Only plain units and items can be sold; heroes,
    /// spells and an empty selection are ignored.
    /// </summary>
    public void SellUnitOrEquipment(int price)
    {
        if(deployEntity == null)
        {
            return;
        }
        if(deployEntity.deployType == DeployEntity.DeployType.Equipment)
        {
            SellEquipment(price);
            return;
        }
        if (deployEntity.deployType == DeployEntity.DeployType.Unit)
        {
            SellUnit(price);
            return;
        }
    }

    /// <summary>
    /// Removes the item from its source the same way a successful drop does. The gold appears at
    /// the sell panel's position.
    /// </summary>
    private void SellEquipment(int price)
    {
        if (deployEntity.deploySubType == DeployEntity.DeploySubType.EquipmentFromUnit)
        {
            deployEntity.deployingTile.unitController.RemoveEquipment(deployEntity.equipment, data);
        }
        if (deployEntity.deploySubType == DeployEntity.DeploySubType.EquipmentFromTile)
        {
            deployEntity.deployingTile.equipmentController.gameObject.SetActive(false);
            deployEntity.deployingTile.equipmentController = null;
        }

        CollectGold(price, data.managerUI.controllerSellPanel.transform.position);
        data.managerUI.UpdateDisplayedUnitOrEquipment(null, null);
        DeselectDeployingUnitOrEquipment();
    }

    /// <summary>
    /// The tile is cleared even if its unit object is already gone. The hazard warning and party
    /// limit are refreshed for the now empty tile.
    /// </summary>
    private void SellUnit(int price)
    {
        if(deployEntity.deployingTile.unitController != null)
        {
            Object.Destroy(deployEntity.deployingTile.unitController.gameObject);
        }
        deployEntity.deployingTile.unitController = null;
        deployEntity.deployingTile.ShowHazardWarning();
        data.managerResources.UpdatePartyLimit(data);
        CollectGold(price, data.managerUI.controllerSellPanel.transform.position);
        data.managerUI.UpdateDisplayedUnitOrEquipment(null, null);
        DeselectDeployingUnitOrEquipment();
    }

    /// <summary>
    /// Returns true on failure. An item may be set down on a tile only if it was taken from a unit
    /// that still carries it, which also rules out moving loose tile items between tiles. The new
    /// tile item is marked free before its buy cost is recomputed.
    /// </summary>
    private bool DeployEquipmentToTile(ControllerTile tileToDeployTo)
    {
        if (GridLocation.ValidUnitSpace(tileToDeployTo.position, data) == false)
        {
            return true;
        }
        if (tileToDeployTo.equipmentController != null)
        {
            return true;
        }
        if(deployEntity.equipment == null)
        {
            return true;
        }
        if (deployEntity.deployingTile.unitController == null)
        {
            return true;
        }
        if (deployEntity.deployingTile.unitController.HasEquipment(deployEntity.equipment) == false)
        {
            return true;
        }
        ControllerEquipment newEquipment = ManagerSetUpUnits.SetEquipment(deployEntity.equipment, tileToDeployTo, data);
        if(newEquipment != null)
        {
            newEquipment.itemIsFree = true;
            newEquipment.SetBuyCost(data);
        }
        return false;
    }

    /// <summary>
    /// Returns true on failure. Most refusals show floating text and a negative sound, and the item
    /// stays held.
    /// </summary>
    private bool DeployEquipmentToUnit(ControllerTile tileToDeployTo)
    {
        if (deployEntity.equipment == null)
        {
            return true;
        }
        if (tileToDeployTo.unitController == null)
        {
            return true;
        }
        if (ValidDeploySpaceEquipment(tileToDeployTo.position, data) == false)
        {
            return true;
        }
        
        bool dropEquipmentBackOnSameTile = false;
        if(deployEntity.deployingTile == tileToDeployTo)
        {
            dropEquipmentBackOnSameTile = true;
        }

        // The full-inventory check is skipped for consumables and for dropping an item back on its
        // own unit, which already carries it. For example, with a maximum of 2 and two items held,
        // a non-consumable from another unit is refused, but returning the unit's own item is
        // allowed.
        if(tileToDeployTo.unitController.unit.GetEquipment().Count >= tileToDeployTo.unitController.unit.GetEquipmentMax()
            && deployEntity.equipment.IsConsumable() == false 
            && dropEquipmentBackOnSameTile == false)
        {
            data.managerBattleSceneActions.SpawnRisingTextString(tileToDeployTo.gameObject.transform.position, data.managerLocalization.GetString("InventoryFull"), ManagerBattleSceneActions.HoverTextCondition.Bad);
            data.managerBattleSceneActions.PlayNegativeSound();
            return true;
        }

        // A random item adds a new item to the unit, so it needs a free slot even though it is
        // consumed.
        if (tileToDeployTo.unitController.unit.GetEquipment().Count >= tileToDeployTo.unitController.unit.GetEquipmentMax() && deployEntity.equipment.IsRandomItem())
        {
            data.managerBattleSceneActions.SpawnRisingTextString(tileToDeployTo.gameObject.transform.position, data.managerLocalization.GetString("InventoryFull"), ManagerBattleSceneActions.HoverTextCondition.Bad);
            data.managerBattleSceneActions.PlayNegativeSound();
            return true;
        }

        // A restricted item fits only a unit of the matching class. A unit of class Any accepts
        // any restriction except Hero: for a Hero restriction on an Any unit, the inner comparison
        // Any != Hero refuses it.
        if (deployEntity.equipment.GetClassRestriction() != CSUnitData.ClassType.Any)
        {
            if (tileToDeployTo.unitController.unit.GetClassType() != CSUnitData.ClassType.Any || deployEntity.equipment.GetClassRestriction() == CSUnitData.ClassType.Hero)
            {
                if (tileToDeployTo.unitController.unit.GetClassType() != deployEntity.equipment.GetClassRestriction())
                {
                    data.managerBattleSceneActions.SpawnRisingTextString(tileToDeployTo.gameObject.transform.position, data.managerLocalization.GetString(deployEntity.equipment.GetClassTypeErrorLocID()), ManagerBattleSceneActions.HoverTextCondition.Bad);
                    data.managerBattleSceneActions.PlayNegativeSound();
                    return true;
                }
            }
        }
        // XP items are refused for units already at max XP or that died this battle, and heal
        // items for units at full HP.
        if (tileToDeployTo.unitController.unit.currentXP >= tileToDeployTo.unitController.unit.maxXP && deployEntity.equipment.IsXP())
        {
            data.managerBattleSceneActions.SpawnRisingTextString(tileToDeployTo.gameObject.transform.position, data.managerLocalization.GetString("MaxLevel"), ManagerBattleSceneActions.HoverTextCondition.Bad);
            data.managerBattleSceneActions.PlayNegativeSound();
            return true;
        }

        if (tileToDeployTo.unitController.unit.diedThisbattle && deployEntity.equipment.IsXP())
        {
            data.managerBattleSceneActions.SpawnRisingTextString(tileToDeployTo.gameObject.transform.position, data.managerLocalization.GetString("DiedThisBattle"), ManagerBattleSceneActions.HoverTextCondition.Bad);
            data.managerBattleSceneActions.PlayNegativeSound();
            return true;
        }

        if (tileToDeployTo.unitController.unit.hp >= tileToDeployTo.unitController.unit.GetMaxHP().value && deployEntity.equipment.IsHeal())
        {
            data.managerBattleSceneActions.SpawnRisingTextString(tileToDeployTo.gameObject.transform.position, data.managerLocalization.GetString("MaxHP"), ManagerBattleSceneActions.HoverTextCondition.Bad);
            data.managerBattleSceneActions.PlayNegativeSound();
            return true;
        }

        // The gold check applies only in rooms where things can be purchased. The charge itself is
        // made whenever the tile item's cost is above zero.
        if(deployEntity.deploySubType == DeployEntity.DeploySubType.EquipmentFromTile && deployEntity.deployingTile.equipmentController.GetBuyCost(data) > data.managerResources.GetGoldAmount(data.metaManagerAllScenes) && data.managerAreas.GetCurrentEntity().GetEntityData().ThingsCanBePurchased())
        {
            data.managerBattleSceneActions.SpawnRisingTextString(tileToDeployTo.gameObject.transform.position, data.managerLocalization.GetString("NotEnoughGold"), ManagerBattleSceneActions.HoverTextCondition.Bad);
            data.managerBattleSceneActions.PlayNegativeSound();
            return true;
        }

        if (deployEntity.deploySubType == DeployEntity.DeploySubType.EquipmentFromTile && deployEntity.deployingTile.equipmentController.GetBuyCost(data) > 0)
        {
            data.managerCampfire.BuyEquipment(tileToDeployTo, deployEntity.deployingTile.equipmentController, data);
        }
        // Only non-consumables are added to the unit. A non-Hero unit that gains an item is
        // restored to full HP and has its stats reset; a Hero keeps its current HP.
        if (deployEntity.equipment.IsConsumable() == false)
        {
            tileToDeployTo.unitController.AddEquipment(deployEntity.equipment, data);
            if (tileToDeployTo.unitController.unit.GetClassType() != CSUnitData.ClassType.Hero)
            {
                tileToDeployTo.unitController.unit.hp = tileToDeployTo.unitController.unit.GetMaxHP().value;
                tileToDeployTo.unitController.ResetStats(data);
            }
        }
        // The smoke effect plays on every successful drop onto a unit, consumables included.
        Object.Instantiate(Resources.Load("Prefabs/Animations/Smoke") as GameObject, tileToDeployTo.unitController.transform.position, Quaternion.identity);

        return false;
    }

    /// <summary>
    /// Repeats the checks that highlighting used, because the click could land outside the grid or
    /// on an invalid target.
    /// </summary>
    private void DeploySpell(int[] gridLocation)
    {
        if(deployEntity == null)
        {
            return;
        }
        if(deployEntity.deployingSpell == null)
        {
            return;
        }

        if (GridLocation.ValidGridSpace(gridLocation, data) == false)
        {
            return;
        }

        if (ValidDeploySpace(gridLocation, data, DeployEntity.DeployType.Spell) == false)
        {
            return;
        }

        data.managerSound.PlaySFX(deployEntity.deployingSpell.GetSpell().GetSpellData().GetSFX(), 1f, 0.95f, 1.05f);
        // The spell is cast as an attack by the champion. The clicked tile is the target and the
        // champion's last occupied tile is the origin, built the same way ValidDeploySpaceSpell
        // builds its test attack. The sequence is queued, and while it runs DeploymentIsPaused
        // blocks further input.
        CCAttack spellAttack = deployEntity.deployingSpell.GetSpell().attack;
        ControllerUnit champion = ManagerBoardInfo.GetChampionUnit(data);
        CCAttacking attacking = new CCAttacking(deployEntity.deployingSpell.GetSpell().dataID, data.tiles[gridLocation[0], gridLocation[1]], champion.GetLastTileOccupied(data), champion, spellAttack);
        CCActionSequence actionSequence = new CCActionSequence(attacking);
        data.managerActionQueue.AddActionSequence(actionSequence, false);

        // A cast is used up only after the attack has been queued.
        deployEntity.deployingSpell.ReduceSpellCasts();
        DeselectDeployingUnitOrEquipment();
        data.managerUI.UpdateDisplayedUnitOrEquipment(null, null);

    }

    /// <summary>
    /// Runs every unpaused frame. With nothing held, it clears the image each time.
    /// </summary>
    private void UpdateDeployingUnitImagePosition()
    {
        if (deployEntity == null)
        {
            deployingUnitImage.SetDeployingImage(null, null, DeployEntity.DeployType.None, data);
            return;
        }

        Vector3 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        int[] gridLocation = GridLocation.MousePositionToGridSpace(data);

        // Over an invalid space, the image follows the raw cursor with its outline cleared and no
        // grid position. Over a valid space, it snaps to the tile centre and the info panel
        // compares the source tile with the hovered one. Both cases use z = -10.
        if(ValidDeploySpace(gridLocation, data, deployEntity.deployType) == false)
        {
            mousePosition.z = -10f;
            deployingUnitImage.transform.position = mousePosition;
            deployingUnitImage.GetComponent<SpriteOutline>().Clear();
            deployingUnitImage.UpdatePosition(null);
            return;
        }
        deployingUnitImage.transform.position = GridLocation.GridSpaceToWorldSpace(gridLocation[0], gridLocation[1], -10f, data);
        
        ControllerTile tile = data.tiles[gridLocation[0], gridLocation[1]];
        data.managerUI.UpdateDisplayedUnitOrEquipment(deployEntity.deployingTile, tile);
        deployingUnitImage.GetComponent<SpriteOutline>().Regenerate();
        deployingUnitImage.UpdatePosition(gridLocation);
    }

    /// <summary>
    /// Units are rebuilt rather than moved. The unit data on tile1 is saved, tile1's object is
    /// destroyed, tile2's unit is regenerated on tile1, and then unit1 is regenerated on tile2. One
    /// tile may be empty, which makes this a plain move. If tile1 and tile2 are the same tile,
    /// tile2 is already empty after tile1 is cleared, so the unit is just rebuilt in place.
    /// </summary>
    private void SwapUnits(ControllerTile tile1, ControllerTile tile2)
    {
        CCUnit unit1 = null;
        if (tile1.unitController != null)
        {
            unit1 = tile1.unitController.unit;
        }

        if (tile1.unitController != null)
        {
            Object.Destroy(tile1.unitController.gameObject);
        }
        tile1.unitController = null;
        if (tile2.unitController != null)
        {
            GenerateUnit.GenerateUnitForBattleScene(tile1.position[0], tile1.position[1], tile2.unitController.unit, false, data);
        }

        if (tile2.unitController != null)
        {
            Object.Destroy(tile2.unitController.gameObject);
        }
        tile2.unitController = null;
        if (unit1 != null)
        {
            GenerateUnit.GenerateUnitForBattleScene(tile2.position[0], tile2.position[1], unit1, false, data);
        }
        // The selection is cleared here, not in DeployUnit, so every completed move, buy or sell
        // ends with nothing held.
        DeselectDeployingUnitOrEquipment();
        if (tile1.unitController != null)
        {
            tile1.unitController.ShowStatusEffects(data);
            tile1.unitController.ShowExhaustionHoverText(data);
        }
        if (tile2.unitController != null)
        {
            tile2.unitController.ShowStatusEffects(data);
            tile2.unitController.ShowExhaustionHoverText(data);
        }
        // During planning, every unit on the board gets the OtherUnitMoved trigger. The
        // DontMoveHero(false) call runs once for each occupied tile visited whenever either
        // swapped tile now holds the friendly champion.
        if (data.managerTurn.IsBattlePlanningPhase())
        {
            ControllerTile[,] tiles = data.tiles;
            int upperX = tiles.GetUpperBound(0);
            int upperY = tiles.GetUpperBound(1);

            for (int x = tiles.GetLowerBound(0); x <= upperX; x++)
            {
                for (int y = tiles.GetLowerBound(1); y <= upperY; y++)
                {
                    ControllerTile tile = tiles[x, y];
                    if(tile.unitController == null)
                    {
                        continue;
                    }
                    
                    ManagerBattleTriggers.CheckTriggers(tile.unitController, CCBattleTrigger.Trigger.OtherUnitMoved, data);

                    if (tile1.unitController != null)
                    {
                        if (tile1.unitController.unit.enemy == false)
                        {
                            if (tile1.unitController.unit.IsChampion())
                            {
                                data.managerBonusObjectives.DontMoveHero(false);
                            }
                        }
                    }    
                    if (tile2.unitController != null)
                    {
                        if (tile2.unitController.unit.enemy == false)
                        {
                            if (tile2.unitController.unit.IsChampion())
                            {
                                data.managerBonusObjectives.DontMoveHero(false);
                            }
                        }
                    }
                }
            }
        }
        // Hazard warnings on both tiles are refreshed, since their occupants changed.
        tile1.ShowHazardWarning();
        tile2.ShowHazardWarning();
        data.managerSound.PlayDeploy();
    }

    /// <summary>
    /// Returns true only for a plain Unit (not a Hero) from an occupied tile, moved to an empty
    /// tile, in a room where things can be purchased. With sold false, this is a buy: the target
    /// passes ValidDeploySpace and the source is not in the friendly deploy area. With sold true,
    /// this is a sale: the target passes ValidDeploySpaceEnemy and the source is not in the enemy
    /// deploy area. If neither applies, the drop is a plain move.
    /// </summary>
    private bool UnitIsBeingBoughtOrSold(ControllerTile tileToDeployTo , bool sold)
    {
        if (deployEntity == null)
        {
            return false;
        }
        if (deployEntity.deployType != DeployEntity.DeployType.Unit)
        {
            return false;
        }
        if (deployEntity.deployingTile.unitController == null)
        {
            return false;
        }
        if (data.managerAreas.GetCurrentEntity().GetEntityData().ThingsCanBePurchased() == false)
        {
            return false;
        }
        if (tileToDeployTo.unitController != null)
        {
            return false;
        }
        if (sold == false)
        {
            if (GridLocation.ValidDeploySpace(tileToDeployTo.position, data) == false)
            {
                return false;
            }
            if (deployEntity.deployingTile.IsFriendlyDeployArea())
            {
                return false;
            }
        }

        if (sold == true)
        {
            if (GridLocation.ValidDeploySpaceEnemy(tileToDeployTo.position, data) == false)
            {
                return false;
            }
            if (deployEntity.deployingTile.IsEnemyDeployArea())
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// This is the single validity rule used by hover snapping, highlighting and unit placement.
    /// Each selection type has its own rule, and None always returns false. Unhandled room or
    /// deploy types log an error and fall through to false.
    /// </summary>
    private bool ValidDeploySpace(int[] gridLocation, MetaManagerBattleScene data, DeployEntity.DeployType type)
    {
        switch (type)
        {
            case DeployEntity.DeployType.Equipment:
                // An item taken from a unit may go onto any unit space, either as a loose item or
                // onto a unit. A loose tile item may only go onto a friendly, non-summoned unit.
                if (deployEntity != null && deployEntity.deploySubType == DeployEntity.DeploySubType.EquipmentFromUnit)
                {
                    return GridLocation.ValidUnitSpace(gridLocation, data);
                }
                return ValidDeploySpaceEquipment(gridLocation, data);
            case DeployEntity.DeployType.Spell:
                return ValidDeploySpaceSpell(gridLocation, data);
            case DeployEntity.DeployType.Unit:
                switch (data.managerAreas.GetCurrentEntity().GetEntityData().type)
                {
                    case CSMapEntity.Type.Battle:
                        return GridLocation.ValidDeploySpace(gridLocation, data);
                    case CSMapEntity.Type.Empty:
                        return GridLocation.ValidDeploySpace(gridLocation, data);
                    case CSMapEntity.Type.DialogueRoom:
                        return GridLocation.ValidDeploySpace(gridLocation, data);
                    case CSMapEntity.Type.SpellRoom:
                        return GridLocation.ValidDeploySpace(gridLocation, data);
                    case CSMapEntity.Type.Inn:
                        // Player can swap their units but cant send units to enemy deploy area.
                        return GridLocation.ValidUnitSpace(gridLocation, data);
                    case CSMapEntity.Type.Campfire:
                        return GridLocation.ValidDeploySpace(gridLocation, data);
                    case CSMapEntity.Type.Store:
                        return GridLocation.ValidDeploySpace(gridLocation, data);
                    case CSMapEntity.Type.ItemRoom:
                        return GridLocation.ValidDeploySpace(gridLocation, data);
                    default:
                        ManagerDebug.RecordError(string.Format("{0} is not handled!", data.managerAreas.GetCurrentEntity().GetEntityData().type));
                        break;
                }
                break;
            case DeployEntity.DeployType.Hero:
                return GridLocation.ValidHeroDeploySpace(gridLocation, data);
            case DeployEntity.DeployType.None:
                return false;
            default:
                ManagerDebug.RecordError(string.Format("{0} is not handled!", type));
                break;
        }
        return false;
    }


    /// <summary>
    /// A valid item target is an in-grid tile holding a friendly unit that was not summoned.
    /// </summary>
    private bool ValidDeploySpaceEquipment(int[] gridLocation, MetaManagerBattleScene data)
    {
        if(GridLocation.ValidGridSpace(gridLocation, data) == false)
        {
            return false;
        }
        if (data.tiles[gridLocation[0], gridLocation[1]].unitController == null)
        {
            return false;
        }

        if(data.tiles[gridLocation[0], gridLocation[1]].unitController.unit.enemy)
        {
            return false;
        }

        if (data.tiles[gridLocation[0], gridLocation[1]].unitController.unit.isSummonedUnit)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Builds the same champion attack that DeploySpell would queue, and lets ValidateAttack
    /// decide. This keeps highlighted tiles identical to castable ones.
    /// </summary>
    private bool ValidDeploySpaceSpell(int[] gridLocation, MetaManagerBattleScene data)
    {
        if(deployEntity == null)
        {
            return false;
        }
        if(deployEntity.deployingSpell == null)
        {
            return false;
        }        
        if (GridLocation.ValidGridSpace(gridLocation, data) == false)
        {
            return false;
        }     
        CCAttack spellAttack = deployEntity.deployingSpell.GetSpell().attack;
        ControllerUnit champion = ManagerBoardInfo.GetChampionUnit(data);
        CCAttacking attacking = new CCAttacking(deployEntity.deployingSpell.GetSpell().dataID, data.tiles[gridLocation[0], gridLocation[1]], champion.GetLastTileOccupied(data), champion, spellAttack);

        if(ValidateAttack.Validate(attacking, data) == false)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Colours every tile using the current selection type. Callers pass None to clear all
    /// highlights.
    /// </summary>
    private void DeployHighlighting(DeployEntity.DeployType deployType)
    {
        ControllerTile[,] tiles = data.tiles;
        int upperX = tiles.GetUpperBound(0);
        int upperY = tiles.GetUpperBound(1);

        for (int x = tiles.GetLowerBound(0); x <= upperX; x++)
        {
            for (int y = tiles.GetLowerBound(1); y <= upperY; y++)
            {
                ControllerTile tile = tiles[x, y];
                Highlight.HighlightDeployTile(tile, DeployHighlightingColor(tile, deployType));
            }
        }
    }

    /// <summary>
    /// Invalid tiles, tiles outside the friendly deploy area in an Inn, and units whose class does
    /// not match a restricted item are left clear. Units of class Any stay lit for a restricted
    /// item here.
    /// </summary>
    private Color DeployHighlightingColor(ControllerTile tile, DeployEntity.DeployType deployType)
    {
        if (ValidDeploySpace(tile.position, data, deployType) == false)
        {
            return Color.clear;
        }

        if (data.managerAreas.GetCurrentEntity().entityType == CSMapEntity.Type.Inn && tile.IsFriendlyDeployArea() == false)
        {
            return Color.clear;
        }

        if (deployEntity != null)
        {
            if (deployEntity.deployType == DeployEntity.DeployType.Equipment)
            {
                if(deployEntity.equipment.GetClassRestriction() != CSUnitData.ClassType.Any)
                {
                    if (tile.unitController != null)
                    {
                        if (tile.unitController.unit.GetClassType() != CSUnitData.ClassType.Any && tile.unitController.unit.GetClassType() != deployEntity.equipment.GetClassRestriction() )
                        {
                            return Color.clear;                            
                        }
                    }
                }
            }
        }
        if (deployEntity != null)
        {

            // For a plain Unit, tiles where its attack would not be active are tinted translucent
            // yellow (alpha 0.25). Heroes and items use the dim Move colour.
            if (deployType == DeployEntity.DeployType.Unit)
            {
                if(deployEntity.deployingTile != null)
                {
                    if (deployEntity.deployingTile.unitController != null)
                    {
                        if (deployEntity.deployingTile.unitController.unit.AttackIsActive(tile) == false)
                        {
                            return new Color(1, 1, 0, 0.25f);
                        }
                    }
                }
            }
        }
        return ManagerUI.GetColor(CSAttack.AttackType.Move, ManagerUI.ColorBrightness.dim);
    }

    /// <summary>
    /// Deactivates and unlinks every loose relic still on the board; other items are left in place.
    /// </summary>
    private void RemoveAllRelics()
    {
        ControllerTile[,] tiles = data.tiles;
        int upperX = tiles.GetUpperBound(0);
        int upperY = tiles.GetUpperBound(1);

        for (int x = tiles.GetLowerBound(0); x <= upperX; x++)
        {
            for (int y = tiles.GetLowerBound(1); y <= upperY; y++)
            {
                ControllerTile tile = tiles[x, y];
                if (tile.equipmentController == null)
                {
                    continue;
                }
                if (tile.equipmentController.equipment.IsRelic())
                {
                    tile.equipmentController.gameObject.SetActive(false);
                    tile.equipmentController = null;
                }
            }
        }
    }

}
