/*
 * Holds a serializable snapshot of a CSAttack: the constructor copies in the targeting
 * preferences, damage, specials and hover-text settings, while the source asset sits in a
 * non-serialized field. Data that isn't copied (status effects, action sequence, summons, tile
 * effects) is reached through GetAttackData, which loads the asset from Resources by its loc ID on
 * first use. Damage goes through CalculateDamageStat unless the base value is asked for. Healing
 * and armor gain can be overridden per instance.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class CCAttack
{    
    [Header("CSAttack MetaManagerBattleScene")] string locID = "AttackLocID";
    public CSAttack.AttackPreference attackPreference;
    public CSAttack.AttackPreferenceEntity attackPreferenceEntity;
    public CSAttack.AttackPreferenceAlliance attackPreferenceAlliance;
    public CSUnitData.ClassType attackPreferenceClass;
    public CSUnitData.UnitType attackPreferenceUnitType;
    public CSAttack.AttackPreferenceDamaged attackPreferenceDamaged;
    public CSTileEffect.TileEffect attackPreferenceTileEffect;

    public CSAttack.AOE aoe;
    int damage = 1;
    public CSAttack.DamageType damageType;
    public CSAttack.AttackType attackType;


    //SpecialStatusEffect
    public CSStatusEffect.Effect attackPreferenceStatusEffect;


    //SpecialClassRestriction
    public bool attackPrefernceExcludeChampion = false;

    //Special 
    public bool isPositionBasedAttack;
    public CSAttack.AttackSpecial[] attackSpecials;
    string specialUnit;

    //Special Damage Against
    public CSUnitData.UnitType bonusDamageAgainstType;
    public int bonusDamage = 0;


    public bool dontShowDamageAmount;

    public bool canAttackOtherRows = false;

    public bool skipAttack;

    public bool setTargetHealthToOne;

    public bool overRideHoverText;
    public bool excludeTilesWithEffects;
    public string overRideHoverTextString;
    public bool multiplyByUnitType = false;
    public CSAttack.AttackPreferenceAlliance allianceMultiplier;
    public CSUnitData.UnitType typeMultiplier;




    int healing;
    int armorGain;

    /// <summary>
    /// The constructor doesn't assign this, so it starts null and is filled by the first
    /// GetAttackData call; NonSerialized keeps it out of saved data.
    /// </summary>
    [System.NonSerialized] CSAttack attackData;
    bool isFrontRow;

    public CCAttack(CSAttack attackData)
    {
        // A null source leaves every field at its default, so locID stays "AttackLocID" and damage
        // stays 1.
        if (attackData == null)
        {
            return;
        }

        this.locID = attackData.GetLocID();

        this.attackPreference = attackData.attackPreference;
        this.attackPreferenceEntity = attackData.attackPreferenceEntity;
        this.attackPreferenceAlliance = attackData.attackPreferenceAlliance;
        this.attackPreferenceUnitType = attackData.attackPreferenceType;
        this.attackPreferenceDamaged = attackData.attackPreferenceDamaged;
        this.attackPreferenceClass = attackData.attackPreferenceClass;
        this.attackPrefernceExcludeChampion = attackData.attackPreferenceExcludeChampion;

        this.aoe = attackData.aoe;
        this.damage = attackData.GetDamage();
        this.attackSpecials = attackData.GetAttackSpecials();
        this.attackType = attackData.attackType;
        this.dontShowDamageAmount = attackData.dontShowDamageAmount;

        var specificUnit = attackData.GetSpecificUnit();
        // Stored as a loc ID, or as an empty string when no specific unit is set; GetSpecialUnit
        // resolves it later through ManagerAssets.
        this.specialUnit = specificUnit == null ? "" : specificUnit.GetLocID();

        this.skipAttack = attackData.skipAttack;
        this.setTargetHealthToOne = attackData.SetTargetHealthToOne();
        this.overRideHoverText = attackData.OverRideHoverText();
        this.overRideHoverTextString = attackData.GetOverRideHoverText();
        this.attackPreferenceTileEffect = attackData.attackPreferenceTileEffect;
        this.excludeTilesWithEffects = attackData.excludeTilesWithEffects;
        this.damageType = attackData.damageType;
        this.attackPreferenceStatusEffect = attackData.attackPreferenceStatusEffect;
        this.multiplyByUnitType = attackData.multiplyByUnitType;
        this.allianceMultiplier = attackData.allianceMultiplier;
        this.typeMultiplier = attackData.typeMultiplier;
        this.bonusDamageAgainstType = attackData.bonusDamageAgainst;
        this.bonusDamage = attackData.bonusDamage;
        this.healing = attackData.GetHealing();
        this.armorGain = attackData.GetArmorGain();
        this.canAttackOtherRows = attackData.canAttackOtherRows;
    }

    public string GetLocID()
    {
        return locID;
    }

    public List<string> GetSpecialTagsCastAfter()
    {
        return new List<string>();
    }

    public CCStat GetDamage(MetaManagerBattleScene data, CCUnit unit, bool isRegularAttack, ControllerTile tile, bool returnBaseDamage)
    {
        // returnBaseDamage skips every modifier: a base of 3 returns 3 even when equipment or
        // auras would add to it.
        if(returnBaseDamage)
        {
            return new CCStat(GetBaseDamage());
        }

        return CalculateDamageStat.GetDamageStat(damage, tile, unit, this, isRegularAttack, data);
    }

    public int GetBaseDamage()
    {
        return damage;
    }

    public CCStat GetHealing()
    {
        return new CCStat(healing);
    }

    public CCStat GetArmorGain()
    {
        return new CCStat(armorGain);
    }

    public CSStatusEffect GetStatusEffect()
    {
        List<CSStatusEffect> randomStatusEffects = GetAttackData().applyRandomStatusEffect;
        // A null or empty random list falls back to the single fixed statusEffectApplied.
        if (randomStatusEffects == null)
        {
            return GetAttackData().statusEffectApplied;
        }

        if (randomStatusEffects.Count == 0)
        {
            return GetAttackData().statusEffectApplied;
        }

        // Random.Range with int bounds excludes the upper bound, so with 3 entries the index is 0,
        // 1 or 2.
        return randomStatusEffects[Random.Range(0, randomStatusEffects.Count)];
    }
    public CSStatusEffect GetStatusEffectAppliedToSelf()
    {
        return GetAttackData().statusEffectAppliedToSelf;
    }

    public CSActionSequence GetActionSequence()
    {
        return GetAttackData().attackActionSequence;
    }

    public CSUnitData GetUnitSummoned()
    {
        return GetAttackData().unitSummoned;
    }

    public CSTileEffect GetTileEffect()
    {
        return GetAttackData().tileEffectApplied;
    }

    CSAttack GetAttackData()
    {
        if (attackData != null)
        {
            return attackData;
        }

        // The asset is found by locID under Data/Attacks, so locID must match the asset's name
        // there.
        var loadPath = "Data/Attacks/" + locID;
        var data = Resources.Load(loadPath) as CSAttack;
        // On a failed load the error is recorded and null is stored, so attackData stays null and
        // the next call tries the load again.
        if (data == null)
        {
            ManagerDebug.RecordError(string.Format("Could not load entity data at {0}!", loadPath));
        }

        attackData = data;
        return data;
    }

    public bool AttackHasSpecial(CSAttack.AttackSpecial attackSpecial)
    {
        return ArrayExt.Contains(attackSpecials, attackSpecial);
    }

    /// <summary>
    /// Changes only this instance's healing; the CSAttack asset and other CCAttack copies are
    /// unaffected.
    /// </summary>
    public void OverrideHealing(int newHealingValue)
    {
        healing = newHealingValue;
    }

    public void OverrideAmorGain(int newValue)
    {
        armorGain = newValue;
    }

    public CSUnitData GetSpecialUnit(MetaManagerBattleScene data)
    {
        return data.managerAssets.GetUnitDatas(specialUnit);
    }
}
