/*
 * Bonus objective asset: the enum names the goal, with a display sprite and localization ID, an
 * equipment reward, a gold amount, optional unit references for unit-specific goals and battle
 * triggers.
 */
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu(fileName = "NewBonusObjective", menuName = "Custom/BonusObjective", order = 220)]
public class CSBonusObjective : ScriptableObject
{
    public BonusObjective objective;
    public string locID;
    public Sprite sprite;
    public CSEquipment reward;
    /// <summary>
    /// Gold is stored as text with default "1"; nothing here parses it into a number.
    /// </summary>
    public string goldAmount = "1";
    public CSUnitData specificUnit;

    [Header("Requirements")]
    public CSUnitData requiredUnit;

    [Header("Battle Triggers")]
    public List<CCBattleTrigger> battleTriggers;

    public enum BonusObjective
    {
        KillEnemyHero,
        TakeNoHeroDamage,
        DefeatAllEnemies,
        HaveNoPartyMembersDie,
        KeepSpecificUnitAlive,
        KillAnEnemyWithYourHero,
        LeaveAnEnemyAlive,
        DontMoveHero,
        SpecificUnitDies,
        SpecificUnitSurvives
    }
}
