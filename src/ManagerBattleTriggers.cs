/*
 * Runs a unit's battle triggers when a battle event of a given kind happens. CheckTriggers is the
 * entry point. For a stunned unit it does nothing. Otherwise it walks the unit's triggers for that
 * event and, for each one, decides three things: whether the cast goes ahead of the normal unit AI
 * queue, whether a dead caster is skipped, and which localization ID labels it. It then dispatches
 * on the trigger's effect type. Attack effects become CCUnitAICall entries in the unit AI action
 * queue, while status effects are applied to the unit's tile at once. All state arrives through
 * the MetaManagerBattleScene argument, and the class keeps none of its own.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ManagerBattleTriggers : MonoBehaviour
{
    // When somebody dies, check if they have triggers on death, then execute those
    // When someone is attacked, check if they have triggers after attack, then execute those
    // After Round, check for end of round effects

    public static void CheckTriggers(ControllerUnit unitController, CCBattleTrigger.Trigger trigger, MetaManagerBattleScene data)
    {
        // A stunned unit fires none of its triggers for this event, whatever their effect type;
        // the attack helpers below check the stun again when they queue.
        if (unitController.unit.UnitHasStatusEffect(CSStatusEffect.Effect.Stunned)) { return; }

        // GetBattleTriggers is already given the event, yet each entry's own trigger is compared
        // again on the next line, so only exact matches go on.
        foreach (CCBattleTrigger battleTrigger in unitController.unit.GetBattleTriggers(trigger))
        {
            if (battleTrigger.GetTrigger() != trigger) { continue; } // Only apply the relevant triggers

            string locID = null; // This will only be used if the battle triggers has an override ID
            bool castImmediately = false; // If true, cast before the normal queue of unit AI actions (e.g. ghoul riposte)
            bool skipDeadUnits = true; // If true, skip the unit if it's dead

            // Every case except Environment and the default fetches the event's default
            // localization ID. The cases differ in castImmediately, and only OnDeath clears
            // skipDeadUnits. Example: an OnDeath trigger gets castImmediately true, skipDeadUnits
            // false and the OnDeath ID, so the dying unit's attack is queued ahead of the other
            // actions and is not dropped for being dead.
            switch (battleTrigger.GetTrigger())
            {
                case CCBattleTrigger.Trigger.AfterAttacking:
                    castImmediately = true;
                    break;

                case CCBattleTrigger.Trigger.AfterTakingDamage:
                    castImmediately = true;
                    locID = data.managerLocalization.GetBattleTriggerLocID(battleTrigger.GetTrigger());
                    break;

                case CCBattleTrigger.Trigger.OnDeath:
                    castImmediately = true;
                    skipDeadUnits = false; // The dying unit still has to cast these
                    locID = data.managerLocalization.GetBattleTriggerLocID(battleTrigger.GetTrigger());
                    break;

                case CCBattleTrigger.Trigger.OnDeathAnyEnemyUnit:
                    castImmediately = true;
                    locID = data.managerLocalization.GetBattleTriggerLocID(battleTrigger.GetTrigger());
                    break;

                case CCBattleTrigger.Trigger.OnDeathAnyPoisonedUnit:
                    castImmediately = true;
                    locID = data.managerLocalization.GetBattleTriggerLocID(battleTrigger.GetTrigger());
                    break;

                case CCBattleTrigger.Trigger.OnDeathAnyUnit:
                    castImmediately = true;
                    locID = data.managerLocalization.GetBattleTriggerLocID(battleTrigger.GetTrigger());
                    break;

                case CCBattleTrigger.Trigger.OnDeathAnyFriendlyUnit:
                    castImmediately = true;
                    locID = data.managerLocalization.GetBattleTriggerLocID(battleTrigger.GetTrigger());
                    break;

                case CCBattleTrigger.Trigger.OnDeathAnyFriendlyBeast:
                    // Unlike the other death triggers, the death of a friendly beast is answered
                    // in the normal queue order instead of ahead of it.
                    castImmediately = false;
                    locID = data.managerLocalization.GetBattleTriggerLocID(battleTrigger.GetTrigger());
                    break;

                case CCBattleTrigger.Trigger.OnDeathAnyFriendlyMonster:
                    castImmediately = true;
                    locID = data.managerLocalization.GetBattleTriggerLocID(battleTrigger.GetTrigger());
                    break;

                // StartOfBattle, BeforeBattle, the three end-of-round triggers and AfterKill all
                // leave castImmediately false, so their casts are not placed ahead of the normal
                // queue.
                case CCBattleTrigger.Trigger.StartOfBattle:
                    castImmediately = false;
                    locID = data.managerLocalization.GetBattleTriggerLocID(battleTrigger.GetTrigger());
                    break;

                case CCBattleTrigger.Trigger.OnHealthRecovered:
                    castImmediately = true;
                    locID = data.managerLocalization.GetBattleTriggerLocID(battleTrigger.GetTrigger());
                    break;

                case CCBattleTrigger.Trigger.LosesShield:
                    castImmediately = true;
                    locID = data.managerLocalization.GetBattleTriggerLocID(battleTrigger.GetTrigger());
                    break;

                case CCBattleTrigger.Trigger.AllyIsSummoned:
                    castImmediately = true;
                    locID = data.managerLocalization.GetBattleTriggerLocID(battleTrigger.GetTrigger());
                    break;

                case CCBattleTrigger.Trigger.EndOfRound:
                    castImmediately = false;
                    locID = data.managerLocalization.GetBattleTriggerLocID(battleTrigger.GetTrigger());
                    break;

                case CCBattleTrigger.Trigger.EndOfFirstRound:
                    castImmediately = false;
                    locID = data.managerLocalization.GetBattleTriggerLocID(battleTrigger.GetTrigger());
                    break;

                case CCBattleTrigger.Trigger.EndOfSecondRound:
                    castImmediately = false;
                    locID = data.managerLocalization.GetBattleTriggerLocID(battleTrigger.GetTrigger());
                    break;

                case CCBattleTrigger.Trigger.OtherFriendlyUnitLosesCharge:
                    castImmediately = true;
                    locID = data.managerLocalization.GetBattleTriggerLocID(battleTrigger.GetTrigger());
                    break;

                case CCBattleTrigger.Trigger.OtherUnitGainsCharge:
                    castImmediately = true;
                    locID = data.managerLocalization.GetBattleTriggerLocID(battleTrigger.GetTrigger());
                    break;

                case CCBattleTrigger.Trigger.OtherUnitMoved:
                    castImmediately = true;
                    locID = data.managerLocalization.GetBattleTriggerLocID(battleTrigger.GetTrigger());
                    break;

                case CCBattleTrigger.Trigger.ThisUnitGainedArmor:
                    castImmediately = true;
                    locID = data.managerLocalization.GetBattleTriggerLocID(battleTrigger.GetTrigger());
                    break;

                case CCBattleTrigger.Trigger.ThisUnitGainsCharge:
                    castImmediately = true;
                    locID = data.managerLocalization.GetBattleTriggerLocID(battleTrigger.GetTrigger());
                    break;

                case CCBattleTrigger.Trigger.DidNotAttack:
                    castImmediately = true;
                    locID = data.managerLocalization.GetBattleTriggerLocID(battleTrigger.GetTrigger());
                    break;

                case CCBattleTrigger.Trigger.BeforeBattle:
                    castImmediately = false;
                    locID = data.managerLocalization.GetBattleTriggerLocID(battleTrigger.GetTrigger());
                    break;

                case CCBattleTrigger.Trigger.AfterKill:
                    castImmediately = false;
                    locID = data.managerLocalization.GetBattleTriggerLocID(battleTrigger.GetTrigger());
                    break;                    

                case CCBattleTrigger.Trigger.Environment:
                    castImmediately = false;
                    // Environment triggers get an empty label rather than a looked-up one.
                    locID = "";
                    break;
                    // We never apply triggers on the environment - these are used for environment passives

                default:
                    // An unknown trigger is logged but still dispatched below, with
                    // castImmediately false, skipDeadUnits true and a null label unless an
                    // override applies.
                    ManagerDebug.RecordError(String.Format("Trigger {0} hasn't been integrated!", battleTrigger.GetTrigger()));
                    break;
            }

            // The override replaces the label only when it is non-null and the localization
            // manager has a string for it; otherwise the label chosen above stands.
            if (battleTrigger.GetOverRideLocID() != null)
            {
                if (data.managerLocalization.StringExists(battleTrigger.GetOverRideLocID()))
                {
                    locID = battleTrigger.GetOverRideLocID();
                }
            }

            switch (battleTrigger.GetEffectType())
            {
                case CCBattleTrigger.EffectType.CastSpecialAttack:
                    // Each cast gets a new CCAttack built from the trigger's stored attack, not
                    // the stored attack object itself.
                    CastSpecialAttack(new CCAttack(battleTrigger.GetCastAttack()), unitController, castImmediately, skipDeadUnits, locID, data);
                    break;

                case CCBattleTrigger.EffectType.CastRandomAttack:
                    CastRandomAttack(battleTrigger.GetRandomAttacks(), unitController, castImmediately, skipDeadUnits, locID, data);
                    break;

                case CCBattleTrigger.EffectType.CastPositionBasedAttack:
                    // No attack is passed here; the CCUnitAICall is built from the unit alone.
                    CastPositionBasedAttack(unitController, castImmediately, skipDeadUnits, locID, data);
                    break;

                case CCBattleTrigger.EffectType.GainStatusEffect:
                    // Status effects take no castImmediately or skipDeadUnits, because they are
                    // applied directly rather than queued.
                    GainStatusEffect(battleTrigger.GetStatusEffect(), unitController, locID, data);
                    break;

                default:
                    ManagerDebug.RecordError(String.Format("Trigger effect {0} hasn't been integrated!", battleTrigger.GetEffectType()));
                    break;

            } // End switch
            
        } // End foreach triggers

    } // End CheckTriggers()

    /// <summary>
    /// Picks one attack at random from a trigger's list, leaving out those excluded on the run's
    /// current difficulty, and casts it like a single special attack. A null list, an empty list,
    /// or a list whose entries are all excluded logs an error and casts nothing.
    /// </summary>
    static void CastRandomAttack(List<CSAttack> attacks, ControllerUnit unitController, bool castImmediately, bool skipDeadUnits, string triggerLocID, MetaManagerBattleScene data)
    {
        if (attacks == null)
        {
            ManagerDebug.RecordError(String.Format("Attacks are missing from battle trigger!"));
            return;
        }

        if (attacks.Count == 0)
        {
            ManagerDebug.RecordError(String.Format("Attacks are missing from battle trigger!"));
            return;
        }

        List<CSAttack> includedAttacks = new List<CSAttack>();

        foreach (CSAttack attack in attacks)
        {
            // Example: with attacks A, B and C, where only B lists the current difficulty as
            // excluded, includedAttacks holds A and C and the random pick is made between those
            // two.
            if (!attack.GetExcludedDifficulties().Contains(data.managerSave.s.runData.currentDifficulty))
            {
                includedAttacks.Add(attack);
            }
        }

        if (includedAttacks.Count == 0)
        {
            ManagerDebug.RecordError(String.Format("All attacks have been excluded fo this difficulty {0}!", unitController.unit.GetLocID()));
            return;
        }

        // See which attack we'll use
        int attackIndex = data.managerRandom.Range(0, includedAttacks.Count);

        // Casting goes through CastSpecialAttack, so its stun rule and queueing apply to random
        // picks too.
        CastSpecialAttack(new CCAttack(includedAttacks[attackIndex]), unitController, castImmediately, skipDeadUnits, triggerLocID, data);
    }

    /// <summary>
    /// Queues one attack for the unit as a CCUnitAICall; castImmediately decides whether it goes
    /// before the normal unit AI actions.
    /// </summary>
    private static void CastSpecialAttack(CCAttack attack, ControllerUnit unitController, bool castImmediately, bool skipDeadUnits, string triggerLocID, MetaManagerBattleScene data)
    {
        if (unitController == null)
        {
            ManagerDebug.RecordError(String.Format("Missing unit"));
        }

        if (attack == null)
        {
            ManagerDebug.RecordError(String.Format("Unit {0} is missing an ATTACK in a BATTLE TRIGGER!", unitController.unit.GetNameID()));
        }

        // Handle some special cases

        if (unitController.unit.UnitHasStatusEffect(CSStatusEffect.Effect.Stunned) && attack.attackType != CSAttack.AttackType.Other)
        {
            // A stunned unit still casts attacks of type Other; any other attack type is dropped
            // here.
            return;
        }

        // skipDeadUnits and the label are stored on the call, so they are applied when the queue
        // processes it, not now.
        UnitAI.AddUnitAICallToActionQueue(new CCUnitAICall(attack, unitController, skipDeadUnits, triggerLocID), castImmediately, data);
    } // End CastSpecialAttack()

    /// <summary>
    /// Queues a call that carries no fixed attack, only the unit, and drops it if the unit is
    /// stunned.
    /// </summary>
    private static void CastPositionBasedAttack(ControllerUnit unitController, bool castImmediately, bool skipDeadUnits, string triggerLocID, MetaManagerBattleScene data)
    {
        if (unitController == null)
        {
            ManagerDebug.RecordError(String.Format("Missing unit"));
        }

        if (unitController.unit.UnitHasStatusEffect(CSStatusEffect.Effect.Stunned)) { return; }

        UnitAI.AddUnitAICallToActionQueue(new CCUnitAICall(unitController, skipDeadUnits, triggerLocID), castImmediately, data);
    } // End CastPositionBasedAttack()

    /// <summary>
    /// Applies a status effect straight to the unit's tile, giving the unit's name ID as the reason
    /// and passing the trigger label along.
    /// </summary>
    private static void GainStatusEffect(CSStatusEffect statusEffect, ControllerUnit unitController, string triggerLocID, MetaManagerBattleScene data)
    {
        if (unitController == null)
        {
            ManagerDebug.RecordError(String.Format("Missing unit"));
        }

        if (statusEffect == null)
        {
            ManagerDebug.RecordError(String.Format("Unit {0} is missing a STATUS EFFECT in a BATTLE TRIGGER!", unitController.unit.GetNameID()));
        }

        string reason = unitController.unit.GetNameID();

        ActionStatusEffect.ApplyStatusEffectToTile(unitController, statusEffect, reason, triggerLocID, data);
    }
} // End ManagerBattleTriggers()
