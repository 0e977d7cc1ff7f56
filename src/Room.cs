/*
 * Serializable data for one room: its map entity, boss unit, door choices, display name and room
 * number, which the constructor sets.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Room
{
    public CCMapEntity roomEntity;
    public CCUnit boss;
    public List<SerializableDoorOption> doorOptions = new List<SerializableDoorOption>();
    public string localizedName;
    public int roomNumber = 1;
    public bool allowBonusObjectives;

    public Room(int _roomNumber)
    {
        this.roomNumber = _roomNumber;
    }
}
