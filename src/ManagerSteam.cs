/*
 * Unlocks Steam achievements through Steamworks. In a debug mode, keys can also step through a
 * fixed list of achievement IDs or clear them all. Both unlock and lock return early inside the
 * Unity editor or when SteamManager is not initialized. Each then checks the achievement's current
 * state, so Steam is called only when that state would change.
 */
using Steamworks;
using TMPro;
using UnityEngine;

public class ManagerSteam : MonoBehaviour
{
	/// <summary>
	/// IDs that the P key unlocks one at a time and the O key clears all together while steamDebug
	/// is on.
	/// </summary>
	private string[] achievementsDebugList = new string[30]
	{
		"ACHIEVEMENT_THARDORIC", "ACHIEVEMENT_ELOA", "ACHIEVEMENT_DOMINIQUE", "ACHIEVEMENT_GRYX", "ACHIEVEMENT_MARIANA", "ACHIEVEMENT_TAZGYN", "ACHIEVEMENT_REANIMATEDCOLOSSUS", "ACHIEVEMENT_KINGFETTERBITE", "ACHIEVEMENT_SIMULAEPRIME", "ACHIEVEMENT_FIRIS",
		"ACHIEVEMENT_THEHANDOFABADDON", "ACHIEVEMENT_THEMINDREAVER", "ACHIEVEMENT_CLOSECALL", "ACHIEVEMENT_EQUIPMENT_WAND", "ACHIEVEMENT_EQUIPMENT_CROSSBOW", "ACHIEVEMENT_EQUIPMENT_SHIELD", "ACHIEVEMENT_INVULNERABLE", "ACHIEVEMENT_OVERWHELMINGPOWER", "ACHIEVEMENT_OVERWHELMINGPOWERII", "ACHIEVEMENT_NOTANKS",
		"ACHIEVEMENT_SPEEDRUN", "ACHIEVEMENT_NOMAGES", "ACHIEVEMENT_ABADDONII", "ACHIEVEMENT_ABADDONIII", "ACHIEVEMENT_ABADDONIV", "ACHIEVEMENT_ABADDONV", "ACHIEVEMENT_SPEEDDEMON", "ACHIEVEMENT_FIRSTBATTLE", "ACHIEVEMENT_ATRUELEADER", "ACHIEVEMENT_THEIMPOSSIBLE"
	};

	private MetaManagerAllScenes meta;

	public TextMeshProUGUI debugWarning;

	private int testingIndex;

	public void SetMeta(MetaManagerAllScenes _meta)
	{
		meta = _meta;
		if (meta.steamDebug)
		{
			// In debug mode the warning label shows the save path that SaveGameSystem builds for
			// the given name.
			debugWarning.text = SaveGameSystem.GetSavePath("example");
			debugWarning.gameObject.SetActive(true);
		}
		else
		{
			debugWarning.gameObject.SetActive(false);
		}
	}

	private void Update()
	{
		SteamDebug();
	}

	private void SteamDebug()
	{
		// meta is null until SetMeta runs, so these keys do nothing before then.
		if (meta != null && meta.steamDebug)
		{
			if (Input.GetKeyDown(KeyCode.P))
			{
				meta.managerSound.PlayClick();
				UnlockAchievement(achievementsDebugList[testingIndex]);
				testingIndex++;
				// The modulo wraps the index back to 0 after the last of the 30 IDs.
				testingIndex %= achievementsDebugList.Length;
			}
			if (Input.GetKeyDown(KeyCode.O))
			{
				meta.managerSound.PlayMagic();
				foreach (string achievementID in achievementsDebugList)
				{
					DEBUG_LockAchievement(achievementID);
				}
			}
		}
	}

	public static void UnlockAchievement(string ID)
	{
		if (Application.isEditor)
		{
			Debug.Log(string.Format("[<color=green>STEAM</color>] UnlockAchievement {0} (skipping in editor)", ID));
			return;
		}
		if (!SteamManager.Initialized)
		{
			Debug.Log(string.Format("[<color=green>STEAM</color>] UnlockAchievement {0} (skipping - steam not initialized)", ID));
			return;
		}
		if (AchievementIsUnlocked(ID))
		{
			return;
		}
		// SetAchievement changes the local stats, and StoreStats sends them to Steam.
		SteamUserStats.SetAchievement(ID);
		SteamUserStats.StoreStats();
	}

	public static void DEBUG_LockAchievement(string ID)
	{
		if (Application.isEditor)
		{
			Debug.Log(string.Format("[<color=green>STEAM</color>] DEBUG_LockAchievement {0} (skipping in editor)", ID));
			return;
		}
		if (!SteamManager.Initialized)
		{
			Debug.Log(string.Format("[<color=green>STEAM</color>] DEBUG_LockAchievement {0} (skipping - steam not initialized)", ID));
			return;
		}
		if (!AchievementIsUnlocked(ID))
		{
			return;
		}
		SteamUserStats.ClearAchievement(ID);
	}

	private static bool AchievementIsUnlocked(string ID)
	{
		bool pbAchieved;
		if (!SteamManager.Initialized)
		{
			return false;
		}
		SteamUserStats.GetAchievement(ID, out pbAchieved);
		return pbAchieved;
	}
}
