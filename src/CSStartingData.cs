/*
 * Asset holding a new run's setup: debug group and starting gold, progression, starting relics and
 * champions, difficulty levels, area groups for normal and daily runs, the initial party, unlocked
 * units, and miscellaneous costs and timings. It picks the daily run for a day number and the area
 * group for the current save. It can also check every area and daily run entry, reporting missing
 * localization and invalid data through the debug manager.
 */
using System.Collections.Generic;
using UnityEngine;

using System;


#region Main Script

[CreateAssetMenu(fileName = "NewStartingData", menuName = "Custom/StartingData", order = 400)]
public class CSStartingData : ScriptableObject
{
    [Header("DEBUG")]
    public CSEnemyGroup debugEnemyGroup;
    public int startingGold;

    [Header("PROGRESSION")]
    public CSProgression progression;

    [SerializeField] private CSDailyRunSchedule dailyRunSchedule;

    //DEBUG
    public int overRideDay = -1;

    [Header("RELICS")]
    public List<CSEquipment> startingRelics;
    [Header("STARTING CHAMPIONS")]
    public CSChampion tutorialChampion;
    public List<CSChampion> startingChampions;

    [Header("AREAS")]
    public List<CSDifficultyLevel> difficultyLevels;
    [SerializeField] private CSAreaGroup areaGroup;
    [SerializeField] private CSAreaGroup areaGroupDailyRun;

    [Header("UNITS")]
    public List<InitialPartyMember> startingParty;
    public List<CSUnitData> unlockedUnits;

    [Header("MISC VALUES")]
    public int maxTurns = 8;
    public int refreshCampfireCost = 1;
    public int refreshStoreCost = 2;
    public float transitionTimeBetweenScenes = 2f;

    public string colorGoodHex = "#00FF00";
    public string colorBadHex = "#FF0000";

    /// <summary>
    /// Wraps the day onto the schedule: with 7 entries, day 9 gives 9 % 7 = 2. The schedule must
    /// not be empty, since modulo by zero throws. Day must also be non-negative, because C# keeps
    /// the sign, so -1 % 7 is -1.
    /// </summary>
    public CSDailyRun GetDailyRun(int day)
    {

        day = day % dailyRunSchedule.schedule.Count;
        return dailyRunSchedule.schedule[day];
    }

    public CSAreaGroup GetAreaGroup(MetaManagerAllScenes meta)
    {
        if(meta.managerSave.s.runData.IsDailyRun())
        {
            return areaGroupDailyRun;
        }
        else
        {
            return areaGroup;
        }
    }

    /// <summary>
    /// Both groups' areas are checked in one pass. Missing strings are logged for every area, while
    /// an error is recorded only when an area fails validation.
    /// </summary>
    public void ValidateAreas(MetaManagerAllScenes meta)
    {
        List<CSArea> areaList = new List<CSArea>();
        areaList.AddRange(areaGroup.areas);
        areaList.AddRange(areaGroupDailyRun.areas);

        foreach (CSArea area in areaList)
        {
            CCValidateReason reason = ValidateArea.Validate(area, meta.managerLocalization);
            meta.managerDebug.AddMissingLoc(reason.GetMissingStringsList());

            if (!reason.isValid)
            {
                ManagerDebug.RecordError(string.Format("Unit {1} has invalid data:\n{0}", reason.GetReasons(), area.locID));
            }
        }
    }

    public void ValidateDailyRuns()
    {
        foreach (CSDailyRun dailyRun in dailyRunSchedule.schedule)
        {
            // The localization manager is looked up in the scene once per entry, and a null entry
            // still goes to Validate before the null check below.
            CCValidateReason validation = ValidateDailyRun.Validate(dailyRun, UnityEngine.Object.FindObjectOfType<ManagerLocalization>());

            if (!validation.isValid)
            {
                if (dailyRun == null)
                {
                    ManagerDebug.RecordError(string.Format("Missing daily run data!"));
                }
                else
                {
                    ManagerDebug.RecordError(string.Format("Daily Run {0} is invalid:\n{1}", dailyRun.GetDataID(), validation.GetReasons()));
                }
            }
        }
    }


}
#endregion
#region Helper Scripts

[System.Serializable]
public class InitialPartyMember
{
    public List<CSUnitData> possibleUnits;
    /// <summary>
    /// Two ints, both zero until set in the inspector.
    /// </summary>
    public int[] pos = new int[2];
}

#endregion
