/*
 * Drives a unit's attacking turn and chooses the target of each attack. AddAllAttacksToActionQueue
 * is a stage machine kept in the unit's attackStage: each call runs one stage and advances it,
 * returning false while stages remain and true once the turn ends through DoneAttacking. The
 * RegularAttack stage queues a unit AI call. AddAttackIntoActionQueue takes such a call, collects
 * every valid target from GetAllPossibleAttacks, picks one at random and adds it to the action
 * queue as a new sequence.
 */
using System.Collections.Generic;
using UnityEngine;

public class UnitAI : MonoBehaviour
{
    /// <summary>
    /// Must be called repeatedly until it returns true. For example, a unit at StartAttack that can
    /// attack needs six calls, returning false five times and true at DoneAttacking. A null unit, a
    /// unit that never attacks, or a unit stopped at StartAttack finishes in one call.
    /// </summary>
    public static bool AddAllAttacksToActionQueue(ControllerUnit attackingUnit, MetaManagerBattleScene data)
    {
        if (attackingUnit == null)
        {
            ManagerDebug.RecordError(string.Format("Attacking unit is null"));
            return true;
        }

        if (attackingUnit.unit.NeverAttacks())
        {
            DoneAttacking(attackingUnit, data, true);
            return true;
        }

        switch (attackingUnit.unit.attackStage)
        {
            case CCUnit.AttackStage.StartAttack:
                data.managerBattleSceneActions.ActionIndicator(attackingUnit.GetLastTileOccupied(data), attackingUnit);

                bool attackIsActive = attackingUnit.unit.AttackIsActive(attackingUnit.unit.GetTile(data.tiles));
                bool exhausted = attackingUnit.unit.IsExhausted(data);

                // Any of these four conditions skips the whole attack. The turn still ends, and it
                // counts as not attacking, so DidNotAttack triggers fire.
                if (attackingUnit.unit.UnitHasStatusEffect(CSStatusEffect.Effect.Stunned) ||
                    attackingUnit.unit.GetCurrentAttack().skipAttack == true ||
                    !attackIsActive ||
                    exhausted == true)
                {
                    // Only one message is shown, checked in this order. A skipped attack with none
                    // of these three reasons shows no text.
                    if (exhausted == true)
                    {
                        data.managerBattleSceneActions.SpawnRisingTextString(attackingUnit.unitObj.transform.position, data.managerLocalization.GetString("Exhausted"), ManagerBattleSceneActions.HoverTextCondition.Bad);
                    }
                    else if (!attackIsActive)
                    {
                        data.managerBattleSceneActions.SpawnRisingTextString(attackingUnit.unitObj.transform.position, data.managerLocalization.GetString("OutOfPosition"), ManagerBattleSceneActions.HoverTextCondition.Bad);
                    }
                    else if (attackingUnit.unit.UnitHasStatusEffect(CSStatusEffect.Effect.Stunned))
                    {
                        data.managerBattleSceneActions.SpawnRisingTextString(attackingUnit.unitObj.transform.position, data.managerLocalization.GetString("RecoverFromStun"), ManagerBattleSceneActions.HoverTextCondition.Bad);
                    }

                    DoneAttacking(attackingUnit, data, true);
                    return true;
                }

                attackingUnit.unit.attackStage = CCUnit.AttackStage.BeforeAttack;
                break;

            case CCUnit.AttackStage.BeforeAttack:
                attackingUnit.unit.attackStage = CCUnit.AttackStage.RegularAttack;
                break;

            case CCUnit.AttackStage.RegularAttack:
                data.managerBattleSceneActions.ShowAttackRange(attackingUnit, data);
                // Queues the unit's regular attack as a unit AI call rather than resolving it
                // here, with skipQueue set to false.
                AddUnitAICallToActionQueue(new CCUnitAICall(attackingUnit, true, null), false, data);
                attackingUnit.unit.attackStage = CCUnit.AttackStage.AfterRegularAttack;
                break;

            case CCUnit.AttackStage.AfterRegularAttack:
                // Confusion displaces the unit after it attacks: champions change lane, and other
                // units go to a random tile.
                if (attackingUnit.unit.UnitHasStatusEffect(CSStatusEffect.Effect.Confused))
                {
                    if (attackingUnit.unit.IsChampion())
                    {
                        data.managerBattleSceneActions.MoveUnitToOtherLane(attackingUnit);
                    }
                    else
                    {
                        data.managerBattleSceneActions.MoveUnitToRandomTile(attackingUnit);
                    }
                }

                // Effects lasting until after the next attack expire here, once the attack has
                // been queued.
                attackingUnit.RemoveAllStatusEffectsWithDuration(CSStatusEffect.Duration.AfterNextAttack, data);


                attackingUnit.unit.attackStage = CCUnit.AttackStage.CastAfterAttack;
                break;

            case CCUnit.AttackStage.CastAfterAttack:
                ManagerBattleTriggers.CheckTriggers(attackingUnit, CCBattleTrigger.Trigger.AfterAttacking, data);
                attackingUnit.unit.attackStage = CCUnit.AttackStage.DoneAttacking;
                break;

            case CCUnit.AttackStage.DoneAttacking:
                DoneAttacking(attackingUnit, data, false);
                return true;

            // An unknown stage records an error without advancing, so the method returns false and
            // the stage stays unchanged.
            default:
                ManagerDebug.RecordError(string.Format("Attack stage {0} is not implements", attackingUnit.unit.attackStage));
                break;
        }

        return false;
    }

