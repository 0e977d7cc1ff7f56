/*
 * Creates and removes units on the battle grid. SummonUnit walks the action's damage grid and, for
 * each cell that was hit and names a unit to summon, chooses a side and places the unit with
 * SummonUnitOnTile, then fires AllyIsSummoned triggers for every living unit on that side.
 * TransformTargetUnit removes the target, then runs the same summon path with the removed unit's
 * HP and status effects. ReviveFriendlyDeadUnits brings back units listed for resummoning, using a
 * free friendly deploy tile if the saved tile is taken and a relic's replacement unit if any relic
 * names one.
 */
using System.Collections.Generic;
using UnityEngine;

public class ActionSummon : MonoBehaviour
{
    /// <summary>
    /// Shorthand for a summon that keeps the new unit's own HP and passes no inherited status
    /// effects.
    /// </summary>
    public static bool SummonUnit(CCActionSequence actionSequence, MetaManagerBattleScene data)
    {
        return SummonUnit(actionSequence, data, false, 0, null);
    }

    public static bool SummonUnit(CCActionSequence actionSequence, MetaManagerBattleScene data, bool overrideHP, int newHP, List<CCStatusEffect> inheritedStatusEffects)
    {
        // Each missing piece logs an error and returns true, so the step ends without summoning
        // anything.
        if (actionSequence == null)
        {
            ManagerDebug.RecordError($"Missing attack data {actionSequence?.debugName} (SummonUnit)!");
            return true;
        }

        if (actionSequence.attack == null)
        {
            ManagerDebug.RecordError($"Missing attack data {actionSequence.debugName} (SummonUnit)!");
            return true;
        }

        if (actionSequence.damageGrid == null)
        {
            ManagerDebug.RecordError($"Missing attack data {actionSequence.debugName} (SummonUnit)!");
            return true;
        }

        if (actionSequence.actingUnit == null)
        {
            ManagerDebug.RecordError($"Missing attack data {actionSequence.debugName} (SummonUnit)!");
            return true;
        }

        CCDamage[,] damageArray = actionSequence.damageGrid;
        int maxX = damageArray.GetUpperBound(0);
        int maxY = damageArray.GetUpperBound(1);
        for (int x = damageArray.GetLowerBound(0); x <= maxX; x++) {
            for (int y = damageArray.GetLowerBound(1); y <= maxY; y++) {
                CCDamage damageInfo = damageArray[x, y];

                // Make sure the tile was affected by the attack and has a summoned unit.
                if (damageInfo == null) {
                    continue;
                }

                if (damageInfo.damageDone == false) {
                    continue;
                }

                if (damageInfo.unitSummoned == null) {
                    continue;
                }
                    
                int[] position = damageInfo.damagedTile.position;
                
                // When the hit tile held a unit, it is passed on as summonedFrom, and
                // SummonUnitOnTile then sets the summon's side from that unit instead of the side
                // chosen below.
                CCUnit unitToInheritStats = damageInfo.damagedUnit == null ? null : damageInfo.damagedUnit.unit;

                // Set enemy or ally
                bool enemy = false;
                // Enemy and friendly deploy areas force the side. On any other tile the summon
                // joins the acting unit, so an enemy caster on a neutral tile summons an enemy.
                if (damageInfo.damagedTile.IsEnemyDeployArea()) {
                    enemy = true;
                }
                else if (damageInfo.damagedTile.IsFriendlyDeployArea()) {
                    enemy = false;
                }
                else {
                    enemy = actionSequence.actingUnit.unit.enemy;
                }

                // Passes isSummoned as true, which ReviveFriendlyDeadUnits does not do for its
                // respawns.
                ControllerUnit summoned = SummonUnitOnTile(data.tiles[position[0], position[1]], damageInfo.unitSummoned, enemy, true, overrideHP, newHP, inheritedStatusEffects, unitToInheritStats, data);

                // Runs once per summon, so summoning three units fires the ally trigger three
                // times, on the side the unit was summoned to.
                if (summoned != null) {
                    AlliedUnitWasSummonedTrigger(summoned.unit.enemy, data);
                }
            }
        }

        return true;
    }

