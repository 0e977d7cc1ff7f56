/*
 * Builds and queries the run's dungeon map, which is stored in the save's runData. GenerateMap
 * walks the area group from the starting data. For each area that passes validation, it picks one
 * map entity group by seed, turns the group's room entries into Room objects, and records one inn
 * entity and one empty-room entity at that area's index. The getters use
 * roomsCompletedInCurrentArea and GetCurrentAreaMap to find the current and next rooms, and they
 * take the current area number from the current room's entity. Every method reads meta, so
 * SetMetaManager must run first.
 */
using System.Collections.Generic;
using UnityEngine;

public class ManagerAreas : MonoBehaviour
{
    MetaManagerAllScenes meta;

    public void SetMetaManager(MetaManagerAllScenes _meta)
    {
        meta = _meta;
        // The starting data validates its areas as soon as the meta manager is assigned.
        meta.GetStartingData().ValidateAreas(meta);
    }

    //GENERATE MAP
    public void GenerateMap()
    {
        //generate random seed, and use it to generate a random map
        int randSeed = Random.Range(0, 16384);
        // Random.Range with int arguments excludes the upper bound, so the seed falls between 0
        // and 16383.
        GenerateMap(randSeed);
    }

    public void GenerateMap(int randSeed)
    {
        // A saved map that already has rooms is kept, so reloading a run ignores the new seed and
        // regenerates nothing.
        if (meta.managerSave.s.runData.areaMap != null && meta.managerSave.s.runData.areaMap.rooms.Count > 0)
        {
            Debug.Log($"[<color=green>MAP</color>] Skipping map generation, map already created");
            return;
        }

        meta.managerSave.s.runData.areaMap = new CCAreaMap();
        int areaNumber = 0;
        foreach (CSArea area in meta.GetStartingData().GetAreaGroup(meta).areas)
        {
            CCValidateReason validation = ValidateArea.Validate(area, meta.managerLocalization);
            if (validation.isValid)
            {
                // The modulo picks one entity group per area. For example, seed 10 with 3 groups
                // picks index 1; the same seed can pick different indices in areas with different
                // group counts.
                int modSeed = randSeed % area.mapEntitiesGroups.Count;

                //GENERATE A DUNGEON
                GenerateRooms(area.mapEntitiesGroups[modSeed], meta.managerSave.s.runData.areaMap, areaNumber, randSeed);

                //GENERATE THE SPECIAL ROOMS - INN and EMPTY
                meta.managerSave.s.runData.areaMap.innsMapEntities.Add(new CCMapEntity(area.innRoom, areaNumber, randSeed));
                meta.managerSave.s.runData.areaMap.emptyRoomMapEntities.Add(new CCMapEntity(area.defaultRoom, areaNumber, randSeed));
                
                // areaNumber advances only for valid areas, which keeps it aligned with the inn
                // and empty-room lists filled above.
                areaNumber++;
            }
        }

        meta.managerSave.s.runData.returnedToInn = false;
        meta.managerSave.s.runData.mapCreated = true;
    }

    /// <summary>
    /// randSeed is a local copy that increases once per door option and carries over between rooms.
    /// For example, base 100 with rooms of 2 and 3 options gives seeds 100, 101, then 102, 103 and
    /// 104.
    /// </summary>
    void GenerateRooms(CSMapEntityGroup mapEntityGroup, CCAreaMap areaMap, int areaNumber, int randSeed)
    {
        int roomNumber = 0;
        foreach (RoomEntry entry in mapEntityGroup.mapRooms)
        {
            Room createdRoom = new Room(roomNumber);
            // Every room in the group gets a boss built from the group's single boss.
            createdRoom.boss = new CCUnit(mapEntityGroup.boss.GetLocID(), 0, 0, true, 0);
            createdRoom.allowBonusObjectives = entry.allowBonusObjectives;
            roomNumber++;

            //generate each door option
            for (int i = 0; i < entry.doorOptions.Count; i++)
            {
                SerializableDoorOption doorOption = new SerializableDoorOption();
                doorOption.mapEntities = new List<CCMapEntity>();

                foreach (CSMapEntity entity in entry.doorOptions[i].mapEntities)
                {
                    doorOption.mapEntities.Add(new CCMapEntity(entity, areaNumber, randSeed));
                }

                createdRoom.doorOptions.Add(doorOption);
                randSeed++;
            }

            //determine if any of the options should be skipped
            foreach (SerializableDoorOption doorOption in createdRoom.doorOptions)
            {
                foreach (CCMapEntity mapEntity in doorOption.mapEntities)
                {
                    //check if this encounter is valid, if not, it is skipped
                    if (ValidateWorldRequirements.Validate(mapEntity.GetEntityData().requirements, meta).isValid)
                    {
                        createdRoom.roomEntity = mapEntity;
                        break;
                    }                    
                }

                if (createdRoom.roomEntity != null)
                {
                    break;
                }
            }

            areaMap.rooms.Add(createdRoom);
        }

        Debug.Log($"[<color=green>MAP</color>] Generated area map {areaNumber}!");
    }

