/*
 * Asset for a set of dungeon rooms with a boss unit. Each RoomEntry is a slot with flags for bonus
 * objectives and room counting, offering door options that each list candidate map entities.
 */
using UnityEngine;

#region Main Script

using System.Collections.Generic;


[CreateAssetMenu(fileName = "NewMapEntityGroup", menuName = "Custom/MapEntityGroup", order = 200)]
public class CSMapEntityGroup : ScriptableObject
{

    public CSUnitData boss;

    [Header("DUNGEON ROOMS")]
    public List<RoomEntry> mapRooms;

}

#endregion
 #region Helper Scripts
[System.Serializable]
public class RoomEntry
{
    public bool allowBonusObjectives;
    public bool excludeFromRoomCount;

    public List<DoorOptions> doorOptions;

}

[System.Serializable]
public class DoorOptions
{
    public List<CSMapEntity> mapEntities;
}

#endregion