    static void AlliedUnitWasSummonedTrigger(bool isEnemy, MetaManagerBattleScene data)
    {
        // Every living unit on the summoned side is checked, whatever its position on the grid.
        ControllerTile[,] battleTiles = data.tiles;
        int maxX = battleTiles.GetUpperBound(0);
        int maxY = battleTiles.GetUpperBound(1);

        for (int x = battleTiles.GetLowerBound(0); x <= maxX; x++) {
            for (int y = battleTiles.GetLowerBound(1); y <= maxY; y++) {

                ControllerTile t = battleTiles[x, y];

                // Tiles with no unit and dead units are skipped so the trigger only reaches units
                // still in play.
                if (t.unitController == null) {
                    continue;
                }

                if (t.unitController.unit.isDead) {
                    continue;
                }

                if (t.unitController.unit.enemy != isEnemy) {
                    continue;
                }
                
                ManagerBattleTriggers.CheckTriggers(t.unitController, CCBattleTrigger.Trigger.AllyIsSummoned, data);
            }
        }
    }

    /// <summary>
    /// Overload without HP override or inherited status effects.
    /// </summary>
    public static ControllerUnit SummonUnitOnTile(ControllerTile targetTile, CSUnitData unit, bool isEnemy, bool isSummoned, CCUnit summonedFrom, MetaManagerBattleScene data)
    {
        return SummonUnitOnTile(targetTile, unit, isEnemy, isSummoned, false, 0, null, summonedFrom, data);
    }

    public static ControllerUnit SummonUnitOnTile(ControllerTile targetTile, CSUnitData unit, bool isEnemy, bool isSummoned, bool overrideHP, int hp, List<CCStatusEffect> inheritedStatusEffects, CCUnit summonedFrom, MetaManagerBattleScene data)
    {
        // An occupied tile means no summon (null) and no error.
        if (targetTile.unitController != null)
        {
            return null;
        }

        // The source unit's side overrides the isEnemy argument, so a summon replacing an ally
        // stays an ally even on an enemy deploy tile.
        if (summonedFrom != null)
        {
            isEnemy = summonedFrom.enemy;
        }
        
        // Spawn the unit
        ControllerUnit controller = GenerateUnit.GenerateUnitForBattleScene(targetTile.position[0], targetTile.position[1], unit, isEnemy, false, isSummoned, data);

        // Make sure summoned unit can act this round even if others have acted already
        controller.unit.hasTakenTheirTurnThisRound = false;

        if (summonedFrom != null)
        {
            // Boss panels talk to the unit that the panel belongs to which might be summoned
            // so we need to transfer that setting to the summon
            controller.unit.updateBossHealthWhenDamaged = summonedFrom.updateBossHealthWhenDamaged;
        }

        // Status icons and sprites are refreshed before the champion, HP and status changes below,
        // and the status icons are refreshed again if effects are inherited.
        controller.ShowStatusEffects(data);
        controller.SetSprites(data);

        // Only swap this out for a hero, otherwise leave it as is
        if (targetTile.IsEnemyHeroDeployArea() || targetTile.IsFriendlyHeroDeployArea())
        {
            controller.unit.SetChampion();
        }

        if (overrideHP)
        {
            // hp is written directly with no clamp to the new unit's maximum, then the HP display
            // is redrawn to match.
            controller.unit.hp = hp;
            controller.ShowHitPoints(false, data);
        }

        if (inheritedStatusEffects != null)
        {
            foreach (var status in inheritedStatusEffects)
            {
                // Each inherited effect is re-added from its GetData() with a null reason and null
                // extra text.
                controller.AddStatusEffect(status.GetData(), null, null, data);
            }
            
            controller.ShowStatusEffects(data);
        }

        return controller;
    }

    public static bool ReturnUnit(CCActionSequence actionSequence, MetaManagerBattleScene data)
    {
        ManagerDebug.RecordError($"ReturnUnit is deprecated!");
        return true;
    }

