/*
 * Equipment asset covering ordinary gear, consumables (heal, XP, multiclass, transforming, random
 * item), gold, relics and items that teach a spell; every setting is a private serialized field.
 * Most getters return raw values, but a few methods derive results. GetLocID and
 * GetEquipmentInfoString switch to the learned spell's text when a spell is set, and
 * GetEquipmentBuyCost scales the price by difficulty. GetEffectStats turns stat changes into
 * display entries, RelicIsValidForUnit tests a unit against the relic restrictions in turn, and
 * two pickers draw from the loot table or the transform list through the caller's random manager.
 */
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu(fileName = "NewEquipment", menuName = "Custom/Equipment", order = 20)]
public class CSEquipment : ScriptableObject
{
    [SerializeField]
    private string locID = "EquipmentName";

    [SerializeField]
    private CSAttack.AttackPreferenceAlliance allianceRestriction = CSAttack.AttackPreferenceAlliance.Any;

    [SerializeField]
    private string specialLocID;

    [SerializeField]
    private Sprite equipmentSprite;

    [SerializeField]
    private List<CCBattleTrigger> battleTriggers = new List<CCBattleTrigger>();

    [Header("RESTRICTIONS")]
    [SerializeField]
    private CSUnitData.ClassType restrictedToClass;
    [SerializeField]
    private CSUnitData.UnitType unitTypeRestriction = CSUnitData.UnitType.None;

    [Header("GOLD STATS")]
    [SerializeField]
    private bool isGold;
    [SerializeField]
    private int goldAmount;

    [Header("XP STATS")]
    [SerializeField]
    private bool isXP;
    [SerializeField]
    private int experienceAmount;

    [Header("MULTICLASS")]
    [SerializeField]
    private bool isMulticlass;

    [Header("TRANSFORMS")]
    [SerializeField]
    private bool isTransforming;
    [SerializeField]
    private List<CSUnitData> possibleTransformedUnits;

    [Header("RANDOM ITEM")]
    [SerializeField]
    private bool isRandomItem;
    [SerializeField]
    private CSLootTable randomItemLootTable;

    [Header("HEAL STATS")]
    [SerializeField]
    private bool isHeal;
    [SerializeField]
    private int healAmount;

    [Header("EQUIPMENT STATS")]
    [SerializeField]
    private int damageChange;
    [SerializeField]
    private int maxHPChange;
    [SerializeField]
    private int speedChange;

    [Header("SPECIALS")]
    [SerializeField]
    private CSStatusEffect.Effect immuneToStatusEffect;
    [SerializeField]
    private int extraArmorWhenArmorIsGained;
    [SerializeField]
    private int maxArmorRetainedBetweenRounds;

    [SerializeField]
    private int shopDiscount;
    [SerializeField]
    private int campfireDiscount;

    [SerializeField]
    private bool cantBeExhausted;

    [Header("RELIC SPECIALS")]
    [SerializeField]
    private int partyLimitModifier;
    [SerializeField]
    private bool cantSellCharacters;
    [SerializeField]
    private bool cantRefreshCampfires;
    [SerializeField]
    private CSUnitData overrideRevivedUnits;

    [Header("UNIT TAKES BONUS DAMAGE FROM TYPE")]
    [SerializeField]
    private CSAttack.DamageType bonusDamageType;
    [SerializeField]
    private int bonusDamageAmount;

    [Header("USES")]
    [SerializeField]
    private bool hasLimitedUses;
    /// <summary>
    /// Defaults to one use; NumberOfUses returns it whether or not hasLimitedUses is set.
    /// </summary>
    [SerializeField]
    private int numberOfUses = 1;

    [Header("SPELLS")]
    [SerializeField]
    private CSSpellData spellLearned;

    [Header("BUYING & SELLING")]
    [SerializeField]
    private int buyCost;
    /// <summary>
    /// Indexed by difficulty level; levels past the end reuse the last entry.
    /// </summary>
    [SerializeField]
    private List<float> buyCostDifficultyMultiplier;

