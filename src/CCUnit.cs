/*
 * Holds one unit's run state: identity, HP, armor, XP, equipment, status effects, board positions,
 * and counters for each battle and each turn. Fixed stats come from a CSUnitData looked up by
 * locID. Derived stats such as priority, max HP and armor bonuses are rebuilt on every call from
 * that data and from GetEquipmentAndRelics. That method also adds run relics when a
 * MetaManagerBattleScene exists. Each derived stat is returned as a CCStat with its reasons.
 * GetPriority and GetMaxHP also refresh the cached values read by the cached getters.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class CCUnit
{
    /// <summary>
    /// Excluded from serialization, so after loading it is null and GetUnitData looks it up again
    /// by locID.
    /// </summary>
    [System.NonSerialized] private CSUnitData unitData;
    private string nameID;

    [Header("Basic Stats")]
    private string locID = "UnitName";
    public bool enemy;
    public bool isSummonedUnit;
    public bool permanentPartyMember;
    public int hp;
    public int armor;
    public int currentXP;
    public int maxXP;
    public bool isDead;
    public bool unitHasBeenPurchased;
    CSUnitData.UnitType unitType;
    CSUnitData.ClassType unitClass;
    int difficultyLevel;
    int sellCost;
    int buyCost;
    public List<CCEquipment> equipments = new List<CCEquipment>();
    /// <summary>
    /// A random value in [0, 0.1] set once per unit. GetTruePriority adds it so that units with
    /// equal priority get different totals.
    /// </summary>
    float priorityOffset;
    CCAttack attack;
    List<CCDialogue> dialogues = new List<CCDialogue>();
    public List<CCStatusEffect> statusEffects = new List<CCStatusEffect>();
    public List<CCBattleTrigger> additionalTriggers = new List<CCBattleTrigger>();

    /// <summary>
    /// Set in the constructor and overwritten each time GetPriority or GetMaxHP runs, so they hold
    /// whatever the last call computed.
    /// </summary>
    [Header("CACHED VALUES")]
    int cachedPriority;
    int cachedDamage;
    int cachedMaxHP;

    [Header("BOARD INFO")]
    int[] savedPosition;
    /// <summary>
    /// IsExhausted compares this with unitPosition to tell whether the unit moved during the round.
    /// </summary>
    int[] unitPositionAtStartofRound;
    public int[] unitPosition;
    public bool hasTakenTheirTurnThisRound;
    bool isChampion;

    [Header("Per Battle Stats")]
    public int timesTakenDamage;

    [Header("Per Turn Stats")]
    public int timesAttackedThisTurn;
    public AttackStage attackStage;
    public List<CCStatusEffect> statusEffectsAtDeath = new List<CCStatusEffect>();

    public bool updateBossHealthWhenDamaged;

    public CCUnit(string _locID, int posx, int posy, bool _enemy, int _difficultyLevel)
    {
        difficultyLevel = _difficultyLevel;
        locID = _locID;
        enemy = _enemy;
        priorityOffset = Random.Range(0.0f, 0.1f);
        // GetUnitData looks up by locID, so locID must be set before this line.
        CSUnitData data = GetUnitData();
        unitType = data.GetUnitType();
        unitClass = data.GetClassType();
        attack = new CCAttack(data.GetAttack());
        nameID = data.GetNameID();
        maxXP = data.GetXPMax();
        sellCost = 1;
        // Inn level plus 2, clamped to 3..5: level 0 gives 3, level 2 gives 4, and level 4 gives
        // 5.
        buyCost = Mathf.Clamp(data.GetInnLevel() + 2, 3, 5);

        unitPosition = new int[2] { posx, posy };
        unitPositionAtStartofRound = new int[2] { posx, posy };
        // Adds one CCDialogue per dialogue entry, with indexes 0 to count-1, so each one resolves
        // back to its own entry.
        for (int i = 0; i < data.GetDialogues().Count; i++)
        {
            dialogues.Add(new CCDialogue(locID, i));
        }

        // Fills both caches. Relics count here only if a MetaManagerBattleScene is already in the
        // scene.
        cachedPriority = GetPriority().value;
        cachedMaxHP = GetMaxHP().value;
    }
    /// <summary>
    /// Searches the scene on each call and returns null when none exists; GetEquipmentAndRelics
    /// checks for that case.
    /// </summary>
    public MetaManagerBattleScene GetMetaManagerBattleScene() { 
        return GameObject.FindObjectOfType<MetaManagerBattleScene>();
    }

    /// <summary>
    /// Clears armor, the damage count, the trigger counts of the unit's own equipment (not relics),
    /// the added triggers and the death flag.
    /// </summary>
    public void ResetPerBattleStats() { 
        armor = 0; 
        timesTakenDamage = 0;
        foreach (CCEquipment equip in equipments)
        {
            equip.ResetTimesTriggered();
        }
        // A new list replaces the old one, so a list handed out earlier keeps its contents.
        additionalTriggers = new List<CCBattleTrigger>();
        diedThisbattle = false;
    }

    public void ResetPerTurnStats() {
        attackStage = AttackStage.StartAttack;
    }

    /// <summary>
    /// Looks the data up by locID once and keeps it until the object is deserialized again.
    /// </summary>
    CSUnitData GetUnitData()
    {
        if (unitData == null)
        {
            unitData = GameObject.FindObjectOfType<ManagerAssets>().GetUnitDatas(locID);
        }
        return unitData;
    }

    public string GetLocID()
    {
        return locID;
    }

    /// <summary>
    /// Permanent party members cost the special cost when it is above zero, and sellCost (1)
    /// otherwise. Other units cost buyCost minus the sum of the campfire discounts on all run
    /// relics, never below 0. Example: buyCost 4 with discounts of 1 and 2 gives 1; discounts
    /// totalling 6 give 0.
    /// </summary>
    public int GetBuyCost(MetaManagerBattleScene data)
    {
        if (permanentPartyMember)
        {
            if (GetUnitData().GetSpecialCost() > 0)
            {
                return GetUnitData().GetSpecialCost();
            }
            return sellCost;
        }
        else
        {
            int discounts = 0;
            // These relics come straight from the save, so this loop does not apply the
            // RelicIsValidForUnit filter.
            foreach (CCEquipment equipment in data.managerSave.s.runData.relics)
            {
                discounts = discounts + equipment.GetEquipmentData().GetCampfireDiscount();
            }
            return Mathf.Max(0, buyCost - discounts);

        }
    }

    public CSUnitData.UnitType GetUnitType()
    {
        return unitType;
    }

    public void ChangeUnitType(CSUnitData.UnitType newType)
    {
        unitType = newType;
    }

    public CSUnitData.ClassType GetClassType()
    {
        return unitClass;
    }

    public void ChangeClassType(CSUnitData.ClassType newClass)
    {
        unitClass = newClass;
    }

    public string GetClassTypeErrorLocID()
    {
        return FormatText.GetEquipmentErrorLocID(GetClassType());
    }
    public bool GetPreventHazardsAndBonusObjectives() {
        return GetUnitData().GetPreventHazardsAndBonusObjectives();
    }

    public string GetNameID()
    {
        return nameID;
    }

    public void ChangeNameId(string newNameId)
    {
        nameID = newNameId;
    }

    public List<CSUnitData.UnitAura> GetUnitAuras()
    {
        return GetUnitData().GetUnitAuras();
    }
    public int GetCachedPriority()
    {
        return cachedPriority;
    }

    public int GetCachedMaxHP()
    {
        return cachedMaxHP;
    }

    /// <summary>
    /// Adds to the base priority every nonzero equipment or relic change and the stack size of each
    /// Speed status, with one reason per contribution. Example: base 3, a +1 item and a Speed stack
    /// of 2 give 6, flagged good against base 3.
    /// </summary>
    public CCStat GetPriority()
    {
        int basePriority = GetUnitData().GetPriority();
        CCStat priority = new CCStat(basePriority);
        foreach (CCEquipment equip in GetEquipmentAndRelics())
        {
            if (equip.GetEquipmentData().GetPriorityChange() != 0)
            {
                int changeAmount = equip.GetEquipmentData().GetPriorityChange();
                priority.value = priority.value + changeAmount;
                priority.AddReason(changeAmount, equip.GetEquipmentData().GetLocID(), changeAmount > 0, changeAmount < 0);
            }
        }
        foreach (CCStatusEffect status in statusEffects)
        {
            if (status.GetData().GetEffect() == CSStatusEffect.Effect.Speed)
            {
                int changeAmount = status.GetData().GetStackSize();
                priority.value = priority.value + changeAmount;
                // Speed reasons are always flagged bad, whatever their value.
                priority.AddReason(changeAmount, status.reason, false, true);
            }
        }

        priority.CheckValueAgainstBase(basePriority);
        // The cache is updated as a side effect of every call.
        cachedPriority = priority.value;
        return priority;
    }

    public CCStat GetPriorityBaseValue()
    {
        return new CCStat(GetUnitData().GetPriority());
    }

    /// <summary>
    /// Follows the same pattern as GetPriority, starting from base HP for the unit's difficulty
    /// level and adding equipment and relic changes. Status effects don't count here.
    /// </summary>
    public CCStat GetMaxHP()
    {
        int baseHP = GetUnitData().GetMaxHP(difficultyLevel);
        CCStat maxHP = new CCStat(baseHP);
        foreach (CCEquipment equip in GetEquipmentAndRelics())
        {
            if (equip.GetEquipmentData().GetMaxHPChange() != 0)
            {
                int changeAmount = equip.GetEquipmentData().GetMaxHPChange();
                maxHP.value = maxHP.value + changeAmount;
                maxHP.AddReason(changeAmount, equip.GetEquipmentData().GetLocID(), changeAmount > 0, changeAmount < 0);
            }
        }
        // Never below 1. Example: base 3 with a -5 item gives -2, which is stored as 1 and flagged
        // bad.
        maxHP.value = Mathf.Max(1, maxHP.value);

        maxHP.CheckValueAgainstBase(baseHP);
        cachedMaxHP = maxHP.value;
        return maxHP;
    }

    public CCStat GetMaxHPBaseValue()
    {
        return new CCStat(GetUnitData().GetMaxHP(difficultyLevel));
    }


    /// <summary>
    /// Computes the armor actually granted when the unit gains armor. Zero or negative input is
    /// returned unchanged. Otherwise item bonuses are added, and the total is doubled if the unit
    /// has the GainsDoubleArmor aura and the total is positive. Example: gaining 2 with a +1 item
    /// and the aura gives 6.
    /// </summary>
    public CCStat GetExtraAmorWhenArmorIsGained(int baseValue) {
        CCStat extraArmor = new CCStat(baseValue);
        if (baseValue <= 0)
        {
            return extraArmor;
        }
        foreach (CCEquipment equip in GetEquipmentAndRelics())
        {
            if (equip.GetEquipmentData().GetExtraArmorWhenArmorIsGained() != 0)
            {
                int changeAmount = equip.GetEquipmentData().GetExtraArmorWhenArmorIsGained();
                extraArmor.value = extraArmor.value + changeAmount;
                extraArmor.AddReason(changeAmount, equip.GetEquipmentData().GetLocID(), changeAmount > 0, changeAmount < 0);
            }
        }
        if (GetUnitAuras().Contains(CSUnitData.UnitAura.GainsDoubleArmor) && extraArmor.value > 0)
        {
            extraArmor.value = extraArmor.value * 2;
        }
        extraArmor.CheckValueAgainstBase(baseValue);
        return extraArmor;
    }

    /// <summary>
    /// Takes the largest value among the items rather than their sum, starting from 0. Example:
    /// items of 2 and 5 give 5, and negative values never bring the result below 0.
    /// </summary>
    public CCStat GetMaxArmorKeptBetweenRounds() {
        int baseValue = 0;
        CCStat keptArmor = new CCStat(baseValue);
        foreach (CCEquipment equip in GetEquipmentAndRelics())
        {
            if (equip.GetEquipmentData().GetMaxArmorKeptBetweenRounds() != 0)
            {
                int changeValue = equip.GetEquipmentData().GetMaxArmorKeptBetweenRounds();
                keptArmor.value = Mathf.Max(changeValue, keptArmor.value);
            }
        }
        keptArmor.CheckValueAgainstBase(baseValue);
        return keptArmor;

    }

    /// <summary>
    /// Index 0 is the main sprite and index 1 the secondary one.
    /// </summary>
    public List<Sprite> GetSprites()
    {
        List<Sprite> sprites = new List<Sprite>();
        sprites.Add(GetUnitData().GetMainSprite());
        sprites.Add(GetUnitData().GetSecondaySprite());

        return sprites;
    }

    /// <summary>
    /// Priority is multiplied by 10 so that one point outweighs the other terms, and friendly units
    /// add 1, which is more than the offset of at most 0.1. Example: priority 3 with offset 0.05
    /// gives 31.05 for a friendly unit and 30.05 for an enemy, while an enemy at priority 4 scores
    /// at least 40.
    /// </summary>
    public float GetTruePriority()
    {
        float basePriority = GetPriority().value * 10;

        basePriority = basePriority + priorityOffset;

        if (!enemy)
        {
            basePriority = basePriority + 1;
        }
        return basePriority;
    }

    /// <summary>
    /// Compares asset references, so only that exact CSStatusEffect asset matches, not another
    /// asset with the same effect.
    /// </summary>
    public bool UnitHasStatus(CSStatusEffect statusEffect)
    {
        foreach (CCStatusEffect status in this.statusEffects)
        {
            if (status.GetData() == statusEffect)
            {
                return true;
            }
        }
        return false;
    }
    public bool UnitHasStatusEffect(CSStatusEffect.Effect statusEffect)
    {
        foreach (CCStatusEffect status in this.statusEffects)
        {
            if (status.GetData().GetEffect() == statusEffect)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Checks the current statuses first, then the list in statusEffectsAtDeath if it is not null.
    /// </summary>
    public bool UnitHasStatusEffectAtDeath(CSStatusEffect.Effect statusEffect) {
        if (UnitHasStatusEffect(statusEffect))
        {
            return true;
        }

        if (statusEffectsAtDeath != null)
        {
            foreach (CCStatusEffect status in statusEffectsAtDeath)
            {
                if (status.GetData().GetEffect() == statusEffect)
                {
                    return true;
                }
            }
        }



        return false;
    }
    /// <summary>
    /// Checks the unit data's immunity list, then only the unit's own equipment; relics are not
    /// checked. An item whose immunity is None never matches.
    /// </summary>
    public bool UnitIsImmuneTo(CSStatusEffect.Effect statusEffect)
    {
        if (GetUnitData().GetImmuneTo().Contains(statusEffect))
        {
            return true;
        }
        foreach (CCEquipment equipment in this.equipments)
        {
            if (equipment.GetEquipmentData().GetImmunity() != CSStatusEffect.Effect.None && equipment.GetEquipmentData().GetImmunity() == statusEffect)
            {
                return true;
            }
        }
        return false;
    }

    public List<CCStat> GetSpecialTags()
    {
        return GetUnitData().GetSpecialTagsList();
    }

    public CSUnitData.AttackLocation GetAttackLocation()
    {
        return GetUnitData().GetAttackLocation();
    }

    public CCValidateReason ValidateData(ManagerLocalization managerLocalization)
    {
        return ValidateUnitData.Validate(GetUnitData(), managerLocalization);
    }

    public int GetEquipmentMax()
    {
        return GetUnitData().GetEquipmentMax();
    }


    /// <summary>
    /// Returns a copy, so adding to or removing from the result leaves equipments unchanged.
    /// </summary>
    public List<CCEquipment> GetEquipment()
    {
        List<CCEquipment> allEquipment = new List<CCEquipment>();
        allEquipment.AddRange(equipments);

        return allEquipment;
    }

    /// <summary>
    /// Lists the unit's own equipment first, then each run relic that accepts this unit and is not
    /// in the unit data's ignored list. Without a MetaManagerBattleScene, only the unit's own
    /// equipment is returned.
    /// </summary>
    public List<CCEquipment> GetEquipmentAndRelics()
    {
        MetaManagerBattleScene managerBattleSceneMeta = GetMetaManagerBattleScene();

        List<CCEquipment> allEquipment = new List<CCEquipment>();
        allEquipment.AddRange(equipments);

        if (managerBattleSceneMeta != null)
        {
            foreach (CCEquipment relic in managerBattleSceneMeta.managerSave.GetRelics())
            {
                if (relic.GetEquipmentData().RelicIsValidForUnit(this) && !GetUnitData().GetIgnoredEquipment().Contains(relic.GetEquipmentData()))
                {
                    allEquipment.Add(relic);
                }
            }
        }
        

        return allEquipment;
    }

    /// <summary>
    /// Sums the bonuses of every item that matches the damage type. Example: two fire items giving
    /// +1 and +2 return 3 for fire and 0 for other types.
    /// </summary>
    public int BonusDamageFromDamageType(CSAttack.DamageType damageType)
    {
        int damageChange = 0;
        foreach (CCEquipment equip in GetEquipmentAndRelics())
        {
            if (equip.GetEquipmentData().GetBonusDamageType() == damageType)
            {
                damageChange = damageChange + equip.GetEquipmentData().GetBonusDamageAmount();
            }
        }
        return damageChange;
    }

    /// <summary>
    /// Scans the whole grid and returns null when no tile holds this unit.
    /// </summary>
    public ControllerTile GetTile(ControllerTile[,] tiles)
    {
        foreach (ControllerTile tile in tiles)
        {
            if (tile.unitController != null && tile.unitController.unit == this)
            {
                return tile;
            }
        }
        return null;
    }

    /// <summary>
    /// Collects matching triggers in this order: equipment and relics, unit data, added triggers,
    /// then status effects. The call changes state: each matching equipment trigger raises that
    /// item's use count. The use limit is checked once per item before its triggers are scanned, so
    /// an item still under its limit adds all its matching triggers in this call.
    /// </summary>
    public List<CCBattleTrigger> GetBattleTriggers(CCBattleTrigger.Trigger trigger)
    {
        List<CCBattleTrigger> battleTriggers = new List<CCBattleTrigger>();
        foreach (CCEquipment equip in GetEquipmentAndRelics())
        {
            if (!equip.HasReachedMaxUses())
            {
                foreach (CCBattleTrigger equipBattleTrigger in equip.GetEquipmentData().GetCCBattleTriggers())
                {
                    if (equipBattleTrigger.GetTrigger() == trigger)
                    {
                        equip.IncreaseTimesTriggered();
                        battleTriggers.Add(equipBattleTrigger);
                    }
                }
            }
        }

        foreach (CCBattleTrigger unitBattleTrigger in GetUnitData().GetBattleTriggers())
        {
            if (unitBattleTrigger.GetTrigger() == trigger)
            {
                battleTriggers.Add(unitBattleTrigger);
            }
        }

        if (additionalTriggers != null)
        {
            foreach (CCBattleTrigger addedTrigger in additionalTriggers)
            {
                if (addedTrigger.GetTrigger() == trigger)
                {
                    battleTriggers.Add(addedTrigger);
                }
            }
        
        }

        foreach (CCStatusEffect status in statusEffects)
        {
            foreach (CCBattleTrigger statusTrigger in status.GetData().GetBattleTriggers())
            {
                if (statusTrigger.GetTrigger() == trigger)
                {
                    battleTriggers.Add(statusTrigger);
                }
            }
        }
        return battleTriggers;
    }

    public CSUnitData GetLevelsUpInto()
    {
        return GetUnitData().GetLeveldUpVersion();
    }

    /// <summary>
    /// savedPosition is stored relative to the friendly deploy zone's lower-left corner of the
    /// current room. Example: with corner (2,1), board position (4,3) is stored as (2,2) and read
    /// back as (4,3); in a room with a different corner, the same relative spot maps to a different
    /// tile.
    /// </summary>
    public int[] GetSavedPosition()
    {
        int[] offset = GetMetaManagerBattleScene().managerAreas.GetCurrentEntity().GetRoomSize().friendlyDeployZoneLowerLeftCorner;
        return new int[] { offset[0] + savedPosition[0], offset[1] + savedPosition[1] };
    }
    public void SetSavedPosition(int[] boardPosition)
    {
        int[] offset = GetMetaManagerBattleScene().managerAreas.GetCurrentEntity().GetRoomSize().friendlyDeployZoneLowerLeftCorner;
        savedPosition = new int[] { boardPosition[0] - offset[0], boardPosition[1] - offset[1] };
    }

    /// <summary>
    /// Stores the caller's array itself, which must already be relative to the deploy corner.
    /// </summary>
    public void SetSavedPositionUsingRelativePosition(int[] relativePosition)
    {
        savedPosition = relativePosition;
    }

    public List<CCDialogue> GetDialogue() { 
        return dialogues;
    }

    public Color GetColor()
    {
        return GetUnitData().GetColor();
    }

    public float GetVoiceFreq()
    {
        return GetUnitData().GetVoiceFreq();
    }

    public CCAttack GetCurrentAttack()
    {
        return attack;
    }

    public bool IgnorePartySizeLimits()
    {
        return GetUnitData().IgnorePartySizeLimits();
    }

    public bool CantBeTargetedByOtherUnits()
    {
        return GetUnitData().CantBeTargetedByOtherUnits();
    }

    public bool CantBeMoved()
    {
        return GetUnitData().CantBeMoved();
    }

    public bool NeverAttacks()
    {
        return GetUnitData().NeverAttacks();
    }

    public bool IsFrontRow()
    {
        MetaManagerBattleScene data = GetMetaManagerBattleScene();
        if (GridLocation.ValidFrontRowSpace(unitPosition, data))
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// A null tile records an error and counts as active. Otherwise the row flag that matches the
    /// unit's attack location decides. Anywhere is always active and None never is; an unhandled
    /// location records an error and counts as inactive.
    /// </summary>
    public bool AttackIsActive(ControllerTile tile)
    {
        if (tile == null)
        {
            ManagerDebug.RecordError($"Tile is null for {GetLocID()}!");
            return true;
        }
        switch (GetAttackLocation())
        {
            case CSUnitData.AttackLocation.Back:
                if (tile.isBackRow)
                {
                    return true;
                }
                break;
            case CSUnitData.AttackLocation.Front:
                if (tile.isFrontRow)
                {
                    return true;
                }
                break;
            case CSUnitData.AttackLocation.Middle:
                if (tile.isMiddleRow)
                {
                    return true;
                }
                break;
            case CSUnitData.AttackLocation.Anywhere:
                return true;
            case CSUnitData.AttackLocation.None:
                return false;
            default:
                ManagerDebug.RecordError($"{GetAttackLocation()} hasn't been integrated!");
                break;
        }
        return false;
    }

    public void SetUnitPositionAtStartofRound(int[] _pos)
    {
        unitPositionAtStartofRound = _pos;
    }

    public string GetAuraUnitLocID()
    {
        return GetUnitData().GetAuraUnit().GetLocID();
    }
    public CSUnitData.UnitType GetAuraType()
    {
        return GetUnitData().GetAuraType();
    }

    /// <summary>
    /// True if any equipment or relic grants it; otherwise the unit data decides.
    /// </summary>
    public bool CantBeExhausted()
    {
        foreach (CCEquipment equip in GetEquipmentAndRelics())
        {
            if (equip.GetEquipmentData().CantBeExhausted())
            {
                return true;
            }
        }
        return GetUnitData().CantBeExhausted();
    }

    public bool IsChampion()
    {
        return isChampion;
    }

    public void SetChampion()
    {
        isChampion = true;
    }

    public Material GetMaterial()
    {
        return GetUnitData().GetSpecialMaterial();
    }

    /// <summary>
    /// Checks run in order. Having taken a turn, or having died this battle, means exhausted even
    /// for units that can't be exhausted. After that, CantBeExhausted, the lantern being at the
    /// starting data's maxTurns, or a missing position all mean not exhausted. Otherwise the unit
    /// is exhausted only if it moved since the round began. Example: start (1,2) and now (1,3) give
    /// true.
    /// </summary>
    public bool IsExhausted(MetaManagerBattleScene data)
    {
        if (hasTakenTheirTurnThisRound)
        {
            return true;
        }
        if (diedThisbattle)
        {
            return true;
        }

        if (CantBeExhausted())
        {
            return false;
        }
        if (data.managerResources.GetCurrentLantern() == data.metaManagerAllScenes.GetStartingData().maxTurns)
        {
            return false;
        }
        int[] oldPos = unitPositionAtStartofRound;
        int[] newPos = unitPosition;
        if (oldPos == null || newPos == null)
        {
            return false;
        }
        if (oldPos[0] != newPos[0] || oldPos[1] != newPos[1])
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Cleared by ResetPerBattleStats; IsExhausted treats true as exhausted.
    /// </summary>
    public bool diedThisbattle;

    public CSUnitData.DeathAnimation GetDeathAnimation()
    {
        return GetUnitData().GetDeathAnimation();
    }

    public float GetUnitScale()
    {
        return GetUnitData().GetGameObjectScale();
    }

    public bool GetDisableShadow()
    {
        return GetUnitData().GetDisableShadow();
    }

    public List<Sprite> GetDeathSprites()
    {
        return GetUnitData().GetDeathSprites();
    }

    public List<GameObject> GetDeathAnimations()
    {
        return GetUnitData().GetDeathAnimationObjs();
    }

    /// <summary>
    /// Compares asset references, not contents.
    /// </summary>
    public bool IsUnit(CSUnitData unitData)
    {
        if(GetUnitData() == unitData)
        {
            return true;
        }
        return false;
    }

    public bool CantGainArmor()
    {
        return GetUnitData().CantGainArmor();
    }

    public GameObject GetSpecialEffect() { 
        return GetUnitData().GetSpecialEffect();
    }

    public string GetAchievementForBringingToAbaddon() { 
        return GetUnitData().GetAchievementForBringingToAbaddon();
    }
    public string GetAchievementForDefeating()
    {
        return GetUnitData().GetAchievementForDefeating();
    }

    public enum AttackStage
    {
        StartAttack,
        RegularAttack,
        CastAfterAttack,
        DoneAttacking,
        AfterRegularAttack,
        BeforeAttack
    }

    public int GetInnLevel() {
        return GetUnitData().GetInnLevel();
    }

    public bool DontShowAtCampfires()
    {
        return GetUnitData().DontShowAtCampfires();
    }

    public bool GetDoesNotLoseArmor()
    {
        return GetUnitData().GetDoesNotLoseArmor();
    }
}