    public static bool ReviveFriendlyDeadUnits(MetaManagerBattleScene data)
    {
        bool didWork = false;
        // Every listed unit is tried; a unit is only reset and respawned when a tile was found for
        // it.
        foreach (CCUnit deadUnit in data.unitsToResummonAtEndOfBattle)
        {
            int[] position = deadUnit.GetSavedPosition();

            // Occupied
            if (data.tiles[position[0], position[1]].unitController != null)
            {
                // Falls back to the first empty friendly deploy tile; if none is left, position
                // becomes null and this unit stays dead.
                position = FindEmptyPositionInFriendlyDeployZone(data);
            }
            
            if (position != null)
            {
                didWork = true;
                
                // Reset stats
                deadUnit.hp = deadUnit.GetMaxHP().value;
                deadUnit.isDead = false;
                
                // Spawn the unit
                CSUnitData resummonedUnit = null;
                // Every relic is checked and later matches overwrite earlier ones, so the last
                // relic with an override decides the replacement.
                foreach (var equipment in data.managerSave.s.runData.relics)
                {
                    if (equipment.GetEquipmentData().GetOverrideRevivedUnits() != null)
                    {
                        resummonedUnit = equipment.GetEquipmentData().GetOverrideRevivedUnits();
                    }
                }

                ControllerUnit controller;
                // If replaced by another unit, respawn that instead
                if (resummonedUnit != null)
                {
                    // Add the replacement to this space instead
                    controller = GenerateUnit.GenerateUnitForBattleScene(position[0], position[1], resummonedUnit, false, false, false, data);

                }
                else
                {
                    // Add the dead unit as usual
                    controller = GenerateUnit.GenerateUnitForBattleScene(position[0], position[1], deadUnit, false, data);
                }
                
                // ANIMATION
                Instantiate(Resources.Load("Prefabs/Animations/Smoke") as GameObject, controller.transform.position, Quaternion.identity);
            }
        }

        // One magic sound plays if at least one unit came back, however many were revived.
        if (didWork)
        {
            data.managerSound.PlayMagic();
        }

        return true;
    }

    static int[] FindEmptyPositionInFriendlyDeployZone(MetaManagerBattleScene data)
    {
        ControllerTile[,] battleTiles = data.tiles;
        int maxX = battleTiles.GetUpperBound(0);
        int maxY = battleTiles.GetUpperBound(1);

        // Scans x in the outer loop and y in the inner one, so the free tile with the lowest x,
        // then lowest y, is chosen.
        for (int x = battleTiles.GetLowerBound(0); x <= maxX; x++) {
            for (int y = battleTiles.GetLowerBound(1); y <= maxY; y++) {

                ControllerTile t = battleTiles[x, y];
                
                if (t.IsFriendlyDeployArea() == false)
                {
                    continue;
                }

                if (t.unitController != null)
                {
                    continue;
                }
                
                // Returns the tile's own position array instead of a new array.
                return t.position;
            }
        }

        return null;
    }
    
    // Removes the original unit, then summons this unit in the same space, except this time the summoned unit is actually on the battle side
    public static bool TransformTargetUnit(CCActionSequence actionSequence, bool maintainHP, MetaManagerBattleScene data)
    {
        if (actionSequence == null)
        {
            ManagerDebug.RecordError($"Missing attack data {actionSequence?.debugName} (SummonUnit)!");
            return true;
        }

        if (actionSequence.attack == null)
        {
            ManagerDebug.RecordError($"Missing attack data {actionSequence.debugName} (SummonUnit)!");
            return true;
        }

        if (actionSequence.actingUnit == null)
        {
            ManagerDebug.RecordError($"Missing attack data {actionSequence.debugName} (SummonUnit)!");
            return true;
        }
        
        if (actionSequence.targetUnit == null)
        {
            ManagerDebug.RecordError($"Missing attack data {actionSequence.debugName} (SummonUnit)!");
            return true;
        }

        // Remove the original actor
        int hp = actionSequence.targetUnit.unit.hp;
        List<CCStatusEffect> inheritedStatusEffects = actionSequence.targetUnit.unit.statusEffects;
        ActionDamage.RemoveTargetActors(actionSequence, data);

        // With maintainHP false the stored HP is ignored and the new unit keeps its own; the
        // status effects are passed either way.
        SummonUnit(actionSequence, data, maintainHP, hp, inheritedStatusEffects);
        
        return true;
    }

    // Literally just disappears
    public static bool DissapearTargetUnit(CCActionSequence actionSequence, MetaManagerBattleScene data)
    {
        if (actionSequence == null)
        {
            ManagerDebug.RecordError($"Missing attack data {actionSequence?.debugName} (SummonUnit)!");
            return true;
        }

        if (actionSequence.targetUnit == null)
        {
            ManagerDebug.RecordError($"Missing attack data {actionSequence.debugName} (SummonUnit)!");
            return true;
        }
        
        // Remove the original actor
        ActionDamage.RemoveTargetActors(actionSequence, data);
        
        return true;
    }
}
