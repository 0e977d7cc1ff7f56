/*
 * Holds the serializable state of one run: daily-run flags, the area map, the champion and party,
 * gold, counters, and lists of visited rooms, spells, relics, hazards and defeated units. The
 * constructor stamps the version and picks a random run number and map offset. IsDailyRun and
 * GetCurrentAreaMap read the fields back.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class RunData
{
    public bool runWasLost;


    public bool isDailyRun;
    public CCDailyRun dailyRun;

    // Is NOT in struct, set once at content flavor drop
    // VERSION
    public string version;

    [Header("AREA INFO")]
    public bool mapCreated;
    public bool returnedToInn;

    [Header("AREA MODIFIABLE DATA")]

    // AREA CC DATA
    public CCAreaMap areaMap;
    public int roomsCompletedInCurrentArea;

    // AREA WITHOUT STRUCT
    public int mapOffset;

    [Header("PLAYER DATA")]

    // PARTY CC DATA
    public CCChampion champion;
    public int unitLimit = 5;

    // PARTY WITHOUT STRUCT
    public int runNumber;
    public int gold;
    public int currentDifficulty = 1;
    public int bossesDefeated;
    public int roundsTaken;
    public int bonusObjectivesCompleted;
    public int bossDamage;
    public int areaReached;
    public bool partyCreated;
    public bool abaddonWasDefeated;
    public bool resetUsed;


    public List<CCMapEntity> visitedRooms = new List<CCMapEntity>();

    public List<CCUnit> partyUnits = new List<CCUnit>();
    public List<CCSpell> spells = new List<CCSpell>();
    public List<CCEquipment> relics = new List<CCEquipment>();
    public List<string> hazardsEncountered = new List<string>();
    public List<CCUnit> defeatedUnits = new List<CCUnit>();

    public RunData(string _version)
    {
        version = _version;

        // Integer Random.Range excludes its upper bound, so the run number is 1 to 999999998 and
        // mapOffset is 0 to 8.
        runNumber = UnityEngine.Random.Range(1, 999999999);
        mapOffset = UnityEngine.Random.Range(0, 9);
        Debug.Log($"[<color=green>INITIALIZATION</color>] New run created. Run number set to {runNumber} and offset set to {mapOffset}");
    }

    public bool IsDailyRun()
    {
        // A run counts as daily only when the flag is set and dailyRun is present; if either is
        // missing, this returns false.
        if (!isDailyRun)
        {
            return false;
        }
        if (dailyRun == null)
        {
            return false;
        }
        return true;
    }
    
    public CCAreaMap GetCurrentAreaMap()
    {
        return areaMap;
    }
}
