/*
 * Attack asset. Preference fields narrow which units or tiles the attack targets, aoe sets its
 * spread, and private serialized values for damage, healing, armor gain, specials, a specific
 * unit, a hover-text override and excluded difficulties are read through getters. Optional fields
 * add tile or status effects, a summoned unit and bonus damage, and attackActionSequence links the
 * visual steps. The only logic here is the hover-text check.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "NewAttack", menuName = "Custom/Attack", order = 10)]
public class CSAttack : ScriptableObject 
{
    [Header("Required")]
    [SerializeField]
    private string locID = "AttackLocID";
    public AttackPreference attackPreference;
    public AttackPreferenceEntity attackPreferenceEntity;
    public AttackPreferenceAlliance attackPreferenceAlliance;
    public AttackPreferenceDamaged attackPreferenceDamaged;
    public CSTileEffect.TileEffect attackPreferenceTileEffect;
    public CSStatusEffect.Effect attackPreferenceStatusEffect;
    public CSUnitData.UnitType attackPreferenceType = CSUnitData.UnitType.None;
    public CSUnitData.ClassType attackPreferenceClass = CSUnitData.ClassType.Any;
    public bool attackPreferenceExcludeChampion;

    public bool canAttackOtherRows;
    public bool excludeTilesWithEffects;

    public AOE aoe;
    public DamageType damageType;
    [SerializeField]
    private int damage = 1;
    public CSUnitData.UnitType bonusDamageAgainst = CSUnitData.UnitType.None;
    [SerializeField]
    private int healing;
    [SerializeField]
    private int armorGain;

    public CSActionSequence attackActionSequence;

    [SerializeField]
    private AttackSpecial[] attackSpecials = new AttackSpecial[0];

    public AttackType attackType;

    [SerializeField]
    private bool setTargetHealthToOne;

    [Header("Unit Type Multiplier")]
    public bool multiplyByUnitType;
    public AttackPreferenceAlliance allianceMultiplier;
    public CSUnitData.UnitType typeMultiplier;

    [Header("Optional")]
    public bool dontShowDamageAmount;
    public bool skipAttack;
    public CSTileEffect tileEffectApplied;
    public CSStatusEffect statusEffectApplied;
    public CSStatusEffect statusEffectAppliedToSelf;
    public List<CSStatusEffect> applyRandomStatusEffect;
    public CSUnitData unitSummoned;
    public int bonusDamage;

    [SerializeField]
    private CSUnitData specificUnit;

    [SerializeField]
    private string overRideHoverText;

    [Header("Other")]
    public bool outDated;

    [Header("Exclude on difficulties")]
    [SerializeField]
    private List<int> excludedDifficulties;

    public string GetLocID()
    {
        return locID;
    }

    public int GetDamage()
    {
        return damage;
    }

    public int GetHealing()
    {
        return healing;
    }

    public int GetArmorGain()
    {
        return armorGain;
    }

    /// <summary>
    /// Despite its name, this only reads the setTargetHealthToOne flag and changes nothing.
    /// </summary>
    public bool SetTargetHealthToOne()
    {
        return setTargetHealthToOne;
    }

    public AttackSpecial[] GetAttackSpecials()
    {
        return attackSpecials;
    }

    public CSUnitData GetSpecificUnit()
    {
        return specificUnit;
    }

    public string GetOverRideHoverText()
    {
        return overRideHoverText;
    }

    /// <summary>
    /// True only when the override text has at least two characters: null, "" and a single
    /// character such as "x" all give false, while "ok" gives true.
    /// </summary>
    public bool OverRideHoverText()
    {
        if (overRideHoverText == null)
        {
            return false;
        }
        if (overRideHoverText == "")
        {
            return false;
        }
        if (overRideHoverText.Length < 2)
        {
            return false;
        }
        return true;
    }
    public List<int> GetExcludedDifficulties()
    {
        return excludedDifficulties;
    }


    public enum AttackType
    {
        Attack,
        Move,
        Other,
        Spell
    }

    public enum AOE
    {
        SingleTarget,
        ColumnAOE,
        RowAOE,
        ColumnOrRow,
        AllTiles,
        Push,
        SmallAOEExcludeSelf,
        AllValidUnits
    }

    // Kind of attack
    public enum DamageType
    {
        None,
        Poison,
    }

    /// <summary>
    /// Like the other serialized enums, members take implicit values by position, so new members
    /// belong at the end to keep existing assets on the same choice.
    /// </summary>
    public enum AttackPreference
    {
        Random,
        Nearest,
        Furthest,
        HighestHealth,
        LowestHealth,
        Self,
        NotSelf,
        OtherTileSameSide,
        OtherTileOtherSide,
        None,
        OtherTileSameColumn,
        SlowestUnit,
        FastestUnit,
        SpecificUnit,
        AnyTileOrUnit,
        NearestSameSideIncludingSelf
    }

    public enum AttackPreferenceAlliance
    {
        Enemy,
        Ally,
        Any
    }

    public enum AttackPreferenceEntity
    {
        Unit,
        EmptyTile,
        None,
        TileOrUnit,
        EmptyTileInNonHeroicArea
    }

    public enum AttackPreferenceDamaged
    {
        Any,
        IsDamaged,
        NotDamaged
    }


    /// <summary>
    /// These are tags only; the damage bonuses they name are not computed in this class.
    /// </summary>
    public enum AttackSpecial
    {
        None,
        Gains1DamagePerAdjacentGoblin,
        Gains1DamagePerAdjacentHuman,
        BonusDamageAgainstUndead,
        AddArmorToAttack,
        Gains1DamageAtMaxHP,
        Gains2DamageAtMaxHP,
        Gains1DamageWhilePartyIsntFull,
        Gains2DamageWhilePartyIsntFull,
        GainsDamagePerSpecificUnit,
        Gains1DamagePerAlly,
        Gains3DamageAtMaxHP,
        Gains3DamageWhilePartyIsntFull,
        Gains1DamagePerEnemy,
        Gains1DamagePerAlliedBeast,
        DoubleDamageToPoisonedUnits,
        Gains1DamagePerAlliedLizardfolk
    }
}
