/*
 * Answers questions about the battle board by scanning every tile of the tile grid held on
 * MetaManagerBattleScene. It also records which fallen friendly units must come back after the
 * battle. The helpers are static and take the scene data as an argument, so they need no instance;
 * the instance only stores scene data through SetData. Each scan runs the first index in the outer
 * loop and the second index in the inner one, so a lookup that stops early returns the first match
 * in that order. The enemy champion lookup caches its result on the scene data.
 */
using UnityEngine;
using System.Collections.Generic;

public class ManagerBoardInfo : MonoBehaviour {

    MetaManagerBattleScene data;

    public void SetData(MetaManagerBattleScene _data)
    {
        data = _data;
    }

//////////////////////////////////////////////////////////////////////

    public static int GetNumberOfAdjacentUnitsWithType(CSUnitData.UnitType type, ControllerUnit controllerUnit, ControllerTile centerTile,  MetaManagerBattleScene meta)
    {
        int count = 0;

        // With no reference unit, nothing is counted and zero comes back.
        if (controllerUnit == null) { return count; }

        ControllerTile[,] tiles = meta.tiles;
        int upperX = tiles.GetUpperBound(0);
        int upperY = tiles.GetUpperBound(1);
        for (int i = tiles.GetLowerBound(0); i <= upperX; i++)
        {
            for (int j = tiles.GetLowerBound(1); j <= upperY; j++)
            {
                ControllerTile tile = tiles[i, j];

                if (tile.unitController == null) { continue; }

                if (tile.unitController.unit.GetUnitType() != type) { continue; }

                // Only tiles at grid distance exactly 1 from centerTile count. centerTile need not
                // be controllerUnit's tile, and controllerUnit is skipped even when it is
                // adjacent. Example: two beasts next to centerTile, one of them controllerUnit,
                // give a count of 1.
                if (GridLocation.GridDistance(tile, centerTile) != 1) { continue; }

                if (tile.unitController == controllerUnit) { continue; }

                count += 1;
            }
        }

        return count;
    }

//////////////////////////////////////////////////////////////////////

    public static ControllerUnit GetChampionUnit(MetaManagerBattleScene meta)
    {
        ControllerUnit controllerUnit = null;

        ControllerTile[,] tiles = meta.tiles;
        int upperX = tiles.GetUpperBound(0);
        int upperY = tiles.GetUpperBound(1);
        for (int i = tiles.GetLowerBound(0); i <= upperX; i++)
        {
            for (int j = tiles.GetLowerBound(1); j <= upperY; j++)
            {
                ControllerTile controllerTile = tiles[i, j];
                if (controllerTile.unitController != null)
                {
                    if (!controllerTile.unitController.unit.enemy)
                    {
                        if (controllerTile.unitController.unit.IsChampion())
                        {
                            controllerUnit = controllerTile.unitController;
                            return controllerUnit;
                        }
                    }
                }                
            }
        }

        // Stays null when no friendly champion is on the board.
        return controllerUnit;
    }

//////////////////////////////////////////////////////////////////////

    public static ControllerUnit GetEnemyChampionUnit(MetaManagerBattleScene meta)
    {
        ControllerUnit controllerUnit = null;

        ControllerTile[,] tiles = meta.tiles;
        int upperX = tiles.GetUpperBound(0);
        int upperY = tiles.GetUpperBound(1);
        for (int i = tiles.GetLowerBound(0); i <= upperX; i++)
        {
            for (int j = tiles.GetLowerBound(1); j <= upperY; j++)
            {
                ControllerTile controllerTile = tiles[i, j];
                if (controllerTile.unitController != null)
                {
                    if (controllerTile.unitController.unit.enemy)
                    {
                        if (controllerTile.unitController.unit.IsChampion())
                        {
                            controllerUnit = controllerTile.unitController;
                            return controllerUnit;
                        }
                    }
                }
            }
        }

        return controllerUnit;
    }

//////////////////////////////////////////////////////////////////////

    public static CCUnit GetEnemyChampionUnitData(MetaManagerBattleScene meta)
    {
        // The enemy champion is looked up once and cached on the scene data; if none is on the
        // board, the cache stays null and the next call scans again.
        if (meta.enemyChampion == null)
        {
            ControllerUnit championUnit = GetEnemyChampionUnit(meta);
            if (championUnit != null)
            {
                meta.enemyChampion = championUnit.unit;
            }
        }

        return meta.enemyChampion;
    }

//////////////////////////////////////////////////////////////////////

    public static void DetermineIfUnitShouldBeResummoned(CCUnit unit, MetaManagerBattleScene meta)
    {
        // Decide whether this unit can be resummoned
        if (unit.enemy) { return; } // Ignore enemy units
        if (unit.isSummonedUnit) { return; } // Ignore summoned units
        if (meta.unitsToResummonAtEndOfBattle.Contains(unit)) { return; } // This unit has already been stored!

        // Storing sets diedThisbattle and adds the unit to the list; the checks above keep
        // enemies, summoned units and duplicates out of it.
        StoreUnitToBeResummoned(unit, meta);
    }

    private static void StoreUnitToBeResummoned(CCUnit unit, MetaManagerBattleScene meta)
    {
        // Store unit we need to resummon when the battle ends
        unit.diedThisbattle = true;
        meta.unitsToResummonAtEndOfBattle.Add(unit);
    }


    /// <summary>
    ///  This will look through the battle and determine if the aura you provide exists there
    /// </summary>
    /// <returns></returns>
    public static bool AuraExists(CSUnitData.UnitAura aura, MetaManagerBattleScene data)
    {
        ControllerTile[,] tiles = data.tiles;
        int upperX = tiles.GetUpperBound(0);
        int upperY = tiles.GetUpperBound(1);
        for (int i = tiles.GetLowerBound(0); i <= upperX; i++)
        {
            for (int j = tiles.GetLowerBound(1); j <= upperY; j++)
            {
                ControllerTile tile = tiles[i, j];

                if (tile.unitController == null) { continue; } // Skip missing units

                // The scan stops at the first unit that carries the aura, matched with ==; units
                // whose aura list is null are skipped.
                List < CSUnitData.UnitAura > auras = tile.unitController.unit.GetUnitAuras();

                if (auras == null) { continue; }

                foreach(CSUnitData.UnitAura unitAura in auras)
                {
                    if (unitAura == aura)
                    {
                        return true;
                    }
                }                 
            }
        }

        return false;
    }
    
}
