/*
 * Records the surviving party and the equipment left on the battle grid into the shared SavedData,
 * and loads that data from disk at startup. LoadGameData must run before anything reads s. It
 * creates a fresh SavedData when nothing loads, drops a lost run, and creates account data when it
 * is absent. It then unlocks the starting units and the units of each progression level the player
 * has already reached.
 */
using System.Collections.Generic;
using UnityEngine;

public class ManagerSave : MonoBehaviour
{
	/// <summary>
	/// Shared save state that other managers read and write directly through this field, such as
	/// the title screen when it builds a new run and the sound manager when it reads volume
	/// settings.
	/// </summary>
	public SavedData s;

	public void SaveParty(ControllerTile[,] tiles, MetaManagerBattleScene data)
	{
		List<CCUnit> partyUnits = new List<CCUnit>();
		int upperX = tiles.GetUpperBound(0);
		int upperY = tiles.GetUpperBound(1);
		for (int i = tiles.GetLowerBound(0); i <= upperX; i++)
		{
			for (int j = tiles.GetLowerBound(1); j <= upperY; j++)
			{
				ControllerTile controllerTile = tiles[i, j];
				// A unit is kept only if it is alive, not an enemy and not summoned. Its tile
				// position is recorded on the unit before it joins the list.
				if (controllerTile != null && controllerTile.unitController != null && controllerTile.unitController.unit != null && !controllerTile.unitController.unit.isDead && !controllerTile.unitController.unit.enemy && !controllerTile.unitController.unit.isSummonedUnit)
				{
					controllerTile.unitController.unit.SetSavedPosition(controllerTile.position);
					partyUnits.Add(controllerTile.unitController.unit);
				}
			}
		}
		// Replaces the previous party list outright rather than merging, so any unit not found on
		// the grid drops out of the save.
		s.runData.partyUnits = partyUnits;
		Debug.Log(string.Format("[<color=green>SAVE</color>] Saved {0} party members", partyUnits.Count));
	}

	public void SaveEquipmentInRoom(MetaManagerBattleScene data)
	{
		// Inn rooms return early and keep whatever equipment list they already had.
		if (data.managerAreas.GetCurrentEntity().entityType == CSMapEntity.Type.Inn)
		{
			Debug.Log("inn = skip save");
			return;
		}
		// The room's list is rebuilt from scratch each time, so an item that is no longer on any
		// tile drops out of the record.
		data.managerAreas.GetCurrentEntity().equipmentLeftInRoom = new List<CCEquipment>();
		ControllerTile[,] tiles = data.tiles;
		int upperX = tiles.GetUpperBound(0);
		int upperY = tiles.GetUpperBound(1);
		for (int i = tiles.GetLowerBound(0); i <= upperX; i++)
		{
			for (int j = tiles.GetLowerBound(1); j <= upperY; j++)
			{
				ControllerTile controllerTile = tiles[i, j];
				if (controllerTile.equipmentController != null)
				{
					// Each saved item is a new CCEquipment built from the tile's item and given
					// its own two-element position array, so it does not hold the tile's array.
					CCEquipment savedEquipment = new CCEquipment(controllerTile.equipmentController.equipment);
					savedEquipment.position = new int[2]
					{
						controllerTile.position[0],
						controllerTile.position[1]
					};
					data.managerAreas.GetCurrentEntity().equipmentLeftInRoom.Add(savedEquipment);
				}
			}
		}
		Debug.Log(string.Format("[<color=green>SAVE</color>] Saved {0} pieces of equipment", data.managerAreas.GetCurrentEntity().equipmentLeftInRoom.Count));
	}

	public List<CCEquipment> GetRelics()
	{
		List<CCEquipment> noRelics = new List<CCEquipment>();
		// Each missing level yields a new empty list, never null. That list is not stored, so
		// adding to it leaves the save unchanged.
		if (s == null)
		{
			return noRelics;
		}
		if (s.runData == null)
		{
			return noRelics;
		}
		if (s.runData.relics == null)
		{
			return noRelics;
		}
		return s.runData.relics;
	}

	public void LoadGameData(MetaManagerAllScenes meta)
	{
		s = SaveGameSystem.LoadGame(meta.GetSaveFileName());
		if (s == null)
		{
			s = new SavedData();
		}
		// A run marked as lost is dropped at load, which leaves runData null while the account
		// data is kept.
		if (s.runData != null && s.runData.runWasLost)
		{
			s.runData = null;
		}
		if (s.accountData == null)
		{
			SetAccountData(meta);
		}
		if (s.accountData.unlockedUnits == null)
		{
			s.accountData.unlockedUnits = new List<CCUnitAccount>();
		}
		// Starting units are unlocked on every load, by their loc ID, and null entries are
		// skipped.
		foreach (CSUnitData unlockedUnit in meta.GetStartingData().unlockedUnits)
		{
			if (unlockedUnit != null)
			{
				s.UnlockUnit(unlockedUnit.GetLocID());
			}
		}
		// Level i's units unlock only while playerLevel > i. With playerLevel 2, levels 0 and 1
		// unlock and the loop breaks at i = 2. With playerLevel 0, none unlock.
		for (int i = 0; i < meta.GetStartingData().progression.progressionLevels.Count; i++)
		{
			CSProgressionLevel progressionLevel = meta.GetStartingData().progression.progressionLevels[i];
			if (s.accountData.playerLevel <= i)
			{
				break;
			}
			foreach (CSUnitData unlockedUnit in progressionLevel.unlockedUnits)
			{
				s.UnlockUnit(unlockedUnit.GetLocID());
			}
		}
	}

	public List<CSProgressionLevel> GetProgressionLevels(MetaManagerAllScenes meta)
	{
		// As a side effect, a negative level is clamped to zero before the shared progression list
		// is returned.
		if (s.accountData.playerLevel < 0)
		{
			s.accountData.playerLevel = 0;
		}
		return meta.GetStartingData().progression.progressionLevels;
	}

	public void SetAccountData(MetaManagerAllScenes meta)
	{
		// Builds AccountData with the argument true, then sets its unlocked-unit list to a new
		// empty list.
		s.accountData = new AccountData(true);
		s.accountData.unlockedUnits = new List<CCUnitAccount>();
	}

	public CCChampion GetChampion()
	{
		return s.runData.champion;
	}
}
