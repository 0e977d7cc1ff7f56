/*
 * Runs the title screen. StartScene plays the intro, wires up the title and champion menus, starts
 * the pack music and chooses which popups and link buttons to show. StartNewGame builds a fresh
 * run in the shared save from the chosen champion, relics and optional daily run, then sets
 * championChosen. From then on, Update counts down the transition time and then loads the battle
 * scene. SetMeta must run first, because the popups and the run setup both read through meta.
 */
using System.Collections.Generic;
using UnityEngine;

public class ManagerTitleScreen : MonoBehaviour
{
	public ControllerTitleScreenMenu titleScreenMenu;

	public ControllerChampionMenu championMenu;

	public ControllerDailyRunPanel controllerDailyRunPanel;

	public CSMusicPack musicPack;

	public GameObject betaPopupObj;

	public GameObject demoPopupObj;

	public GameObject links;

	private MetaManagerTitleScreen meta;

	/// <summary>
	/// Set only by StartNewGame, and it gates the countdown in Update.
	/// </summary>
	private bool championChosen;

	/// <summary>
	/// Seconds to wait after a champion is chosen before loading. StartScene takes this value from
	/// the starting data.
	/// </summary>
	private float transitionTime;

	public void SetMeta(MetaManagerTitleScreen _meta)
	{
		meta = _meta;
	}

	public void StartScene()
	{
		GameObject sceneIntro = Resources.Load("Prefabs/SceneIntro") as GameObject;
		meta.managerSound.PlayMagic();
		Object.Instantiate(sceneIntro);
		titleScreenMenu.SetTitleMenu(championMenu, controllerDailyRunPanel, meta);
		championMenu.SetButtons(meta);
		meta.managerSound.PlayMusicTrack(musicPack);
		ShowBetaPopUp(meta.metaManagerAllScenes.isBeta);
		ShowDemoPopUp(meta.metaManagerAllScenes.isDemo);
		// Set right after the popup calls, and the flag lives on the cross-scene manager. Popups
		// can therefore show on the first visit to the title screen and are hidden on every later
		// one.
		meta.metaManagerAllScenes.supressPopups = true;
		if (meta.metaManagerAllScenes.isBeta || meta.metaManagerAllScenes.isDemo)
		{
			links.SetActive(true);
		}
		else
		{
			links.SetActive(false);
		}
		transitionTime = meta.metaManagerAllScenes.GetStartingData().transitionTimeBetweenScenes;
	}

	private void Update()
	{
		if (!championChosen)
		{
			return;
		}
		if (transitionTime > 0f)
		{
			transitionTime -= Time.deltaTime;
		}
		else
		{
			// The load is requested once the countdown reaches zero or below, so the wait can run
			// up to one frame past the set time.
			SceneLoader.LoadSceneFromName("BattleScene");
		}
	}

	public void ShowBetaPopUp(bool show)
	{
		// Suppression wins over the show argument, so the popup is hidden either way.
		if (meta.metaManagerAllScenes.supressPopups)
		{
			betaPopupObj.SetActive(false);
			return;
		}
		if (show)
		{
			betaPopupObj.SetActive(true);
			return;
		}
		betaPopupObj.SetActive(false);
	}

	public void ShowDemoPopUp(bool show)
	{
		if (meta.metaManagerAllScenes.supressPopups)
		{
			demoPopupObj.SetActive(false);
			return;
		}
		if (show)
		{
			demoPopupObj.SetActive(true);
			return;
		}
		demoPopupObj.SetActive(false);
	}

	public void OpenSteamStorePage()
	{
		MetaManagerAllScenes.OpenStoreLink();
	}

	public void OpenTwitter()
	{
		MetaManagerAllScenes.OpenTwitterLink();
	}

	public void OpenFeedbackSurvey()
	{
		MetaManagerAllScenes.OpenFeedbackLink(meta.metaManagerAllScenes.GetGameVersion());
	}

	public void StartNewGame(CSChampion champion, List<CSEquipment> relics, CCDailyRun dailyRun, bool isDailyRun)
	{
		if (champion == null)
		{
			return;
		}
		// The area reached in the previous run is copied to the account before runData is
		// replaced.
		if (meta.managerSave.s != null && meta.managerSave.s.runData != null)
		{
			meta.managerSave.s.accountData.areaReachedLastRun = meta.managerSave.s.runData.areaReached;
		}
		// The new run is stamped with the game version string, which includes any beta or demo
		// prefix.
		meta.managerSave.s.runData = new RunData(meta.metaManagerAllScenes.GetGameVersion());
		meta.managerSave.s.runData.isDailyRun = isDailyRun;
		meta.managerSave.s.runData.dailyRun = dailyRun;
		meta.managerSave.s.runData.gold = meta.metaManagerAllScenes.GetStartingData().startingGold;
		meta.managerSave.s.runData.champion = new CCChampion(champion);
		// Difficulty comes from the account's last selected level, so this call has to follow the
		// creation of the new RunData.
		SetDifficulty();
		if (relics != null)
		{
			foreach (CSEquipment relic in relics)
			{
				if (relic != null)
				{
					meta.managerSave.s.runData.relics.Add(new CCEquipment(relic));
				}
			}
		}
		// The chosen relics are added first, then the champion's starting equipment, each wrapped
		// in a new CCEquipment. Null relics are skipped.
		if (champion.GetStartingEquipment() != null)
		{
			meta.managerSave.s.runData.relics.Add(new CCEquipment(champion.GetStartingEquipment()));
		}
		meta.managerSound.PlayClick();
		// A daily run reports a daily-run start to analytics, and any other run reports a regular
		// start with the champion.
		if (dailyRun != null)
		{
			ManagerAnalytics.DailyRunStarted(dailyRun.GetDailyRunData(), meta.metaManagerAllScenes);
		}
		else
		{
			ManagerAnalytics.RunStarted(champion, meta.metaManagerAllScenes);
		}
		Object.Instantiate(Resources.Load("Prefabs/SceneOutro") as GameObject);
		meta.managerSound.PlayMagic();
		if (dailyRun == null)
		{
			Debug.Log(string.Format("[<color=green>START STANDARD GAME</color>] Run number = {0}, account number = {1}, rooms visited = {2}", meta.managerSave.s.runData.runNumber, meta.managerSave.s.accountData.accountNumber, meta.managerSave.s.accountData.roomsCompleted));
		}
		else
		{
			Debug.Log(string.Format("[<color=green>START DAILY RUN</color>] Daily run = {0}, seed = {1}", dailyRun.GetDailyRunData().GetDataID(), dailyRun.GetRandSeed()));
		}
		// Set last, so the countdown in Update starts only after the run is in the save.
		championChosen = true;
	}

	private void SetDifficulty()
	{
		meta.managerSave.s.runData.currentDifficulty = meta.managerSave.s.accountData.lastSelectedDifficultyLevel;
	}
}
