/*
 * Asset defining a unit: name key, type and class, base stats, sprites and effects, attack,
 * level-up chain, difficulty scaling, auras, immunities, special tags and flags, death visuals,
 * dialogue and achievement keys. Every field is private and serialized, so code reads it only
 * through the getters. Most getters return a field as it is. GetNameID, GetMaxHP, GetEquipmentMax
 * and GetSpecialTagsList derive their result by adding a suffix, scaling by difficulty, clamping,
 * or wrapping tags as CCStat objects.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "NewUnit", menuName = "Custom/Unit", order = 0)]
public class CSUnitData : ScriptableObject
{
    /// <summary>
    /// Default key, so an unnamed new unit yields "UnitName_Name" from GetNameID.
    /// </summary>
    [SerializeField] private string locID = "UnitName";
    [SerializeField] private int priority;
    [SerializeField] private UnitType unitType;
    [SerializeField] private ClassType classType;

    [Header("UNIT DATA")]
    [SerializeField]
    private int maxHP = 1;
    [SerializeField] private int equipmentMax = 1;
    [SerializeField] private int innLevel;
    /// <summary>
    /// Color, voiceFreq and gameObjectScale default to white, 1 and 1 rather than the all-zero
    /// values these fields would otherwise get.
    /// </summary>
    [SerializeField] private Color color = Color.white;
    [SerializeField] private float voiceFreq = 1f;
    [SerializeField] private bool showInBestiary;
    [SerializeField] private float gameObjectScale = 1f;

    [Header("DISABLE UNIT")]
    [SerializeField] private bool dontShowAtCampfires;

    [Header("SPRITES")]
    [SerializeField] private Sprite mainSprite;
    [SerializeField] private Sprite mainSpriteSecond;
    [SerializeField] private Material specialMaterial;
    [SerializeField] private GameObject specialEffect;
    [SerializeField] private bool disableShadow;

    [Header("ATTACKS")]
    [SerializeField] private CSAttack attack;
    [SerializeField] private AttackLocation canAttackFrom;

    [Header("LEVEL UP")]
    [SerializeField] private int xpForNextLevel;
    /// <summary>
    /// Refers to another unit asset, so level-ups can chain from one asset to the next.
    /// </summary>
    [SerializeField] private CSUnitData leveledUpVersion;
    /// <summary>
    /// Defaults to -1 rather than 0; GetSpecialCost returns it unchanged.
    /// </summary>
    [SerializeField] private int specialCost = -1;

    [Header("DIFFICULTY LEVEL")]
    [SerializeField] private List<float> hpMultiplierPerDifficulty;
    [SerializeField] private List<int> damageChangePerDifficulty;
    [SerializeField] private List<UnitAura> auras = new List<UnitAura>();
    /// <summary>
    /// Set to None explicitly because None is not the first UnitType value; without this, a new
    /// asset would read Human.
    /// </summary>
    [SerializeField] private UnitType auraType = UnitType.None;
    /// <summary>
    /// Created empty, as are auras and specialTagLocIDs, so new assets have lists rather than null.
    /// </summary>
    [SerializeField] private List<CSStatusEffect.Effect> immuneTo = new List<CSStatusEffect.Effect>();
    [SerializeField] private List<string> specialTagLocIDs = new List<string>();

    [Header("SPECIAL")]
    [SerializeField] private bool ignorePartySizeLimits;
    [SerializeField] private bool cantBeTargetedByUnits;
    [SerializeField] private bool neverAttacks;
    [SerializeField] private bool cantBeMoved;
    [SerializeField] private bool cantBeExhausted;
    [SerializeField] private bool cantGainArmor;
    [SerializeField] private bool doesNotLoseArmor;
    [SerializeField] private bool preventHazardsAndBonusObjectives;
    [SerializeField] private CSUnitData auraUnit;
    [SerializeField] private List<CCBattleTrigger> battleTriggers;
    [SerializeField] private List<CSEquipment> ignoreEquipment;

    [Header("DEATH")]
    [SerializeField] private DeathAnimation deathAnimation;
    [SerializeField] private List<Sprite> deathSprites;
    [SerializeField] private List<GameObject> deathObjects;

    [Header("DIALOGUE")]
    [SerializeField] private List<UnitDialogueData> dialogue;

    [Header("STEAM ACHIEVMENTS")]
    [SerializeField] private string achievementForDefeating;
    [SerializeField] private string achievementForBringingToAbaddon;

    #region Getters
    public string GetLocID()
    {
        return locID;
    }

    /// <summary>
    /// Appends "_Name" to the key, while GetLocID returns it bare; locID "Archer" gives
    /// "Archer_Name".
    /// </summary>
    public string GetNameID()
    {
        return locID + "_Name";
    }

    public UnitType GetUnitType()
    {
        return unitType;
    }

    public ClassType GetClassType()
    {
        return classType;
    }

    public AttackLocation GetAttackLocation()
    {
        return canAttackFrom;
    }

    public CSAttack GetAttack()
    {
        return attack;
    }

    public bool DontShowAtCampfires()
    {
        return dontShowAtCampfires;
    }

    /// <summary>
    /// Returns the max HP of a unit based off of the difficulty level.
    /// </summary>
    /// <param name="difficultyLevel"></param>
    /// <returns></returns>
    public int GetMaxHP(int difficultyLevel)
    {
        // Negative levels, a missing list and an empty list all fall back to the unscaled maxHP.
        if (difficultyLevel < 0)
        {
            return maxHP;
        }

        if (hpMultiplierPerDifficulty == null)
        {
            return maxHP;
        }

        if (hpMultiplierPerDifficulty.Count == 0)
        {
            return maxHP;
        }

        // Levels beyond the list reuse its last multiplier: with [1, 1.5, 2] and maxHP 10, level 5
        // gives 20.
        if (difficultyLevel > hpMultiplierPerDifficulty.Count - 1)
        {
            return (int)(maxHP * hpMultiplierPerDifficulty[hpMultiplierPerDifficulty.Count - 1] + 0.01f);
        }

        // The cast truncates, and the added 0.01 keeps a product that float rounding leaves just
        // under a whole number from losing one. With [1, 1.5, 2] and maxHP 10, level 1 gives
        // 15.01, so 15.
        return (int)(maxHP * hpMultiplierPerDifficulty[difficultyLevel] + 0.01f);
    }

    public int GetXPMax()
    {
        return xpForNextLevel;
    }

    public CSUnitData GetLeveldUpVersion()
    {
        return leveledUpVersion;
    }

    public int GetPriority()
    {
        return priority;
    }

    public Sprite GetMainSprite()
    {
        return mainSprite;
    }

    public Sprite GetSecondaySprite()
    {
        return mainSpriteSecond;
    }

    public int GetInnLevel()
    {
        return innLevel;
    }

    public List<UnitAura> GetUnitAuras()
    {
        // Returns the stored list itself, not a copy, as do the other list getters, so changes
        // made by a caller alter this asset.
        return auras;
    }

    public CSUnitData GetAuraUnit()
    {
        return auraUnit;
    }

    public UnitType GetAuraType()
    {
        return auraType;
    }

    public List<CSStatusEffect.Effect> GetImmuneTo()
    {
        return immuneTo;
    }

    public List<string> GetSpecialTags()
    {
        return specialTagLocIDs;
    }

    public List<CCBattleTrigger> GetBattleTriggers()
    {
        return battleTriggers;
    }

    public List<UnitDialogueData> GetDialogues()
    {
        return dialogue;
    }

    public bool ShowInBestiary()
    {
        return showInBestiary;
    }

    public Color GetColor()
    {
        return color;
    }

    public float GetVoiceFreq()
    {
        return voiceFreq;
    }

    public bool IgnorePartySizeLimits()
    {
        return ignorePartySizeLimits;
    }

    public bool CantBeTargetedByOtherUnits()
    {
        return cantBeTargetedByUnits;
    }

    public bool CantBeMoved()
    {
        return cantBeMoved;
    }

    public bool CantBeExhausted()
    {
        return cantBeExhausted;
    }

    public float GetGameObjectScale()
    {
        return gameObjectScale;
    }

    public bool NeverAttacks()
    {
        return neverAttacks;
    }

    public int GetEquipmentMax()
    {
        // Kept within 0 to 3 whatever the inspector holds: 5 gives 3, and -1 gives 0.
        return Mathf.Clamp(equipmentMax, 0, 3);
    }

    public Material GetSpecialMaterial()
    {
        return specialMaterial;
    }

    /// <summary>
    /// Builds a new list on each call, with one CCStat per tag string in order and duplicates kept;
    /// no tags give an empty list.
    /// </summary>
    public List<CCStat> GetSpecialTagsList()
    {
        List<string> stringList = GetSpecialTags();
        List<CCStat> statList = new List<CCStat>();

        foreach (string tag in stringList)
        {
            statList.Add(new CCStat(tag));
        }

        return statList;
    }

    public DeathAnimation GetDeathAnimation()
    {
        return deathAnimation;
    }

    public bool GetDisableShadow()
    {
        return disableShadow;
    }

    public bool CantGainArmor()
    {
        return cantGainArmor;
    }

    public List<CSEquipment> GetIgnoredEquipment()
    {
        return ignoreEquipment;
    }

    public List<GameObject> GetDeathAnimationObjs()
    {
        return deathObjects;
    }

    public List<Sprite> GetDeathSprites()
    {
        return deathSprites;
    }

    public GameObject GetSpecialEffect()
    {
        return specialEffect;
    }

    public string GetAchievementForBringingToAbaddon()
    {
        return achievementForBringingToAbaddon;
    }

    public string GetAchievementForDefeating()
    {
        return achievementForDefeating;
    }

    public int GetSpecialCost()
    {
        return specialCost;
    }

    public bool GetDoesNotLoseArmor()
    {
        return doesNotLoseArmor;
    }

    public bool GetPreventHazardsAndBonusObjectives()
    {
        return preventHazardsAndBonusObjectives;
    }
    #endregion Getters

    #region ENUMS
    /// <summary>
    /// None is first, so a unit left unset has no attack location.
    /// </summary>
    public enum AttackLocation
    {
        None,
        Front,
        Middle,
        Anywhere,
        Back,
    }

    /// <summary>
    /// None sits in the middle of this enum, so its stored value is 9; moving or inserting entries
    /// before it would change which type existing assets hold.
    /// </summary>
    public enum UnitType
    {
        Human,
        Beast,
        Dwarf,
        Elemental,
        Elf,
        Goblin,
        Monster,
        Undead,
        Constructed,
        None,
        Plant,
        Gnome,
        God,
        Lizardfolk,
    }

    public enum ClassType
    {
        None,
        Fighter,
        Mage,
        Archer,
        Hero,
        Any,
    }

    public enum UnitAura
    {
        AdjacentHumansGain1Damage,
        FriendlySummonedUnitsGain1Damage,
        FriendlySummonedUnitsGain2Damage,
        SpecificUnitGains2Damage,
        FriendlySummonedUnitsGain3Damage,
        GainsDoubleArmor,
        SpecificTypeGains1Damage,
        NoUnitCanHeal,
        NoUnitCanGainArmor,
        GainsDoubleCharge,
    }

    /// <summary>
    /// Normal is first, so a unit left unset uses the Normal death animation.
    /// </summary>
    public enum DeathAnimation
    {
        Normal,
        Boss,
        Abaddon,
    }

    #endregion
}
