/*
 * An inspector-set rule that pairs a battle event (Trigger) with a reaction (EffectType) and with
 * the attack, status effect or attack list that the reaction uses. The class only stores these
 * values and exposes them through getters.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class CCBattleTrigger
{
    /// <summary>
    /// Unity stores serialized enum fields as integers, so inserting or reordering members here
    /// changes which trigger existing saved assets point to.
    /// </summary>
    public enum Trigger
    {
        AfterAttacking,
        AfterTakingDamage,
        OnDeath,
        OnDeathAnyEnemyUnit,
        StartOfBattle,
        OnHealthRecovered,
        LosesShield,
        AllyIsSummoned,
        EndOfRound,
        OtherFriendlyUnitLosesCharge,
        OtherUnitMoved,
        OnDeathAnyUnit,
        OnDeathAnyFriendlyUnit,
        ThisUnitGainedArmor,
        OtherUnitGainsCharge,
        BeforeBattle,
        Environment,
        ThisUnitGainsCharge,
        DidNotAttack,
        OnDeathAnyFriendlyBeast,
        EndOfSecondRound,
        EndOfFirstRound,
        OnDeathAnyFriendlyMonster,
        AfterKill,
        OnDeathAnyPoisonedUnit
    }

    public enum EffectType
    {
        CastSpecialAttack,
        GainStatusEffect,
        CastPositionBasedAttack,
        CastRandomAttack
    }

    public enum AttackType
    {
        PositionBased,
        SpecialAttack,
    }

    #pragma warning disable 0649 
    #region UNITY_EDITOR
    [Header("TRIGGER")]
    [SerializeField]
    Trigger trigger;
    [SerializeField]
    string overrideTriggerLocID;
    #endregion

    #region UNITY_EDITOR
    [Header("EFFECT")]
    [SerializeField]
    EffectType effectType;
    [SerializeField]
    CSAttack castAttack;
    [SerializeField]
    CSStatusEffect gainStatusEffect;
    #endregion
    [SerializeField] List<CSAttack> randomAttacks;
    #pragma warning restore 0649

    public Trigger GetTrigger()
    {
        return trigger;
    }

    public string GetOverRideLocID()
    {
        return overrideTriggerLocID;
    }

    public EffectType GetEffectType()
    {
        return effectType;
    }

    public CSAttack GetCastAttack()
    {
        return castAttack;
    }

    public CSStatusEffect GetStatusEffect()
    {
        return gainStatusEffect;
    }

    public List<CSAttack> GetRandomAttacks()
    {
        // Returns the serialized list itself, so a caller's changes alter this trigger's list.
        return randomAttacks;
    }
}