    [Header("RELIC")]
    [SerializeField]
    private bool isRelic;
    [SerializeField]
    private CSUnitData.ClassType classTypeRestriction;
    [SerializeField]
    private CSUnitData.UnitType excludedUnitTypeFromCampfires = CSUnitData.UnitType.None;

    [SerializeField]
    private SummonRestrictionType summonRestriction;
    [SerializeField]
    private CSUnitData specificUnitRestriction;
    [SerializeField]
    private int minSpeedRestriction;
    [SerializeField]
    private bool isMaxHealthRestriction;

    [Header("CHOOSE RELIC ITEM")]
    [SerializeField]
    private bool isChooseRelicItem;
    [SerializeField]
    private List<CSEquipment> relicChoices;

    [Header("STEAM ACHIEVEMENTS")]
    [SerializeField]
    private string steamAchievementIDForObtaining;

    public string GetDataID()
    {
        return locID;
    }

    /// <summary>
    /// A learned spell overrides the item's own name: a temporary CCSpell is built only to read the
    /// spell's name ID.
    /// </summary>
    public string GetLocID() 
    {
        if (spellLearned != null)
        {
            CCSpell tempSpell = new CCSpell(spellLearned);
            return tempSpell.GetNameLocID();
        }
        return locID;
    }

    public Sprite GetSprite()
    {
        return equipmentSprite;
    }

    public List<CCBattleTrigger> GetCCBattleTriggers()
    {
        return battleTriggers;
    }

    public int GetDamageChange()
    {
        return damageChange;
    }

    public int GetMaxHPChange()
    {
        return maxHPChange;
    }

    /// <summary>
    /// Returns speedChange, the same value that GetEffectStats labels Value_Priority.
    /// </summary>
    public int GetPriorityChange()
    {
        return speedChange;
    }

    public int GetPartyLimitModifier()
    {
        return partyLimitModifier;
    }

    public CSUnitData.ClassType GetClassRestriction()
    {
        return restrictedToClass;
    }

    /// <summary>
    /// Built from restrictedToClass, not from the relic classTypeRestriction.
    /// </summary>
    public string GetClassTypeErrorLocID()
    {
        return FormatText.GetEquipmentErrorLocID(restrictedToClass);
    }

    public bool IsGold()
    {
        return isGold;
    }

    public bool IsXP()
    {
        return isXP;
    }

    public bool IsMulticlass() 
    {
        return isMulticlass;
    }

    public bool IsHeal()
    {
        return isHeal;
    }

    public int GetHealAmount()
    {
        return healAmount;
    }

    public int GetXPAmount()
    {
        return experienceAmount;
    }

    public bool CantBeExhausted()
    {
        return cantBeExhausted;
    }

    public int GetExtraArmorWhenArmorIsGained()
    {
        return extraArmorWhenArmorIsGained;
    }

    public int GetBonusDamageAmount()
    {
        return bonusDamageAmount;
    }

    public CSAttack.DamageType GetBonusDamageType()
    {
        return bonusDamageType;
    }

    public int GetMaxArmorKeptBetweenRounds()
    {
        return maxArmorRetainedBetweenRounds;
    }

    public int GetGoldAmount()
    {
        return goldAmount;
    }

    /// <summary>
    /// Scales buyCost by the multiplier for the difficulty, clamped to the last entry, and
    /// truncates to int. With buyCost 15 and multipliers [1, 1.5], level 0 gives 15, level 1 gives
    /// 22 (22.5 truncated), and level 5 also uses 1.5 and gives 22. A negative level or a null or
    /// empty list returns buyCost unchanged.
    /// </summary>
    public int GetEquipmentBuyCost(int difficultyLevel)
    {
        if (difficultyLevel < 0)
        {
            return buyCost;
        }

        if (buyCostDifficultyMultiplier == null)
        {
            return buyCost;
        }

        if (buyCostDifficultyMultiplier.Count == 0)
        {
            return buyCost;
        }

        if (difficultyLevel > buyCostDifficultyMultiplier.Count - 1)
        {
            return (int)(buyCost * buyCostDifficultyMultiplier[buyCostDifficultyMultiplier.Count - 1]);
        }
        return (int)(buyCost * buyCostDifficultyMultiplier[difficultyLevel]);
    }

