using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's Steam achievements. Each check unlocks through ManagerSteam.UnlockAchievement, which
/// skips the editor and achievements that are already unlocked. Unit and equipment achievements
/// come from their data; the rest are checked here.
/// </summary>
public static class SteamAchievments
{
    const int OverwhelmingPowerDamage = 10;
    const int OverwhelmingPowerIIDamage = 20;
    const int InvulnerableArmor = 10;
    const int SpeedRunMaxRounds = 50;

    /// <summary>
    /// Indexed by the run's difficulty level; levels 0 and 1 have no achievement of their own.
    /// </summary>
    static readonly string[] abaddonDifficultyAchievements = new string[6]
    {
        "", "", "ACHIEVEMENT_ABADDONII", "ACHIEVEMENT_ABADDONIII", "ACHIEVEMENT_ABADDONIV", "ACHIEVEMENT_ABADDONV"
    };

    /// <summary>
    /// Called when an enemy champion dies; the boss's own data names its achievement.
    /// </summary>
    public static void DefeatedBoss(CCUnit unit, MetaManagerBattleScene data)
    {
        Unlock(unit.GetAchievementForDefeating());
    }

    /// <summary>
    /// Called with each hit the party (or the room) deals to an enemy, before armor.
    /// </summary>
    public static void DamageDone(int amount, MetaManagerBattleScene data)
    {
        if (amount >= OverwhelmingPowerDamage)
        {
            Unlock("ACHIEVEMENT_OVERWHELMINGPOWER");
        }
        if (amount >= OverwhelmingPowerIIDamage)
        {
            Unlock("ACHIEVEMENT_OVERWHELMINGPOWERII");
        }
    }

    /// <summary>
    /// Called with a party unit's armor each time it gains armor.
    /// </summary>
    public static void TotalArmor(int armor, MetaManagerBattleScene data)
    {
        if (armor >= InvulnerableArmor)
        {
            Unlock("ACHIEVEMENT_INVULNERABLE");
        }
    }

    /// <summary>
    /// The equipment's own data names its achievement (the sword).
    /// </summary>
    public static void AcquireEquipment(CSEquipment equipment, MetaManagerBattleScene data)
    {
        Unlock(equipment.GetSteamAchievementIDForObtaining());
    }

    /// <summary>
    /// Called when a battle starts in a room flagged checkReachingAbaddonSteamAchievements. Checks
    /// the units brought there, the run's difficulty and how the run was played.
    /// </summary>
    public static void ReachedAbaddon(MetaManagerBattleScene data)
    {
        RunData runData = data.managerSave.s.runData;
        List<CCUnit> party = GetPartyOnBoard(data);

        bool hasFighter = false;
        bool hasMage = false;
        foreach (CCUnit unit in party)
        {
            Unlock(unit.GetAchievementForBringingToAbaddon());
            if (unit.GetClassType() == CSUnitData.ClassType.Fighter)
            {
                hasFighter = true;
            }
            if (unit.GetClassType() == CSUnitData.ClassType.Mage)
            {
                hasMage = true;
            }
        }

        if (runData.currentDifficulty >= 0 && runData.currentDifficulty < abaddonDifficultyAchievements.Length)
        {
            Unlock(abaddonDifficultyAchievements[runData.currentDifficulty]);
        }
        if (!hasFighter)
        {
            Unlock("ACHIEVEMENT_NOTANKS");
        }
        if (!hasMage)
        {
            Unlock("ACHIEVEMENT_NOMAGES");
        }
        if (runData.roundsTaken <= SpeedRunMaxRounds)
        {
            Unlock("ACHIEVEMENT_SPEEDRUN");
        }
        // A full party: as many members as the party limit, relics included.
        if (data.managerResources.PartyIsFull(data))
        {
            Unlock("ACHIEVEMENT_ATRUELEADER");
        }
    }

    /// <summary>
    /// Called once when a battle is won, before the victory sequence.
    /// </summary>
    public static void BattleWon(MetaManagerBattleScene data)
    {
        Unlock("ACHIEVEMENT_FIRSTBATTLE");

        ControllerUnit champion = ManagerBoardInfo.GetChampionUnit(data);
        if (champion != null && champion.unit.hp == 1)
        {
            Unlock("ACHIEVEMENT_CLOSECALL");
        }
        // Won within the first round: the lantern goes down only after the round's win check.
        if (data.managerResources.GetRoundsTaken(data) == 0)
        {
            Unlock("ACHIEVEMENT_SPEEDDEMON");
        }
        if (data.managerAreas.GetCurrentEntity().GetEntityData().useDefeatAbaddonPanel)
        {
            Unlock("ACHIEVEMENT_THEIMPOSSIBLE");
        }
    }

    /// <summary>
    /// The living party members on the board, champion included, summons left out.
    /// </summary>
    static List<CCUnit> GetPartyOnBoard(MetaManagerBattleScene data)
    {
        List<CCUnit> party = new List<CCUnit>();
        foreach (ControllerTile tile in data.tiles)
        {
            if (tile.unitController != null && !tile.unitController.unit.enemy && !tile.unitController.unit.isSummonedUnit && !tile.unitController.unit.isDead)
            {
                party.Add(tile.unitController.unit);
            }
        }
        return party;
    }

    /// <summary>
    /// Data leaves the achievement ID empty when there is none.
    /// </summary>
    static void Unlock(string achievementID)
    {
        if (string.IsNullOrEmpty(achievementID))
        {
            return;
        }
        ManagerSteam.UnlockAchievement(achievementID);
    }
}
