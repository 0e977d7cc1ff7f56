/*
 * Central UI hub for the battle scene: it holds the scene's panel controllers, buttons and room
 * sprites, and it gets MetaManagerBattleScene through SetData. That call must come first, because
 * nearly every method reads it. Hover input flows from HoverBehaviour into
 * UpdateDisplayedUnitOrEquipment, which caches the last tile pair and routes to the unit or
 * equipment info panel, tile outlines and attack-target highlights. Other methods write per-tile
 * text (attack order, damage), pick which door buttons to show from the next room's door option
 * count, and map attack types and value goodness to colors.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ManagerUI : MonoBehaviour
{
    /// <summary>
    /// Used only to set alpha in GetColor: dim 0.2, medium 0.4, bright 0.8.
    /// </summary>
    public enum ColorBrightness { dim, medium, bright }
    public enum ValueGoodness { Good, Neutral, Bad }

    [Header("CONTROLLERS")]
    public ControllerUIInfoPanel contollerUIInfoPanel;
    public ControllerUIInfoPanel controllerUIInfoPanelEnemy;
    public ControllerEquipmentInfoPanel controllerEquipmentInfoPanel;
    public ControllerDialogue controllerDialogue;
    public ControllerLoseBattlePanel controllerLoseBattlePanel;
    public ControllerUnitUnlockPanel controllerUnitUnlockPanel;
    public ControllerSceneBorder controllerSceneBorders;
    public ControllerSpellPanel controllerSpellPanel;
    public ControllerSpellUnlockPanel controllerSpellUnlockPanel;
    public ControllerBattleSceneMenu controllerBattleSceneMenu;
    public ControllerTutorialTextPanel controllerTutorialTextPanel;
    [SerializeField] ControllerBossPreview controllerEnemyPreview;
    [SerializeField] ControllerBossPreview controllerEnemyBossPreview;
    [SerializeField] ControllerBossPreview controllerEnemyAbaddonPreview;
    public ControllerPhaseInfo controllerPhaseInfo;
    public ControllerBossDeathEffect controllerBossDeathEffect;
    public ControllerObjectives controllerObjectives;
    public ControllerScorePanel controllrScorePanel;
    public ControllerLevelUpPanel controllerLevelUpPanel;
    public ControllerHazardRoom controllerHazardRoom;
    public ControllerRoundTitle controllerRoundTitle;
    public ControllerBossHealthBar controllerBossHealthBar;
    public ControllerButtonResetBattle controllerButtonResetBattle;
    public ControllerConfirmationPanel controllerConfirmResetBattle;
    public ControllerConfirmationPanel controllerConfirmAbandonRun;
    public ControllerDefeatAbaddon controllerDefeatAbaddon;
    public ControllerOutOfTime controllerOutOfTime;
    public ControllerDemoEnd controllerDemoEnd;
    public ControllerSellPanel controllerSellPanel;
    public ControllerBottomButtonPanel controllerBottomButtonPanel;
    public ControllerBestiary controllerBestiary;

    [Header("BUTTONS")]
    public ControllerSceneObjects controllerSceneObjects;
    public ControllerButtonReturnToInn returnToInnButton;
    public ControllerEndTurnButton endTurnButton;
    public ControllerRefreshCampfireButton refreshCampfireButton;
    public ControllerRefreshStore refreshStoreButton;

    [Header("ROOM SPRITES")]
    public Sprite enemySprite;
    public Sprite bossSprite;
    public Sprite shopSprite;
    public Sprite itemRoomSprite;
    public Sprite campfireSprite;
    public Sprite otherSprite;
    public Sprite potionStoreSprite;
    public Sprite abaddonStoreSprite;

    public SpriteRenderer fogSprite;

    private MetaManagerBattleScene data;

    /// <summary>
    /// Last tile pair passed to UpdateDisplayedUnitOrEquipment, compared by reference to skip
    /// repeat refreshes.
    /// </summary>
    private ControllerTile cachedDisplayTile;
    private ControllerTile cachedDeployNewTile;

    public void SetData(MetaManagerBattleScene _data)
    {
        data = _data;
    }

    /// <summary>
    /// Ignores hover while deployment is paused or something is being deployed, leaving the panels
    /// as they are. Otherwise the hovered tile is passed as both the inspected tile and the deploy
    /// tile.
    /// </summary>
    public void HoverBehaviour(ControllerTile tile)
    {
        if (data.managerDeploy.DeploymentIsPaused())
            return;
        if (data.managerDeploy.SomethingIsBeingDeployed())
            return;

        UpdateDisplayedUnitOrEquipment(tile, tile);
    }

    /// <summary>
    /// The Abaddon flag is checked before the boss flag, so an entity with both set gets the
    /// Abaddon preview. An entity with neither gets the regular enemy preview.
    /// </summary>
    public ControllerBossPreview GetBossPreview()
    {
        if (data.managerAreas.GetCurrentEntity().GetEntityData().useDefeatAbaddonPanel)
            return controllerEnemyAbaddonPreview;
        else if (data.managerAreas.GetCurrentEntity().GetEntityData().isBossBattle)
            return controllerEnemyBossPreview;
        return controllerEnemyPreview;
    }

    /// <summary>
    /// Starts from the current area's fog color and replaces it only when the current entity sets
    /// overrideFogColor.
    /// </summary>
    public void SetFogColor()
    {
        Color fogColor = data.managerAreas.GetCurrentArea().fogColor;
        if (data.managerAreas.GetCurrentEntity().GetEntityData().overrideFogColor)
            fogColor = data.managerAreas.GetCurrentEntity().GetEntityData().fogOverrideColor;
        fogSprite.color = fogColor;
    }

    public Sprite GetSprite(CSMapEntity.SpriteType spriteType)
    {
        switch (spriteType)
        {
            case CSMapEntity.SpriteType.Boss:
                return bossSprite;
            case CSMapEntity.SpriteType.Enemy:
                return enemySprite;
            case CSMapEntity.SpriteType.Shop:
                return shopSprite;
            case CSMapEntity.SpriteType.ItemRoom:
                return itemRoomSprite;
            case CSMapEntity.SpriteType.Campfire:
                return campfireSprite;
            case CSMapEntity.SpriteType.PotionShop:
                return potionStoreSprite;
            case CSMapEntity.SpriteType.Other:
                return otherSprite;
            case CSMapEntity.SpriteType.ShopAbaddon:
                return abaddonStoreSprite;

        }
        // A sprite type with no case here is logged and falls back to otherSprite, so callers
        // always receive a sprite.
        ManagerDebug.RecordError($"{spriteType} hasn't been integrated!");
        return otherSprite;
    }

    /// <summary>
    /// tile is the tile whose contents are shown. deployNewTile is forwarded to the info panels and
    /// passed to the attack highlighting as its tile argument. A null tile clears every panel and
    /// the display cache.
    /// </summary>
    public void UpdateDisplayedUnitOrEquipment(ControllerTile tile, ControllerTile deployNewTile)
    {
        if (tile == null)
        {
            // Resetting the cache means that hovering the same tile again after a null redraws it.
            cachedDisplayTile = null;
            ClearInfoPanels();
            return;
        }

        // Skips redundant refreshes while the pointer stays on the same tile pair. The cache is
        // only reset by a different tile or a null one, so state changed under the same hover is
        // not redrawn until the pointer moves.
        if (tile == cachedDisplayTile && deployNewTile == cachedDeployNewTile)
        {
            return;
        }
        cachedDisplayTile = tile;
        cachedDeployNewTile = deployNewTile;

        // A unit takes priority over equipment when a tile has both. A tile with neither clears
        // the panels.
        if (tile.unitController != null)
        {
            UpdateDisplayedUnit(tile, deployNewTile);
            return;
        }
        else if (tile.equipmentController != null)
        {
            UpdateDisplayedEquipment(tile, deployNewTile);
            return;
        }

        ClearInfoPanels();
    }

    /// <summary>
    /// Passing nulls is how each part is cleared: the panels show nothing, outlines are removed,
    /// and ShowAttackTargets takes its reset branch.
    /// </summary>
    private void ClearInfoPanels()
    {
        ShowUnitInfoPanel(null, null);
        ShowEquipmentInfoPanel(null, null);
        Highlight.ClearOutlines(null, null, data.tiles);
        ShowAttackTargets(null, null);
    }

    private void UpdateDisplayedUnit(ControllerTile tile, ControllerTile deployNewTile)
    {
        ShowUnitInfoPanel(tile, deployNewTile);
        // Clears the equipment panel so only the unit panel is shown.
        ShowEquipmentInfoPanel(null, null);
        Highlight.OutlineSingleUnit(tile.unitController, null, data.tiles);
        ShowAttackTargets(tile, deployNewTile);
    }

    /// <summary>
    /// Leaves tile highlights and tile text as they are; only the unit path and ClearInfoPanels
    /// reset them.
    /// </summary>
    private void UpdateDisplayedEquipment(ControllerTile tile, ControllerTile deployNewTile)
    {
        ShowEquipmentInfoPanel(tile, deployNewTile);
        ShowUnitInfoPanel(null, null);
        Highlight.OutlineSingleUnit(null, tile.equipmentController, data.tiles);
    }

    /// <summary>
    /// A missing tile, or a tile without a unit, resets highlights and tile text. Outside battle
    /// scenes the method returns without touching either. Otherwise it highlights the unit's
    /// current attack targets in the dim color of that attack's type.
    /// </summary>
    private void ShowAttackTargets(ControllerTile tile, ControllerTile deployNewTile)
    {
        if (tile == null || deployNewTile == null)
        {
            ResetTextAndHighlights();
            return;
        }
        if (tile.unitController == null)
        {
            ResetTextAndHighlights();
            return;
        }
        if (!data.managerAreas.GetCurrentEntity().GetEntityData().IsBattleScene())
            return;


        ControllerUnit controllerUnit = tile.unitController;
        if (controllerUnit != null)
        {
            CCAttack currentAttack = controllerUnit.unit.GetCurrentAttack();
            Highlight.HighlightAttackTargets(deployNewTile, controllerUnit, currentAttack, GetColor(currentAttack.attackType, ColorBrightness.dim), false, data);
        }
    }

    private void ResetTextAndHighlights()
    {
        Highlight.HighlightNone(data.tiles);
        Highlight.ClearText(data.tiles);
    }

    /// <summary>
    /// Both panels are emptied while the spell-unlock panel is open or during the attack phase.
    /// Otherwise an enemy unit fills the enemy panel and a friendly unit fills the player panel,
    /// and the other panel is cleared, so at most one panel shows a unit.
    /// </summary>
    private void ShowUnitInfoPanel(ControllerTile controllerTile, ControllerTile deployNewTile)
    {
        bool isExtraState = false;
        if (controllerSpellUnlockPanel.panelObj.activeSelf)
            isExtraState = true;
        if (data.managerTurn.GetPhase() == ManagerTurn.Phase.AttackPhase)
            isExtraState = true;

        if (controllerTile == null || isExtraState || controllerTile.unitController == null)
        {
            contollerUIInfoPanel.SetPanelInfo(null, null, data);
            controllerUIInfoPanelEnemy.SetPanelInfo(null, null, data);
        }
        else if (controllerTile.unitController.unit.enemy)
        {
            contollerUIInfoPanel.SetPanelInfo(null, null, data);
            controllerUIInfoPanelEnemy.SetPanelInfo(controllerTile, deployNewTile, data);
        }
        else
        {
            contollerUIInfoPanel.SetPanelInfo(controllerTile, deployNewTile, data);
            controllerUIInfoPanelEnemy.SetPanelInfo(null, null, data);
        }
    }

    private void ShowEquipmentInfoPanel(ControllerTile controllerTile, ControllerTile deployNewTile)
    {
        // Null arguments empty the equipment panel; the unit paths rely on this.
        controllerEquipmentInfoPanel.SetPanelInfo(controllerTile, deployNewTile, data);
    }

    /// <summary>
    /// The unit list is rebuilt in planning or pre-battle phases, or when empty; in other phases the
    /// existing turn order is kept.
    /// </summary>
    public void ShowAttackOrder()
    {
        Highlight.ClearText(data.tiles);

        if (data.managerTurn.GetPhase() == ManagerTurn.Phase.PlanningPhase || data.managerTurn.GetPhase() == ManagerTurn.Phase.PreBattle ||
            data.managerTurn.GetUnitList().Count == 0)
            data.managerTurn.ResetUnitList();

        List<ControllerUnit> attackList = data.managerTurn.GetUnitList();

        // Only units that are alive, have a last occupied tile and can attack are numbered, so
        // skipped units leave no gaps. E.g. the list [A, dead B, C] labels A with 1 and C with 2.
        int attackOrder = 0;
        for (int i = 0; i < attackList.Count; i++)
        {
            if (attackList[i].unit.isDead)
                continue;
            if (attackList[i].GetLastTileOccupied(data) == null)
                continue;
            if (attackList[i].unit.NeverAttacks())
                continue;

            attackOrder++;
            // Labels are drawn at the unit's last occupied tile, not at the list position.
            Highlight.ChangeTileText(attackList[i].GetLastTileOccupied(data), Color.yellow, attackOrder.ToString());
        }
    }

    public void ShowDamage(bool show)
    {
        // Clears all tile text, then toggles the damage and hit point display for each living unit
        // that has a last occupied tile.
        Highlight.ClearText(data.tiles);

        ControllerTile[,] tiles = data.tiles;
        // These are upper bounds, inclusive indices rather than counts, hence the <= loops.
        int lastRow = tiles.GetUpperBound(0);
        int lastCol = tiles.GetUpperBound(1);

        for (int row = tiles.GetLowerBound(0); row <= lastRow; row++)
            for (int col = tiles.GetLowerBound(1); col <= lastCol; col++)
            {
                // Assumes every grid cell holds a tile; only the tile's unit is null-checked.
                ControllerTile tile = tiles[row, col];
                if (tile.unitController == null)
                    continue;
                if (tile.unitController.unit.isDead)
                    continue;
                if (tile.unitController.GetLastTileOccupied(data) == null)
                    continue;

                // When the account's always-show setting is on, show is forced true, and it stays
                // true for all later tiles, so a hide request still shows the values.
                if (data.managerSave.s.accountData.alwasyShowDamage)
                    show = true;

                tile.unitController.ShowDamage(show, data);
                tile.unitController.ShowHitPoints(show, data);
            }
    }

    public void ShowIncomingDamage()
    {

    }

    public void ClearText()
    {
        Highlight.ClearText(data.tiles);
    }

    /// <summary>
    /// Hides all three door buttons, then shows doors by layout. The inn always gets the north
    /// door. Otherwise one option uses north, two use east and west, and three use all three. A
    /// missing next room, or any other count, leaves all three hidden.
    /// </summary>
    public void SetNextRoomButtons()
    {
        controllerSceneObjects.buttonNorth.HideButton();
        controllerSceneObjects.buttonEast.HideButton();
        controllerSceneObjects.buttonWest.HideButton();

        if (data.managerAreas.GetCurrentEntity().entityType == CSMapEntity.Type.Inn)
        {
            controllerSceneObjects.buttonNorth.ShowDoor();
            return;
        }

        if (data.managerAreas.GetNextRoom() == null)
            return;

        if (data.managerAreas.GetNextRoom().doorOptions.Count == 1)
        {
            controllerSceneObjects.buttonNorth.ShowDoor();
            return;
        }
            
        if (data.managerAreas.GetNextRoom().doorOptions.Count == 2)
        {
            controllerSceneObjects.buttonEast.ShowDoor();
            controllerSceneObjects.buttonWest.ShowDoor();
            return;
        }

        if (data.managerAreas.GetNextRoom().doorOptions.Count == 3)
        {
            controllerSceneObjects.buttonNorth.ShowDoor();
            controllerSceneObjects.buttonEast.ShowDoor();
            controllerSceneObjects.buttonWest.ShowDoor();
            return;
        }
    }

    /// <summary>
    /// Uses the same layout as SetNextRoomButtons but binds each button to a door option. The first
    /// option gets true as the second argument and the rest get false. Buttons are not hidden
    /// first, so SetNextRoomButtons handles hiding.
    /// </summary>
    public void ShowNextRoomButtons()
    {
        if (data.managerAreas.GetCurrentEntity().entityType == CSMapEntity.Type.Inn)
        {
            // At the inn, a visited room gets a door option built on the spot that holds only the
            // current room's entity. An unvisited room uses its first door option.
            if(data.managerAreas.GetCurrentDungeonRoom().roomEntity.GetRoomVisited())
            {
                SerializableDoorOption thisDoor = new SerializableDoorOption();
                thisDoor.mapEntities = new List<CCMapEntity>() { data.managerAreas.GetCurrentDungeonRoom().roomEntity };
                controllerSceneObjects.buttonNorth.ShowButton(thisDoor, true, data);
            }
            else
            {
                controllerSceneObjects.buttonNorth.ShowButton(data.managerAreas.GetCurrentDungeonRoom().doorOptions[0], true, data);
            }
            
            return;
        }

        if (data.managerAreas.GetNextRoom() == null)
            return;

        if (data.managerAreas.GetNextRoom().doorOptions.Count == 1)
        {
            controllerSceneObjects.buttonNorth.ShowButton(data.managerAreas.GetNextRoom().doorOptions[0], true, data);
            return;
        }

        if (data.managerAreas.GetNextRoom().doorOptions.Count == 2)
        {
            controllerSceneObjects.buttonEast.ShowButton(data.managerAreas.GetNextRoom().doorOptions[0], true, data);
            controllerSceneObjects.buttonWest.ShowButton(data.managerAreas.GetNextRoom().doorOptions[1], false, data);
            return;
        }

        if (data.managerAreas.GetNextRoom().doorOptions.Count == 3)
        {
            controllerSceneObjects.buttonNorth.ShowButton(data.managerAreas.GetNextRoom().doorOptions[0], true, data);
            controllerSceneObjects.buttonEast.ShowButton(data.managerAreas.GetNextRoom().doorOptions[1], false, data);
            controllerSceneObjects.buttonWest.ShowButton(data.managerAreas.GetNextRoom().doorOptions[2], false, data);
            return;
        }
    }

    /// <summary>
    /// Attack is red, Move is green, Other is Color.clear, and any other type keeps the default
    /// green. Brightness then overrides only alpha, e.g. Attack at medium gives (1, 0, 0, 0.4).
    /// Because clear has zero RGB, Other comes out black at the chosen alpha.
    /// </summary>
    public static Color GetColor(CSAttack.AttackType attackType, ColorBrightness colorBrightness)
    {
        Color retVal = Color.green;
        switch (attackType)
        {
            case CSAttack.AttackType.Attack:
                retVal = Color.red;
                break;
            case CSAttack.AttackType.Move:
                retVal = Color.green;
                break;
            case CSAttack.AttackType.Other:
                retVal = Color.clear;
                break;
        }

        switch (colorBrightness)
        {
            case ColorBrightness.dim:
                retVal.a = 0.2f;
                break;
            case ColorBrightness.medium:
                retVal.a = 0.4f;
                break;
            case ColorBrightness.bright:
                retVal.a = 0.8f;
                break;
        }

        return retVal;
    }

    /// <summary>
    /// Bad gives a light red and Good a light green, each with the other two channels at 0.2.
    /// Neutral is white, and values outside the enum also fall back to white.
    /// </summary>
    public static Color GetColorForModifiedValues(ValueGoodness goodness)
    {
        switch (goodness)
        {
            case ValueGoodness.Bad:
                return new Color(1, 0.2f, 0.2f);
            case ValueGoodness.Neutral:
                return new Color(1, 1, 1);
            case ValueGoodness.Good:
                return new Color(0.2f, 1, 0.2f);
        }

        return Color.white;
    }
}
