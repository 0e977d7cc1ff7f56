/*
 * Applies the status effect stored in each damage grid cell to that cell's damaged unit, passing
 * along the cell's reason ID. Cells with no effect or no unit are skipped without any message.
 */
using UnityEngine;

public class ActionStatusEffect : MonoBehaviour
{
    public static bool ApplyStatusEffect(CCActionSequence actionSequence, MetaManagerBattleScene data)
    {
        // Each cell is dereferenced with no null check here, so every cell of damageGrid must be
        // set before this runs.
        for (var i = 0; i < actionSequence.damageGrid.GetLength(0); i++) {
            for (var j = 0; j < actionSequence.damageGrid.GetLength(1); j++) {
                ControllerUnit unitDamaged = actionSequence.damageGrid[i,j].damagedUnit;

                string locIdReason = actionSequence.damageGrid[i, j].reasonID;
                
                ApplyStatusEffectToTile(unitDamaged, actionSequence.damageGrid[i,j].statusEffect, 
                    locIdReason, null, data);
            }
        }
        
        return true;
    }

    public static void ApplyStatusEffectToTile(ControllerUnit controllerUnit, CSStatusEffect statusEffect, string reason, string extraTextLocID, MetaManagerBattleScene meta)
    {
        if (statusEffect == null)
        {
            return;
        }

        if (controllerUnit == null)
        {
            return;
        }

        // The log line reads unit.GetLocID(), so controllerUnit.unit must be set by this point.
        Debug.Log($"[<color=green>STATUS EFFECT</color>] Applying {statusEffect} to {controllerUnit.unit.GetLocID()}.");

        // extraTextLocID is always null when called from ApplyStatusEffect.
        controllerUnit.AddStatusEffect(statusEffect, reason, extraTextLocID, meta);
    }
}
