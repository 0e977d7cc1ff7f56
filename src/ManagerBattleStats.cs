/*
 * Gathers statistics for one battle and appends them as a CSV row. SetData starts a fresh
 * BattleStats record stamped with the current Unix time. RecordUnitComposition stores the units on
 * the board, and the increment methods count turns and text spawns while the fight runs.
 * SaveDataToCSV runs only in the editor with testing data off, and builds its columns by filtering
 * the stored units by their enemy flag.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
class BattleStats
{
    public List<CCUnit> unitsStartOfBattle = new List<CCUnit>();
    public int unixTimestamp;
    public int numberOfTurns;
    public int numberOfTextSpawns;
    public bool won;

    public BattleStats()
    {
        // Whole seconds since 1 January 1970 UTC, taken when the record is created.
        unixTimestamp = (int)System.DateTime.UtcNow.Subtract(new System.DateTime(1970, 1, 1)).TotalSeconds;
    }
}

public class ManagerBattleStats : MonoBehaviour
{
    private MetaManagerBattleScene meta;
    private BattleStats currentStats;

    /// <summary>
    /// Replaces any earlier stats, so it must run before recording begins.
    /// </summary>
    public void SetData(MetaManagerBattleScene _meta)
    {
        meta = _meta;
        currentStats = new BattleStats();
    }

    /// <summary>
    /// Adds to the existing list without clearing it, so a second call stores every unit again; it
    /// reads the board from its own parameter, not the stored meta.
    /// </summary>
    public void RecordUnitComposition(MetaManagerBattleScene data)
    {
        ControllerTile[,] tiles = data.tiles;
        var upperX = tiles.GetUpperBound(0);
        var upperY = tiles.GetUpperBound(1);

        for (int i = tiles.GetLowerBound(0); i <= upperX; i++)
        {
            for (int j = tiles.GetLowerBound(1); j <= upperY; j++)
            {
                ControllerTile tile = tiles[i, j];

                if (tile.unitController != null)
                {
                    currentStats.unitsStartOfBattle.Add(tile.unitController.unit);
                }
            }
        }
    }

    public void IncrementTurnStat()
    {
        currentStats.numberOfTurns++;
    }

    /// <summary>
    /// Row columns, in order: timestamp, area label, enemy champion name, run number, entity type,
    /// turns, result, then player unit count, unit list and equipment count, enemy unit count and
    /// unit list, player damage, player party HP, balance version, and an empty last field that
    /// ends the row with a comma. Values are joined with commas and no quoting.
    /// </summary>
    public void SaveDataToCSV(bool won, int runNumber, string balanceVersion, MetaManagerBattleScene data)
    {
        if (meta.managerSave.s.accountData.useTestingData)
        {
            return;
        }
        if (!Application.isEditor)
        {
            return;
        }

        List<string> strValues = new List<string>();
        strValues.Add(currentStats.unixTimestamp.ToString());
        strValues.Add(data.managerAreas.GetCurrentEntity().GetEntityData().debugAreaLabel);
        strValues.Add(GetHeroName(currentStats.unitsStartOfBattle, true));
        strValues.Add(runNumber.ToString());
        strValues.Add(meta.managerAreas.GetCurrentEntity().GetEntityData().type.ToString());
        strValues.Add(currentStats.numberOfTurns.ToString());
        strValues.Add(won.ToString());
        strValues.Add(CountUnits(currentStats.unitsStartOfBattle, false));
        strValues.Add(UnitListToString(currentStats.unitsStartOfBattle, false));
        strValues.Add(CountEquipment(currentStats.unitsStartOfBattle, false));
        strValues.Add(CountUnits(currentStats.unitsStartOfBattle, true));
        strValues.Add(UnitListToString(currentStats.unitsStartOfBattle, true));
        strValues.Add(GetDamage(currentStats.unitsStartOfBattle, false));
        strValues.Add(GetPartyHP(currentStats.unitsStartOfBattle, false));
        strValues.Add(balanceVersion);
        strValues.Add("");

        string concatenatedStrValues = string.Join(",", strValues);
        HandleTextFile.AppendFile("battleStats.csv", concatenatedStrValues);
    }

    /// <summary>
    /// Each unit of the chosen side becomes its loc ID followed by " +" and each equipment loc ID,
    /// e.g. "A +X +Y". The entries are sorted with the default string comparer and joined with "/",
    /// so board order does not change the result.
    /// </summary>
    private string UnitListToString(List<CCUnit> units, bool enemy)
    {
        List<string> unitString = new List<string>();

        foreach (CCUnit unit in units)
        {
            if (enemy == unit.enemy)
            {
                string unitAndEquipString = unit.GetLocID();
                foreach(CCEquipment eqp in unit.GetEquipment())
                {
                    unitAndEquipString += " +" + eqp.GetEquipmentData().GetLocID();
                }

                unitString.Add(unitAndEquipString);
            }
        }
        unitString.Sort();
        return string.Join("/", unitString);
    }

    /// <summary>
    /// Returns the first champion on the given side, or an empty string if there is none.
    /// </summary>
    private string GetHeroName(List<CCUnit> units, bool enemy)
    {
        foreach (CCUnit unit in units)
        {
            if (enemy == unit.enemy && unit.IsChampion() == true)
            {
                return unit.GetLocID();
            }
        }
        return "";
    }

    private string CountUnits(List<CCUnit> units, bool enemy)
    {
        int unitCount = 0;
        foreach (CCUnit unit in units)
        {
            if (enemy == unit.enemy)
            {
                unitCount += 1;
            }
        }
        return unitCount.ToString();
    }

    private string CountEquipment(List<CCUnit> units, bool enemy)
    {
        int equipmentCount = 0;
        foreach (CCUnit unit in units)
        {
            // Units whose equipment list is null add nothing to the count.
            if (enemy == unit.enemy && unit.GetEquipment() != null)
            {
                equipmentCount += unit.GetEquipment().Count;
            }
        }
        return equipmentCount.ToString();
    }

    /// <summary>
    /// Sums missing HP across the side, champions included: max HP 10 with hp 4 adds 6.
    /// </summary>
    private string GetDamage(List<CCUnit> units, bool enemy)
    {
        int damage = 0;
        foreach (CCUnit unit in units)
        {
            if (enemy == unit.enemy)
            {
                damage += unit.GetMaxHP().value - unit.hp;
            }
        }
        return damage.ToString();
    }

    /// <summary>
    /// Sums max HP rather than current HP, and leaves champions out.
    /// </summary>
    private string GetPartyHP(List<CCUnit> units, bool enemy)
    {
        int hp = 0;
        foreach (CCUnit unit in units)
        {
            if (enemy == unit.enemy && !unit.IsChampion())
            {
                hp += unit.GetMaxHP().value;
            }
        }
        return hp.ToString();
    }

    /// <summary>
    /// Counts units on the side whose hp is zero or below.
    /// </summary>
    private string GetNumberOfDeadUnits(List<CCUnit> units, bool enemy)
    {
        int deadUnits = 0;
        foreach (CCUnit unit in units)
        {
            if (enemy == unit.enemy && unit.hp <= 0)
            {
                deadUnits += 1;
            }
        }
        return deadUnits.ToString();
    }

    public int GetNumberOfTextSpawns()
    {
        return currentStats.numberOfTextSpawns;
    }

    public void IncrementNumberOfTextSpawns()
    {
        currentStats.numberOfTextSpawns += 1;
    }
}