    public CCMapEntity GetCurrentEmptyRoom()
    {
        // Indexed by the current area number, which falls back to area 0 when there is no current
        // room.
        return meta.managerSave.s.runData.areaMap.emptyRoomMapEntities[GetCurrentAreaNumber()];
    }

    public CCMapEntity GetCurrentInnRoom()
    {
        return meta.managerSave.s.runData.areaMap.innsMapEntities[GetCurrentAreaNumber()];
    }

    public CSArea GetCurrentArea()
    {
        return meta.GetStartingData().GetAreaGroup(meta).areas[GetCurrentAreaNumber()];
    }

    int GetCurrentAreaNumber()
    {
        // Defaults to 0 when GetCurrentDungeonRoom returns null, for example before any map
        // exists.
        int currentAreaNumber = 0;

        if (GetCurrentDungeonRoom() != null)
        {
            currentAreaNumber = GetCurrentDungeonRoom().roomEntity.areaNumber;
        }

        return currentAreaNumber;
    }

    public CSArea GetAreaOfNextRoom()
    {
        // When there is no next room, or it has no entity, the first area of the group is
        // returned.
        if (GetNextRoom() == null)
        {
            return meta.GetStartingData().GetAreaGroup(meta).areas[0];
        }

        if (GetNextRoom().roomEntity == null)
        {
            return meta.GetStartingData().GetAreaGroup(meta).areas[0];
        }

        return meta.GetStartingData().GetAreaGroup(meta).areas[GetNextRoom().roomEntity.areaNumber];
    }

    //verify if that entity should be used, or the empty room instead
    public void CheckCurrentEntityAgainstRequirements(MetaManagerBattleScene data)
    {
        CCMapEntity currentEntity = GetCurrentDungeonRoom().roomEntity;

        // The flag is reset on every check so that an earlier skip decision does not carry over.
        currentEntity.useEmptyRoomInstead = false;
        // Inns and rooms already visited keep their own entity without any requirement check.
        if (GetCurrentEntity().GetEntityData().type == CSMapEntity.Type.Inn || GetCurrentEntity().GetRoomVisited())
        {
            Debug.Log($"[<color=orange>ROOM</color>] Room validated by default!");
            return;
        }

        CCValidateReason validated = ValidateWorldRequirements.Validate(currentEntity.GetEntityData().requirements, data.metaManagerAllScenes);

        if (validated.isValid)
        {
            Debug.Log($"[<color=orange>ROOM</color>] Room validated!");
        }
        else
        {
            Debug.Log($"[<color=orange>ROOM</color>] Skipping room because:\n{validated.GetReasons()}");
            // Setting this flag makes GetCurrentEntity return the current area's empty room in
            // place of this entity.
            currentEntity.useEmptyRoomInstead = true;
        }        
    }

    public CCMapEntity GetCurrentEntity()
    {
        CCMapEntity currentMapEntity = GetCurrentDungeonRoom().roomEntity;

        if (currentMapEntity == null)
        {
            return null;
        }

        if (currentMapEntity.useEmptyRoomInstead)
        {
            return GetCurrentEmptyRoom();
        }

        return currentMapEntity;
    }

    public Room GetCurrentDungeonRoom()
    {
        CCAreaMap currentAreaMap = meta.managerSave.s.runData.GetCurrentAreaMap();

        if (currentAreaMap == null)
        {
            return null;
        }

        if (currentAreaMap.rooms == null)
        {
            ManagerDebug.RecordError($"Missing rooms in saved data!");
            return null;
        }
        if (currentAreaMap.rooms.Count == 0)
        {
            ManagerDebug.RecordError($"Missing rooms in saved data!");
            return null;
        }

        // The index is the count of rooms completed in the current area, so with 0 completed the
        // first room is returned.
        return currentAreaMap.rooms[meta.managerSave.s.runData.roomsCompletedInCurrentArea];
    }

    public Room GetNextRoom()
    {
        CCAreaMap currentAreaMap = meta.managerSave.s.runData.GetCurrentAreaMap();
        // The next room sits one past the completed count; with 2 rooms completed out of 5, it is
        // index 3.
        int nextRoomNumber = meta.managerSave.s.runData.roomsCompletedInCurrentArea + 1;
        // Returns null after the last room or before any map exists.
        if (currentAreaMap == null || nextRoomNumber >= currentAreaMap.rooms.Count)
        {
            return null;
        }

        return currentAreaMap.rooms[nextRoomNumber];
    }
}