    public CSStatusEffect.Effect GetImmunity()
    {
        return immuneToStatusEffect;
    }

    public CSSpellData GetSpellLearned()
    {
        return spellLearned;
    }

    public int GetShopDiscount()
    {
        return shopDiscount;
    }

    public int GetCampfireDiscount()
    {
        return campfireDiscount;
    }

    /// <summary>
    /// Adds entries only for nonzero changes, in the order damage, max HP, priority, gold; gold
    /// counts only on gold items, so isGold false with goldAmount 5 lists no gold.
    /// </summary>
    public List<CCStat> GetEffectStats()
    {
        List<CCStat> toReturn = new List<CCStat>();
        if (damageChange != 0) 
        {
            toReturn.Add(AddStatPositiveIsGood(damageChange, "Value_Damage"));
        }
        if (maxHPChange != 0)
        {
            toReturn.Add(AddStatPositiveIsGood(maxHPChange, "Value_MaxHP"));
        }
        if (speedChange != 0)
        {
            toReturn.Add(AddStatPositiveIsGood(speedChange, "Value_Priority"));
        }
        if (goldAmount != 0 && isGold)
        {
            toReturn.Add(AddStatPositiveIsGood(goldAmount, "Value_Gold"));
        }
        return toReturn;
    }

    public string GetEffectID()
    {
        return specialLocID;
    }

    /// <summary>
    /// Marks positive changes good and negative ones bad; the callers here pass only nonzero
    /// values.
    /// </summary>
    private CCStat AddStatPositiveIsGood(int change, string locID)
    {
        return new CCStat(change, locID, change > 0, change < 0);
    }

    /// <summary>
    /// An item that teaches a spell returns only the localized "Spell: description". Otherwise the
    /// stat list (skipped for relics) and the localized special text are joined with newlines,
    /// which gives an empty string when neither applies.
    /// </summary>
    public string GetEquipmentInfoString(MetaManagerAllScenes data)
    {
        if (spellLearned != null)
        {
            CCSpell tempSpell = new CCSpell(spellLearned);
            string spellDescription = data.managerLocalization.GetString(tempSpell.GetDescriptionLocID());
            return string.Format("{0}: {1}", data.managerLocalization.GetString("Spell"), spellDescription);
        }


        string effectStats = FormatText.FormatStatList(GetEffectStats(), "\n", data);
        List<string> combined = new List<string>();
        if (effectStats != "" && !isRelic)
        {
            combined.Add(effectStats);
        }
        if (GetEffectID() != "")
        {
            combined.Add(data.managerLocalization.GetString(GetEffectID()));
        }
        return string.Join("\n", combined);
    }

    public bool IsRelic()
    {
        return isRelic;
    }

    public bool IsChooseRelicItem()
    {
        return isChooseRelicItem;
    }

    public List<CSEquipment> GetRelicChoices()
    {
        return relicChoices;
    }

    public bool HasLimitedUses()
    {
        return hasLimitedUses;
    }

    public int NumberOfUses()
    {
        return numberOfUses;
    }

    public bool IsRandomItem()
    {
        return isRandomItem;
    }

    /// <summary>
    /// Returns null unless this is a random item with a non-empty drop1 list; otherwise returns the
    /// entry at an index from the caller's random manager.
    /// </summary>
    public CSEquipment GetRandomItemFromLootTable(MetaManagerAllScenes data)
    {
        if (!isRandomItem) 
        {
            return null;
        }

        // Expects randomItemLootTable to be assigned whenever isRandomItem is set.
        if (randomItemLootTable.drop1 == null)
        {
            return null;
        }

        if (randomItemLootTable.drop1.Count == 0)
        {
            return null;
        }
        return randomItemLootTable.drop1[data.managerRandom.Range(0, randomItemLootTable.drop1.Count)];
    }

