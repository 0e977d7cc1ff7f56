/*
 * Hands an action sequence's unit AI call to UnitAI to queue an attack, recording an error if the
 * call is absent; always returns true.
 */
using UnityEngine;
public class ActionAI
{
    public static bool CallUnitActionAI(CCActionSequence actionSequence, MetaManagerBattleScene data)
    {
        if (actionSequence.unitAICall == null)
        {
            ManagerDebug.RecordError(string.Format("Missing unitAICall (CallUnitActionAI)!"));
            return true;
        }

        UnitAI.AddAttackIntoActionQueue(actionSequence.unitAICall, data);

        return true;
    }
}
