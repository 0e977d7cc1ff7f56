/*
 * Serializable layout of an area: its rooms, plus the map entities placed in inns and in empty
 * rooms.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class CCAreaMap
{
    public List<Room> rooms = new List<Room>();
    public List<CCMapEntity> innsMapEntities = new List<CCMapEntity>();
    public List<CCMapEntity> emptyRoomMapEntities = new List<CCMapEntity>();
}