    /// <summary>
    /// Tests each restriction in turn and returns false at the first that fails: specific unit,
    /// unit type, class, summon state, alliance, minimum speed, then full health.
    /// </summary>
    public bool RelicIsValidForUnit(CCUnit unit)
    {
        if (!isRelic)
        {
            ManagerDebug.RecordError(string.Format("{0} is not a relic!", locID));
            return false;
        }

        // Units are compared by localization ID, so any unit with the same ID as the restricted
        // unit passes.
        if (specificUnitRestriction != null)
        {
            if (unit.GetLocID() != specificUnitRestriction.GetLocID())
            {
                return false;
            }
        }

        if (unitTypeRestriction != CSUnitData.UnitType.None)
        {
            if (unitTypeRestriction != unit.GetUnitType())
            {
                return false;
            }
        }

        if (classTypeRestriction != CSUnitData.ClassType.Any)
        {
            if (classTypeRestriction != unit.GetClassType())
            {
                // A Hero restriction rejects every unit not of class Hero; a restriction to any
                // other class also accepts units whose own class is Any.
                if (classTypeRestriction == CSUnitData.ClassType.Hero || unit.GetClassType() != CSUnitData.ClassType.Any) 
                {
                    return false;
                }
            }
        }

        if (summonRestriction == SummonRestrictionType.IsNotSummoned && unit.isSummonedUnit)
        {
            return false;
        }

        if (summonRestriction == SummonRestrictionType.IsSummoned && !unit.isSummonedUnit)
        {
            return false;
        }

        if (allianceRestriction == CSAttack.AttackPreferenceAlliance.Enemy && !unit.enemy) 
        {
            return false;
        }

        if (allianceRestriction == CSAttack.AttackPreferenceAlliance.Ally && unit.enemy)
        {
            return false;
        }

        // Zero or below turns the speed check off; otherwise the cached priority must reach the
        // value, so 3 rejects a unit at 2 and accepts one at 3.
        if (minSpeedRestriction > 0)
        {
            if (unit.GetCachedPriority() < minSpeedRestriction) 
            {
                return false;
            }
        }

        // Any missing HP fails when this restriction is on, so 9 of 10 HP is rejected.
        if (unit.hp < unit.GetCachedMaxHP() && isMaxHealthRestriction)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// None applies no summon check, so summoned and non-summoned units both pass.
    /// </summary>
    private enum SummonRestrictionType
    {
        None,
        IsSummoned,
        IsNotSummoned
    }

    public bool IsTransforming()
    {
        return isTransforming;
    }

    /// <summary>
    /// Returns null for a null or empty list; otherwise one entry chosen through the battle scene's
    /// random manager, so repeated calls may differ.
    /// </summary>
    public CSUnitData GetTransformedUnit(MetaManagerBattleScene data)
    {
        if (possibleTransformedUnits == null)
        {
            return null;
        }

        if (possibleTransformedUnits.Count == 0)
        {
            return null;
        }

        return possibleTransformedUnits[data.managerRandom.Range(0, possibleTransformedUnits.Count)];
    }

    /// <summary>
    /// Consumable means heals, gives XP, grants multiclass, transforms or is a random item; gold,
    /// relic and spell items count only if one of those flags is also set.
    /// </summary>
    public bool IsConsumable()
    {
        if (IsHeal())
        {
            return true;
        }
        if (IsXP())
        {
            return true;
        }
        if (IsMulticlass())
        {
            return true;
        }
        if (IsTransforming())
        {
            return true;
        }
        if (IsRandomItem())
        {
            return true;
        }
        return false;
    }

    public string GetSteamAchievementIDForObtaining()
    {
        return steamAchievementIDForObtaining;
    }

    public bool CantSellCharacters()
    {
        return cantSellCharacters;
    }

    public bool CantRefreshCampfires()
    {
        return cantRefreshCampfires;
    }

    public CSUnitData.UnitType GetExcludedUnitTypeFromCampfires()
    {
        return excludedUnitTypeFromCampfires;
    }

    public CSUnitData GetOverrideRevivedUnits()
    {
        return overrideRevivedUnits;
    }
}
