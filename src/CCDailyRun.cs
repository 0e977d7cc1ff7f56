/*
 * Describes one daily challenge by its day number and the ID of its data asset. The asset is
 * loaded from Resources only when first needed, and the run's unique ID, title and random seed are
 * derived from the day and that asset.
 */
using UnityEngine;
using System;

[Serializable]
public class CCDailyRun
{
    [NonSerialized] private CSDailyRun dailyRunData;
    [NonSerialized] private ControllerRelic controllerRelic;

    int dayNumber;
    string dataID = "";

    public CCDailyRun(CSDailyRun _dailyRunData, int _dayNumber)
    {
        // Only the asset's ID is stored here; GetDailyRunData loads the asset itself later.
        dataID = _dailyRunData.GetDataID();
        dayNumber = _dayNumber;
    }

    public CSDailyRun GetDailyRunData()
    {
        // The cached asset is excluded from serialization, so after a save is loaded it is null
        // and gets reloaded from dataID. A failed load records an error and returns null.
        if (dailyRunData != null)
        {
            return dailyRunData;

        }
        string loadPath = "Data/DailyRun/" + dataID;
        CSDailyRun loadedResource = Resources.Load(loadPath) as CSDailyRun;
        if (loadedResource == null)
        {
            ManagerDebug.RecordError(string.Format("Could not load entity data at {0}!", loadPath));
        }
        dailyRunData = loadedResource;
        return dailyRunData;
    }

    public string GetUniqueID()
    {
        return string.Format("dr_{0}", dayNumber);
    }
    public int GetDay()
    {
        return dayNumber;
    }
    public string GetDailyRunTitle()
    {
        return string.Format("Daily Challenge #{0}", GetDay()).ToUpper();
    }
    public int GetRandSeed()
    {
        // Example: day 12 with a seed offset of 100 gives seed 112.
        return dayNumber + GetDailyRunData().GetSeedOffset();
    }    

}
