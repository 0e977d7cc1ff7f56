using System;
using UnityEngine;

/// <summary>
/// Checks that an area holds what map generation and the rooms need, and collects readable
/// reasons.
/// </summary>
public class ValidateArea : MonoBehaviour
{
	/// <summary>
	/// A missing area title is recorded as a missing string without making the area invalid. A
	/// null area or an area with no entity groups returns at once, because later checks read them.
	/// </summary>
	public static CCValidateReason Validate(CSArea area, ManagerLocalization managerLocalization)
	{
		CCValidateReason result = new CCValidateReason();

		if (area == null)
		{
			result.isValid = false;
			result.AddReason(String.Format("<color=red> - </color> Missing area data!"));
			return result;
		}

		// The area title is shown by loc ID when a room with showAreaTitle starts; a blank ID shows
		// no title.
		if (!string.IsNullOrEmpty(area.GetAreaLocID()) && !managerLocalization.StringExists(area.GetAreaLocID()))
		{
			result.AddMissingString(area.GetAreaLocID());
		}

		// Map generation picks a group by seed % count, so there must be at least one.
		if (area.mapEntitiesGroups == null || area.mapEntitiesGroups.Count == 0)
		{
			result.isValid = false;
			result.AddReason(String.Format("<color=red> - </color> Area ({0}) has no map entity groups!", area.locID));
			return result;
		}

		// Inn and empty rooms are made for every area.
		if (area.innRoom == null)
		{
			result.isValid = false;
			result.AddReason(String.Format("<color=red> - </color> Area ({0}) is missing its inn room!", area.locID));
		}
		else
		{
			ValidateMapEntity(area.innRoom, area, result);
		}

		if (area.defaultRoom == null)
		{
			result.isValid = false;
			result.AddReason(String.Format("<color=red> - </color> Area ({0}) is missing its default room!", area.locID));
		}
		else
		{
			ValidateMapEntity(area.defaultRoom, area, result);
		}

		foreach (CSMapEntityGroup group in area.mapEntitiesGroups)
		{
			if (group == null)
			{
				result.isValid = false;
				result.AddReason(String.Format("<color=red> - </color> Area ({0}) has a missing map entity group!", area.locID));
				continue;
			}

			// Every room of the group gets this boss.
			if (group.boss == null)
			{
				result.isValid = false;
				result.AddReason(String.Format("<color=red> - </color> Map entity group ({0}) has no boss!", group.name));
			}

			if (group.mapRooms == null || group.mapRooms.Count == 0)
			{
				result.isValid = false;
				result.AddReason(String.Format("<color=red> - </color> Map entity group ({0}) has no rooms!", group.name));
				continue;
			}

			foreach (RoomEntry room in group.mapRooms)
			{
				// A room needs an entity behind at least one door to become the room entity.
				if (room.doorOptions == null || room.doorOptions.Count == 0)
				{
					result.isValid = false;
					result.AddReason(String.Format("<color=red> - </color> Map entity group ({0}) has a room with no door options!", group.name));
					continue;
				}

				foreach (DoorOptions doorOption in room.doorOptions)
				{
					if (doorOption.mapEntities == null || doorOption.mapEntities.Count == 0)
					{
						result.isValid = false;
						result.AddReason(String.Format("<color=red> - </color> Map entity group ({0}) has a door option with no map entities!", group.name));
						continue;
					}

					foreach (CSMapEntity mapEntity in doorOption.mapEntities)
					{
						if (mapEntity == null)
						{
							result.isValid = false;
							result.AddReason(String.Format("<color=red> - </color> Map entity group ({0}) has a missing map entity!", group.name));
							continue;
						}

						ValidateMapEntity(mapEntity, area, result);
					}
				}
			}
		}

		return result;
	}

	/// <summary>
	/// Saved rooms keep only the data ID and load the entity again from Data/MapEntities, so the
	/// asset there must be this same entity.
	/// </summary>
	static void ValidateMapEntity(CSMapEntity mapEntity, CSArea area, CCValidateReason result)
	{
		string mapEntityResourcePath = "Data/MapEntities/" + mapEntity.dataID;

		if (Resources.Load(mapEntityResourcePath) != mapEntity)
		{
			result.isValid = false;
			result.AddReason(String.Format("<color=red> - </color> Area ({0}) map entity filename / data ID mismatch ({1})!", area.locID, mapEntityResourcePath));
		}
	}
}
