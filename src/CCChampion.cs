/*
 * Saves a champion as two IDs and resolves them on demand: the unit through the scene's
 * ManagerAssets, and the champion data by loading from Data/Champions in Resources on every call,
 * with no caching.
 */
using UnityEngine;

[System.Serializable]
public class CCChampion
{
    public string dataID;
    string unitID;

    public CCChampion(CSChampion champData)
    {
        this.dataID = champData.GetDataID();
        this.unitID = champData.GetUnitData().GetLocID();
    }

    public CSUnitData GetUnit()
    {
        return GameObject.FindObjectOfType<ManagerAssets>().GetUnitDatas(unitID);
    }

    public CSChampion GetData()
    {
        var loadPath = "Data/Champions/" + dataID;
        var data = Resources.Load(loadPath) as CSChampion;
        if (data == null)
        {
            ManagerDebug.RecordError(string.Format("Could not load entity data at {0}!", loadPath));
        }

        return data;
    }
}
