/*
 * Records one map room by asset ID, type, area and random seed, along with equipment left in the
 * room and a visit counter. The room's scene objects and size are read from the asset, which is
 * loaded from Resources on each call.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class CCMapEntity
{
    public string dataID;
    public CSMapEntity.Type entityType;
    public int entityNumber;

    public int areaNumber;
    public int roomNumber;
    public List<CCEquipment> equipmentLeftInRoom = new List<CCEquipment>(); 

    int roomVisits;

    int randSeed;

    public bool useEmptyRoomInstead;

    public CCMapEntity(CSMapEntity mapEntityData, int _areaNumber, int _randSeed)
    {
        entityType = mapEntityData.type;
        dataID = mapEntityData.dataID;
        randSeed = _randSeed;
        areaNumber = _areaNumber;
    }

    public CSMapEntity GetEntityData()
    {
        // There is no cache, so every call, including GetRoomSize and GetControllerSceneObjects,
        // loads the asset again. A missing asset records an error and returns null.
        string loadPath = "Data/MapEntities/" + dataID;
        CSMapEntity loadedResource = Resources.Load(loadPath) as CSMapEntity;
        if (loadedResource == null)
        {
            ManagerDebug.RecordError(string.Format("Could not load entity data at {0}!", loadPath));
        }
        return loadedResource;
    }

    public CSRoomTiles GetRoomSize()
    {
        return GetEntityData().sceneObjects.GetComponent<ControllerSceneObjects>().roomSize;
    }

    public ControllerSceneObjects GetControllerSceneObjects()
    {
        return GetEntityData().sceneObjects.GetComponent<ControllerSceneObjects>();
    }

    public int GetRandSeed()
    {
        return randSeed;
    }
    public void MarkRoomAsVisited()
    {
        Debug.Log($"[<color=green>SAVE</color>] Setting enemies defeated to {dataID + randSeed}!");
        roomVisits++;
        // Each call appends this entity to the save's visitedRooms again, so repeated visits add
        // repeated entries.
        GameObject.FindObjectOfType<ManagerSave>().s.runData.visitedRooms.Add(this);
    }
    public bool GetRoomVisited()
    {
        // Any visit at all counts as visited.
        if (roomVisits <= 0)
        {
            return false;
        }
        return true;
    }

}
