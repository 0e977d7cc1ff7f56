/*
 * Holds the managers shared by every scene and the build flags, and picks the starting data and
 * save file for the current build. LoadManagers finds each manager in the scene and then sets them
 * up in order. Steam and settings get this object, the random seed and localization are set, and
 * areas and assets get their data. Only after the save loads do the editor checks, tooltip and
 * sound settings run, because GetStartingData and the volume settings read the loaded account
 * data. The version, store, feedback and social-link helpers are static and need no instance.
 */
using TMPro;
using UnityEngine;

public class MetaManagerAllScenes : MonoBehaviour
{
	[Header("VERSION INFO")]
	public bool steamDebug;

	public bool isBeta;

	public bool isDemo;

	[HideInInspector]
	public bool supressPopups;

	[Header("DATA")]
	[SerializeField]
	private CSStartingData startingData;

	[SerializeField]
	private CSStartingData testingData;

	[SerializeField]
	private CSStartingData demoData;

	public ControllerToolTip tooltip;

	public TextMeshProUGUI versionDebug;

	[HideInInspector]
	public ManagerLocalization managerLocalization;

	[HideInInspector]
	public ManagerToolTip managerToolTip;

	[HideInInspector]
	public ManagerDebug managerDebug;

	[HideInInspector]
	public ManagerAreas managerAreas;

	[HideInInspector]
	public ManagerSave managerSave;

	[HideInInspector]
	public ManagerSound managerSound;

	[HideInInspector]
	public ManagerAssets managerAssets;

	[HideInInspector]
	public ManagerRandom managerRandom;

	[HideInInspector]
	public ManagerSettingsMenu managerSettingsMenu;

	[HideInInspector]
	public ManagerSteam managerSteam;

	[HideInInspector]
	public bool useTestUnits;

	public void LoadManagers()
	{
		// The cross-scene managers outlive scene loads, so the run they hold reaches the next scene.
		Object.DontDestroyOnLoad(gameObject);
		// Logging is on only in the editor, so player builds write no Unity log output.
		if (Application.isEditor)
		{
			Debug.unityLogger.logEnabled = true;
		}
		else
		{
			Debug.unityLogger.logEnabled = false;
		}
		managerLocalization = Object.FindObjectOfType<ManagerLocalization>();
		managerDebug = Object.FindObjectOfType<ManagerDebug>();
		managerAreas = Object.FindObjectOfType<ManagerAreas>();
		managerToolTip = Object.FindObjectOfType<ManagerToolTip>();
		managerSave = Object.FindObjectOfType<ManagerSave>();
		managerSound = Object.FindObjectOfType<ManagerSound>();
		managerAssets = Object.FindObjectOfType<ManagerAssets>();
		managerRandom = Object.FindObjectOfType<ManagerRandom>();
		managerSettingsMenu = Object.FindObjectOfType<ManagerSettingsMenu>();
		managerSteam = Object.FindObjectOfType<ManagerSteam>();
		managerSteam.SetMeta(this);
		managerSettingsMenu.SetMeta(this);
		managerRandom.SetSeedRandomly();
		managerLocalization.LoadLoc();
		managerAreas.SetMetaManager(this);
		managerAssets.SetData(this);
		// Has to come before ValidateDailyRuns and SetMusic, which read managerSave.s through
		// GetStartingData or the account data.
		managerSave.LoadGameData(this);
		if (Application.isEditor)
		{
			managerAssets.ValidateUnitDatas();
			GetStartingData().ValidateDailyRuns();
		}
		managerToolTip.SetToolTip(tooltip);
		managerSound.SetMusic(this);
		// The debug menu is optional, and SetData is called only when one exists in the scene.
		if (Object.FindObjectOfType<ManagerDebugMenu>())
		{
			Object.FindObjectOfType<ManagerDebugMenu>().SetData(this);
		}
		versionDebug.text = "";
		CheckForErrors();
	}

	private void CheckForErrors()
	{
		// When both flags are on, beta is turned off, so the build behaves as a demo from then on.
		if (isBeta && isDemo)
		{
			ManagerDebug.RecordError("Both beta and demo are toggled!");
			isBeta = false;
		}
	}

	private void Update()
	{
		// Holding V shows the version string, and releasing it clears the text.
		if (Input.GetKeyDown(KeyCode.V))
		{
			versionDebug.text = GetGameVersion();
		}
		if (Input.GetKeyUp(KeyCode.V))
		{
			versionDebug.text = "";
		}
	}

	public string GetGameVersion()
	{
		string gameVersion = Application.version;
		if (isBeta)
		{
			return "BETA_" + gameVersion;
		}
		if (isDemo)
		{
			return "DEMO_" + gameVersion;
		}
		return gameVersion;
	}

	public string GetSaveFileName()
	{
		// The editor and the demo each use their own save name, so neither shares a save file with
		// a regular build.
		if (Application.isEditor)
		{
			return "SavedRun_Editor_Save";
		}
		if (isDemo)
		{
			return "SavedRun_Demo_Save";
		}
		return "SavedRun_Save";
	}

	public CSStartingData GetStartingData()
	{
		// Testing data needs both the account flag and the editor. Demo data comes next, then the
		// main set. This reads managerSave.s.accountData, so it works only after LoadGameData.
		if (managerSave.s.accountData.useTestingData && Application.isEditor)
		{
			return testingData;
		}
		if (isDemo)
		{
			return demoData;
		}
		return startingData;
	}

	public static void QuitGame()
	{
		Application.Quit();
	}

	public static void OpenStoreLink()
	{
		Application.OpenURL("https://store.steampowered.com/app/YOUR_STEAM_APP_ID");
	}

	public static void OpenFeedbackLink(string gameVersion)
	{
		// Version and operating system are joined, and spaces become + for the prefilled form
		// field. For example, "1.2 - Windows 10" becomes "1.2+-+Windows+10".
		string formEntry = string.Format("{0} - {1}", gameVersion, SystemInfo.operatingSystem);
		formEntry = formEntry.Replace(" ", "+");
		Application.OpenURL("https://docs.google.com/forms/d/e/YOUR_FORM_ID/viewform?usp=pp_url&entry.YOUR_ENTRY_ID=" + formEntry);
	}

	public static void OpenTwitterLink()
	{
		Application.OpenURL("https://twitter.com/ExampleGameStudio");
	}
}