    /// <summary>
    /// Ends the unit's turn by clearing end-of-turn effects, marking the unit as having acted this
    /// round and refreshing its effect display. When didNotAttack is set, it also fires the
    /// DidNotAttack triggers.
    /// </summary>
    static void DoneAttacking(ControllerUnit attackingUnit, MetaManagerBattleScene data, bool didNotAttack)
    {
        attackingUnit.RemoveAllStatusEffectsWithDuration(CSStatusEffect.Duration.EndOfUnitsTurn, data);
        attackingUnit.unit.hasTakenTheirTurnThisRound = true;
        attackingUnit.ShowStatusEffects(data);

        if (didNotAttack)
        {
            ManagerBattleTriggers.CheckTriggers(attackingUnit, CCBattleTrigger.Trigger.DidNotAttack, data);
        }
    }

    public static void AddUnitAICallToActionQueue(CCUnitAICall unitAICall, bool skipQueue, MetaManagerBattleScene data)
    {
        data.managerBattleSceneActions.AddUnitAICall(unitAICall, skipQueue);
    }

    /// <summary>
    /// Turns a unit AI call into one queued attack sequence. Dead units are skipped only when the
    /// call asks for it, and stunned units queue nothing.
    /// </summary>
    public static void AddAttackIntoActionQueue(CCUnitAICall unitAICall, MetaManagerBattleScene data)
    {
        ControllerUnit attackingUnitController = unitAICall.attackingUnitController;

        if (attackingUnitController != null)
        {
            if (unitAICall.skipDeadUnits)
            {
                if (attackingUnitController.unit.isDead == true)
                {
                    return;
                }
            }
        }

        if (attackingUnitController.unit.UnitHasStatusEffect(CSStatusEffect.Effect.Stunned))
        {
            return;
        }

        CCAttack attackData = null;

        // Position-based calls use the unit's current attack, while special attacks use the attack
        // carried by the call. Both set the position-based flag on that attack object itself.
        switch (unitAICall.attackType)
        {
            case CCBattleTrigger.AttackType.PositionBased:
                attackData = attackingUnitController.unit.GetCurrentAttack();

                attackData.isPositionBasedAttack = true;
                break;

            case CCBattleTrigger.AttackType.SpecialAttack:
                attackData = unitAICall.attack;
                attackData.isPositionBasedAttack = false;
                break;

            default:
                ManagerDebug.RecordError(string.Format("{0} is not implemented", unitAICall.attackType));
                break;
        }

        List<CCAttacking> allPossibleAttacks = GetAllPossibleAttacks(attackingUnitController, attackData, data);

        CCAttacking attack = null;

        if (allPossibleAttacks.Count > 0)
        {
            // Picks one candidate at random through the battle's random manager.
            attack = allPossibleAttacks[data.managerRandom.Range(0, allPossibleAttacks.Count)];
        }

        if (attack == null)
        {
            // The NoTargets text appears only for a position-based call whose attack is of the
            // plain Attack type; in other cases the miss is only logged.
            if (attackData != null && 
                unitAICall.attackType == CCBattleTrigger.AttackType.PositionBased &&
                attackData.attackType == CSAttack.AttackType.Attack)
            {
                data.managerBattleSceneActions.SpawnRisingTextString(attackingUnitController.unitObj.transform.position,
                    data.managerLocalization.GetString("NoTargets"), 
                    ManagerBattleSceneActions.HoverTextCondition.Bad);
            }

            Debug.Log(string.Format("[<color=green>UNIT AI</color>] No attacks found for {0} using {1} ", attackingUnitController.unit.GetLocID(), attackData.GetLocID()));
            return;
        }

        Debug.Log(string.Format("[<color=green>UNIT AI</color>] {0} has queued attack {1} (considered {2} options)", attackingUnitController.unit.GetLocID(), attack.attackData.GetLocID(), allPossibleAttacks.Count));

        // Marks every status effect on the unit as having attacked before the sequence is queued.
        foreach (CCStatusEffect statusEffect in attackingUnitController.unit.statusEffects)
        {
            statusEffect.hasAttacked = true;
        }

        CCActionSequence newActionSequence = new CCActionSequence(attack);
        // The hover text defaults to the call's trigger ID and is replaced when the attack
        // overrides it.
        newActionSequence.hoverTextBeforeSequence = unitAICall.triggerLocID;

        if (attack.attackData.overRideHoverText)
        {
            newActionSequence.hoverTextBeforeSequence = attack.attackData.overRideHoverTextString;
        }

        data.managerActionQueue.AddActionSequence(newActionSequence, true);
    }

