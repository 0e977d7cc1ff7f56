/*
 * Refers to one equipment or relic asset by ID and counts how often it has triggered. It checks
 * that count against the asset's use limit and refreshes an attached relic display on each
 * trigger.
 */
using UnityEngine;
using System;

[Serializable]
public class CCEquipment
{
    [NonSerialized] private CSEquipment equipmentData;
    [NonSerialized] private ControllerRelic controllerRelic;

    string dataID = "";
    public int[] position;
    int timesTriggered = 0;
    public CCEquipment(CSEquipment equipData)
    {
        dataID = equipData.GetDataID();
    }

    public CSEquipment GetEquipmentData()
    {
        // The cached asset is excluded from serialization, so after loading it is fetched again by
        // dataID. A failed load records an error and returns null.
        if (equipmentData != null)
        {
            return equipmentData;

        }
        string loadPath = "Data/Equipment/" + dataID;
        CSEquipment loadedResource = Resources.Load(loadPath) as CSEquipment;
        if (loadedResource == null)
        {
            ManagerDebug.RecordError(string.Format("Could not load entity data at {0}!", loadPath));
        }
        equipmentData = loadedResource;
        return loadedResource;
    }

    public void IncreaseTimesTriggered()
    {
        timesTriggered++;
        // The relic display is optional; without one, only the counter changes.
        if (controllerRelic != null)
        {
            controllerRelic.UpdateColor();
        }
    }

    public void ResetTimesTriggered()
    {
        timesTriggered = 0;
    }

    /// <summary>
    /// Unlimited items never reach a limit. Example: with 2 uses, the call returns false after 1
    /// trigger and true after 2 or more.
    /// </summary>
    public bool HasReachedMaxUses()
    {
        if (!GetEquipmentData().HasLimitedUses())
        {
            return false;
        }
        if (timesTriggered < GetEquipmentData().NumberOfUses())
        {
            return false;
        }
        return true;
    }

    public void SetControllerRelic(ControllerRelic _controllerRelic)
    {
        controllerRelic = _controllerRelic;
    }
}
