/*
 * Places units and equipment on the battle board held in data.tiles. SetUnitGroup picks one layout
 * from a group, fills a front row and a back row of up to three tiles each from the layout
 * strings, then adds the group's hero on the enemy side. Party units go to their saved positions,
 * and the champion goes to the room's hero deploy position. Store items are filtered by gold,
 * party class and owned relics, then shuffled and capped. Unit uniqueness and party class checks
 * scan data.tiles, so their results depend on which units were generated before the call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One instance is created per SetUnitGroup call and shared by both SetUnitRow calls, so the count
/// runs across the front and back rows of one group.
/// </summary>
class ManagerSetUpUnits_Data
{
    /// <summary>
    /// Tracks how many units have been placed.
    /// </summary>
    public int unitsPlaced;
}

public class ManagerSetUpUnits : MonoBehaviour
{
    #region Units

    public static void SetUnitGroup(CSEnemyGroup enemyGroup, bool deployOnRightSide, bool isEnemy, MetaManagerBattleScene data)
    {
        // Each layout's frontRow and backRow strings describe three tiles each, one character per
        // tile.
        Layout enemyLayout = enemyGroup.layouts[data.managerRandom.Range(0, enemyGroup.layouts.Count)];
        // Validate row layouts are correct length
        if (enemyLayout.frontRow.Length != 3)
        {
            ManagerDebug.RecordError(string.Format("Party {0} has an improperly formatted frontrow layout: {1}", enemyGroup.name, enemyLayout.frontRow));
        }

        if (enemyLayout.backRow.Length != 3)
        {
            ManagerDebug.RecordError(string.Format("Party {0} has an improperly formatted backrow layout: {1}", enemyGroup.name, enemyLayout.backRow));
        }

        CSRoomTiles roomTiles = data.managerAreas.GetCurrentEntity().GetRoomSize();

        var frontRowEnemyKit = data.managerRandom.Range(0, enemyGroup.equipment.Count);
        // The back row's kit index is the front row's plus two; for example, front 1 gives back 3.
        var backRowEnemyKit = frontRowEnemyKit + 2;

        var setUpData = new ManagerSetUpUnits_Data();

        // Front row, back row, then hero. The order matters when inn units are used, because
        // uniqueness is checked against units already on the board.
        SetUnitRow(enemyGroup, roomTiles, deployOnRightSide, isEnemy, true, enemyLayout.frontRow, frontRowEnemyKit, setUpData, data);
        SetUnitRow(enemyGroup, roomTiles, deployOnRightSide, isEnemy, false, enemyLayout.backRow, backRowEnemyKit, setUpData, data);
        SetEnemyChampion(enemyGroup, isEnemy, data);
    }

    private static void SetUnitRow(CSEnemyGroup enemyGroup, CSRoomTiles room, bool deployOnRightSide, bool isEnemy, bool frontRow, string row, int randEquipmentOffset, ManagerSetUpUnits_Data setUpData, MetaManagerBattleScene data)
    {
        // Units use only the first two columns of the chosen zone. On the right side the front row
        // is the corner column and the back row is one column further; the left side is reversed.
        // For example, an enemy corner at x=6 gives front 6 and back 7, and a friendly corner at
        // x=1 gives front 2 and back 1.
        int[] roomDeployZone = deployOnRightSide ? room.enemyDeployZoneLowerLeftCorner : room.friendlyDeployZoneLowerLeftCorner;
        int x = 0;
        if (deployOnRightSide && frontRow)
        {
            x = roomDeployZone[0];
        }
        else if (deployOnRightSide && !frontRow)
        {
            x = roomDeployZone[0] + 1;
        }
        else if (!deployOnRightSide && frontRow)
        {
            x = roomDeployZone[0] + 1;
        }
        else if (!deployOnRightSide && !frontRow)
        {
            x = roomDeployZone[0];
        }

        // Character i lands on tile row roomDeployZone[1] + i. Digits are unit indexes, 'e' and
        // 'x' leave the tile empty, and any other character logs an error and also leaves it
        // empty.
        for (int i = 0; i < 3 && i < row.Length; i++)
        {
            int y = i + roomDeployZone[1];
            int unitNumber;
            // Each character is parsed on its own, so a layout can only address unit indexes 0 to
            // 9.
            if (int.TryParse(row[i].ToString(), out unitNumber))
            {
                SetUnit(enemyGroup, unitNumber, isEnemy, x, y, setUpData, data);
            }
            else if (!(row[i] == 'e' || row[i] == 'x'))
            {
                ManagerDebug.RecordError(string.Format("Unexpected character in {0} layout: {1}", enemyGroup.name, row[i]));
            }
        }
    }

    private static void SetUnit(CSEnemyGroup enemyGroup, int unitNumber, bool isEnemy, int x, int y, ManagerSetUpUnits_Data setUpData, MetaManagerBattleScene data)
    {
        List<CSUnitData> possibleEnemies = enemyGroup.enemyUnits;

        // With inn units, the group's own list is replaced for every single unit. The new list
        // holds the unlocked units of area number plus one, minus any unit type a relic excludes,
        // and it is reshuffled each time.
        if (enemyGroup.useUnlockedInnUnits)
        {
            int currentLevel = data.managerAreas.GetCurrentArea().GetAreaNumber() + 1;

            var allUnlockedUnitsOfCurrentLevel = data.managerAssets.GetAllUnlockedUnitsOfLevel(currentLevel);
            var allExcludedUnitTypes = new List<CSUnitData.UnitType>();

            foreach (CCEquipment eq in data.managerSave.s.runData.relics)
            {
                CSUnitData.UnitType excludedUnit = eq.GetEquipmentData().GetExcludedUnitTypeFromCampfires();
                if (excludedUnit != CSUnitData.UnitType.None)
                {
                    allExcludedUnitTypes.Add(excludedUnit);
                }
            }

            possibleEnemies = new List<CSUnitData>();

            foreach (CSUnitData unit in allUnlockedUnitsOfCurrentLevel)
            {
                if (!allExcludedUnitTypes.Contains(unit.GetUnitType()))
                {
                    possibleEnemies.Add(unit);
                }
            }

            data.managerRandom.ShuffleList<CSUnitData>(possibleEnemies);
        }

        // The count goes up before the early returns below, so it counts attempts, including units
        // that end up not generated.
        setUpData.unitsPlaced++;

        if (enemyGroup.randomizeChosenUnits)
        {
            // The random pick replaces the layout digit.
            unitNumber = data.managerRandom.Range(0, possibleEnemies.Count);  /// overrides whatever "choose unit number" is
        }
        // An index that is too large is logged and then wrapped. For example, digit 5 with 3
        // candidates gives index 2. With no candidates, nothing is placed.
        if (unitNumber >= possibleEnemies.Count)
        {
            ManagerDebug.RecordError(string.Format("Enemy group {0} has too few units!", enemyGroup.name));

            if (possibleEnemies.Count == 0)
            {
                return;
            }

            unitNumber %= possibleEnemies.Count;
        }

        // Inn units go through a uniqueness search. The group's fixed list is indexed directly, so
        // it can place the same unit more than once.
        CSUnitData unitData = enemyGroup.useUnlockedInnUnits ? GetUniqueUniData(unitNumber, possibleEnemies, data) : possibleEnemies[unitNumber];
        if (unitData == null)
        {
            return;
        }

        GenerateUnit.GenerateUnitForBattleScene(x, y, unitData, isEnemy, false, false, data);
    }

    private static void SetEnemyChampion(CSEnemyGroup enemyGroup, bool isEnemy, MetaManagerBattleScene data)
    {
        // Only an enemy-side group with a hero gets one. It goes to enemyHeroDeployPos whatever
        // deployOnRightSide was.
        if (enemyGroup.enemyHero == null)
        {
            return;
        }

        if (!isEnemy)
        {
            return;
        }

        int[] enemyHeroDeployPos = data.managerAreas.GetCurrentEntity().GetRoomSize().enemyHeroDeployPos;
        ControllerUnit controller = GenerateUnit.GenerateUnitForBattleScene(enemyHeroDeployPos[0], enemyHeroDeployPos[1], enemyGroup.enemyHero, isEnemy, false, false, data);
        controller.SetStats(data);
        controller.unit.SetChampion();
    }

    /// <summary>
    /// Walks the list from unitNumber and wraps around, returning the first unit not already on the
    /// board. For example, with 4 candidates and unitNumber 2 it checks 2, 3, 0, 1. It returns null
    /// when all are present.
    /// </summary>
    private static CSUnitData GetUniqueUniData(int unitNumber, List<CSUnitData> possibleEnemies, MetaManagerBattleScene data)
    {
        var numPossibleEnemies = possibleEnemies.Count;

        for (int i = 0; i < numPossibleEnemies; i++)
        {
            int index = (i + unitNumber) % numPossibleEnemies;
            if (UnitExistsOnBoard(possibleEnemies[index], data))
            {
                Debug.Log("Skipped " + possibleEnemies[index].GetLocID());
                continue;
            }

            return possibleEnemies[index];
        }

        return null;
    }

    private static bool UnitExistsOnBoard(CSUnitData unit, MetaManagerBattleScene data)
    {
        foreach (ControllerTile tile in data.tiles)
        {
            if (tile.unitController == null)
            {
                continue;
            }

            // Only the part of the LocID before the first '_' is compared, so "archer_a" and
            // "archer_b" count as the same unit. Units of both sides are checked.
            string unitName = unit.GetLocID().Split('_')[0];
            string existingUnitName = tile.unitController.unit.GetLocID().Split('_')[0];
            if (unitName == existingUnitName)
            {
                return true;
            }
        }

        return false;
    }

    #endregion Units

    #region Equipment

    public static void CreateExistingEquipment(List<CCEquipment> equipment, MetaManagerBattleScene data)
    {
        foreach (var equip in equipment)
        {
            // Each saved position indexes data.tiles directly as [x, y].
            SetEquipment(equip.GetEquipmentData(), data.tiles[equip.position[0], equip.position[1]], data);
        }
    }

    /// <summary>
    /// Returns null and places nothing when the data is null or the tile already holds a unit or
    /// equipment. Otherwise the new controller is stored on the tile and returned.
    /// </summary>
    public static ControllerEquipment SetEquipment(CSEquipment equipment, ControllerTile tile, MetaManagerBattleScene data)
    {
        if (equipment == null)
        {
            return null;
        }

        if (tile.unitController != null)
        {
            // tile already has a unit.
            return null;
        }

        if (tile.equipmentController != null)
        {
            // tile already has equipment.
            return null;
        }

        tile.equipmentController = GenerateEquipment.CreateEquipmentController(tile, equipment, data);
        return tile.equipmentController;
    }

    /// <summary>
    /// Party units that are game start/champion units
    /// </summary>
    public static void SetFriendlyUnits(MetaManagerBattleScene data)
    {
        // Party entries with a null LocID are skipped. The others are reset for a new battle and
        // placed at their saved positions.
        foreach (var unit in data.managerSave.s.runData.partyUnits)
        {
            if (unit.GetLocID() == null)
            {
                continue;
            }

            unit.permanentPartyMember = true;  /// can be a little confusing - this field is used for 'is champion'
            if (!unit.IsChampion())
            {
                unit.hp = unit.GetMaxHP().value;  /// Champion units keep the injuries they enter the match with
            }

            unit.hasTakenTheirTurnThisRound = false;

            int[] savedPos = unit.GetSavedPosition();
            GenerateUnit.GenerateUnitForBattleScene(savedPos[0], savedPos[1], unit, false, data);
        }
    }



    /// Places the equipment that should be in the store.
    public static void SetEquipmentForStore(MetaManagerBattleScene data)
    {
        // The spawn locations keep their order; only the loot list is shuffled, so the first
        // locations fill first.
        List<Position2d> storeLocations = new List<Position2d>();
        foreach (Position2d item in data.managerAreas.GetCurrentEntity().GetRoomSize().storeItemSpawnLocations)
        {
            storeLocations.Add(item);
        }

        CSLootTable lootTable = data.metaManagerAllScenes.managerAreas.GetCurrentEntity().GetEntityData().lootTable;
        // Both the affordability and the party class filters are enabled for the store.
        List<CSEquipment> possibleLoot = GetEquipmentThatMatchesRestrictions(true, true, lootTable, data);
        if (possibleLoot == null) // No loot to be had tonight.
        {
            return;
        }
        if (possibleLoot.Count == 0) // No store items to be had tonight.
        {
            return;
        }

        data.managerRandom.ShuffleList<CSEquipment>(possibleLoot);

        // The item count is the smallest of the location count, 4, the loot count and
        // maxStoreDrops. For example, 6 locations, 10 loot and maxStoreDrops 3 give items on the
        // first three locations. SetEquipment skips occupied tiles, so fewer can appear.
        for (int i = 0; i < storeLocations.Count; i++)
        {
            if (i >= 4) // Can't have more than 4 items for sale because of UI constraints.
            {
                break;
            }
            if (i >= possibleLoot.Count) // Ran out of products to sell.
            {
                break;
            }
            if (i >= lootTable.maxStoreDrops) // Equipment group limits the number of items for sale.
            {
                break;
            }
            ControllerTile tile = data.tiles[storeLocations[i].x, storeLocations[i].y];
            SetEquipment(possibleLoot[i], tile, data);
        }
    }

    public static List<CSEquipment> GetEquipmentThatMatchesRestrictions(bool isAffordable, bool partyHasClass, CSLootTable lootTable , MetaManagerBattleScene data)
    {
        if (lootTable == null)
        {
            return null;
        }

        List<CSEquipment> possibleLoot = new List<CSEquipment>();
        // Gold is read once, and every price in the table is compared against it.
        int currentGold = data.managerResources.GetGoldAmount(data.metaManagerAllScenes);
        string itemListText = "";
        // Only drop1 of the loot table is searched.
        foreach (var item in lootTable.drop1) // Grab the first drop table
        {
            // Too expensive for the player and not one of the cheap items
            if (item.GetEquipmentBuyCost(ManagerDifficulty.GetCurrentDifficultyLevel(data.metaManagerAllScenes).difficultyLevel) > currentGold
                && item.GetEquipmentBuyCost(1) > 6
                && isAffordable)
            {
                continue;
            }
            if (!PartyHasClassType(item.GetClassRestriction(), data) && partyHasClass)
            {
                continue;
            }
            // Owned relics are matched by comparing each relic's GetEquipmentData result to the
            // item.
            if (item.IsRelic() && PlayerHasRelic(item, data))
            {
                continue;
            }
            itemListText += item.GetLocID() + "\n";
            possibleLoot.Add(item);
        }

        Debug.Log(string.Format("Found {0} items:\n{1}\n", possibleLoot.Count, itemListText));

        return possibleLoot;
    }

    public static bool PlayerHasRelic(CSEquipment equipment, MetaManagerBattleScene data)
    {
        foreach (var eq in data.managerSave.s.runData.relics)
        {
            if (eq.GetEquipmentData() == equipment)
            {
                return true;
            }
        }

        return false;
    }

    static bool PartyHasClassType(CSUnitData.ClassType classType, MetaManagerBattleScene data)
    {
        // Only friendly units on the board count. A None restriction passes as soon as one
        // friendly unit exists, and a unit of class Any meets every restriction. With no friendly
        // units, every item fails the check.
        foreach (ControllerTile tile in data.tiles)
        {
            if (tile.unitController == null)
            {
                continue;
            }

            if (tile.unitController.unit.enemy)
            {
                continue;
            }

            if (classType == CSUnitData.ClassType.None)
            {
                return true;
            }
            if (tile.unitController.unit.GetClassType() == CSUnitData.ClassType.Any)
            {
                return true;
            }
            if (tile.unitController.unit.GetClassType() == classType)
            {
                return true;
            }
        }

        return false;
    }
    #endregion Equipment

    public static void SetChampion(MetaManagerBattleScene data)
    {
        // Returns early when no champion is saved or one is already on the board, so a repeated
        // call adds no second champion.
        if (data.managerSave.s.runData.champion == null)
        {
            return;
        }

        if (ManagerBoardInfo.GetChampionUnit(data) != null) // Champion has already been set
        {
            return;
        }

        int[] heroDeployPos = data.managerAreas.GetCurrentEntity().GetRoomSize().heroDeployPos;
        var championData = data.managerSave.GetChampion();
        var championUnit = GenerateUnit.GenerateUnitForBattleScene(heroDeployPos[0], heroDeployPos[1], championData.GetData().GetUnitData(), false, false, false, data);
        championUnit.unit.permanentPartyMember = true;
        championUnit.SetStats(data);
        championUnit.unit.SetChampion();
    }
}