    /// <summary>
    /// Builds every attack this unit could make with the given attack from its last occupied tile.
    /// Tiles of the right type and alliance are found once. Then each tile of the grid is tried as
    /// a target and kept if Validate accepts it, so a 5 by 3 grid gives 15 checks. The result may
    /// be empty.
    /// </summary>
    public static List<CCAttacking> GetAllPossibleAttacks(ControllerUnit attackingUnit, CCAttack attack, MetaManagerBattleScene data)
    {
        List<CCAttacking> allPossibleAttacks = new List<CCAttacking>();

        ControllerTile sourceTile = attackingUnit.GetLastTileOccupied(data);
        List<ControllerTile> allValidTargetTiles = ValidateAttack.FindAllTilesWithCorrectTypeAndAlliance(sourceTile, attackingUnit, attack, data);

        ControllerTile[,] allTiles = data.tiles;
        int maxColumn = allTiles.GetUpperBound(0);
        int maxRow = allTiles.GetUpperBound(1);

        // The bounds come from the array itself, so any lower bound is covered and both upper
        // bounds are inclusive.
        for (int x = allTiles.GetLowerBound(0); x <= maxColumn; x++)
        {
            for (int y = allTiles.GetLowerBound(1); y <= maxRow; y++)
            {
                ControllerTile targetTile = allTiles[x, y];

                //Re-cast into a target
                CCAttacking attacking = new CCAttacking(attack.GetLocID(), targetTile, sourceTile, attackingUnit, attack);

                if (ValidateAttack.Validate(attacking, data, allValidTargetTiles))
                {
                    allPossibleAttacks.Add(attacking);
                }
            }
        }

        return allPossibleAttacks;
    }
}
