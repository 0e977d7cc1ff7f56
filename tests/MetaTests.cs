/*
 * Checks boot, the title screen, run setup, daily runs, saving and continuing, the debug and
 * trailer tools, analytics reports and the data validators by driving the whole game through the
 * Play and Engine helpers. Each test starts the engine afresh with Play.Start, Play.NewRun or
 * Play.FirstBattle. It then feeds Play.Run a script of lines such as call, key, hold, release,
 * wait and show, and asserts on the text printed and on the objects found. Tests that read back a
 * save call Restart after the game has written one. Most tests end with Play.NoErrors.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Steamworks;
using UnityEngine;
using UnityEngine.Analytics;
using Xunit;

/// <summary>Boot, title screen, run setup, daily run, save and continue, and the meta and tooling jobs.</summary>
public class MetaTests
{
	/// <summary>The engine started again on the same save folder, as when the player quits and comes back.</summary>
	private static void Restart()
	{
		// Editor mode is cleared so that the restarted boot takes the non-editor paths; outside
		// the editor, for example, the debug menu removes itself. One frame is then run before the
		// caller looks at the title scene.
		Engine.editor = false;
		Engine.Start(Scenes.Title);
		Engine.Frame();
	}

	/// <summary>
	/// Looked up on each access rather than cached, so after Restart or Play.Start it gives the
	/// object of the new boot.
	/// </summary>
	private static MetaManagerAllScenes Meta => Play.Find<MetaManagerAllScenes>();

	/// <summary>What ManagerDebug.RecordError recorded: outside the editor it reports each error to analytics.</summary>
	private static string[] RecordedErrors()
	{
		// Keeps only the stub's in-memory analytics events named error and takes each one's
		// message entry. Tests that count these clear AnalyticsEvent.sent first.
		return AnalyticsEvent.sent.Where(e => e.name == "error").Select(e => (string)e.data["message"]).ToArray();
	}

	// ---- Jobs ----

	[Fact]
	public void BootLoadsTheAccountAndKeepsTheManagersAcrossSceneLoads()
	{
		Play.Start();
		MetaManagerAllScenes meta = Meta;
		// A fresh account has these seven units unlocked, compared in the account's own order;
		// entries that are not unlocked are filtered out first.
		Assert.Equal(new[] { "Knight", "Soldier", "Archer", "Squire", "Militia", "Hunter", "Scout" }, meta.managerSave.s.accountData.unlockedUnits.Where(u => u.isUnlocked).Select(u => u.idString));
		Assert.Equal("Counter", meta.managerLocalization.GetString("Counter"));
		// Loading the title scene again must keep the same manager and leave exactly one of it, so
		// a scene load neither destroys it nor adds a second one.
		SceneLoader.LoadSceneFromName(Scenes.Title);
		Engine.Frame();
		Assert.Same(meta, Play.Find<MetaManagerAllScenes>());
		Assert.Single(UnityEngine.Object.FindObjectsOfType<MetaManagerAllScenes>());
		Play.NoErrors();
	}

	[Fact]
	public void TheTitleScreenOffersNewGameAndDailyRunButNotContinueAndOpensItsLinks()
	{
		Play.Start();
		ControllerTitleScreenMenu menu = Play.Find<ControllerTitleScreenMenu>();
		Assert.Equal(ButtonAnimations.ButtonState.Normal, menu.newGameButton.buttonState);
		Assert.Equal(ButtonAnimations.ButtonState.Normal, menu.dailyRunButton.buttonState);
		// Continue is disabled because a fresh start has no saved run;
		// ARunSavedOnLeavingARoomContinuesAfterARestart checks the enabled case.
		Assert.Equal(ButtonAnimations.ButtonState.Disabled, menu.continueButton.buttonState);
		Assert.False(Play.Find<ManagerTitleScreen>().links.activeSelf);
		// A beta or a demo build shows the links.
		Meta.isBeta = true;
		// The title scene is reloaded after the flag is set. The link calls then print through the
		// stub's Application.OpenURL, so the asserts read the printed lines.
		SceneLoader.LoadSceneFromName(Scenes.Title);
		Engine.Frame();
		string shown = Play.Run("call ManagerTitleScreen.OpenSteamStorePage\ncall ManagerTitleScreen.OpenTwitter\ncall ManagerTitleScreen.OpenFeedbackSurvey");
		Assert.Contains("Open URL: https://store.steampowered.com/", shown);
		Assert.Contains("Open URL: https://twitter.com/", shown);
		// The feedback link embeds the version with the BETA_ prefix, the same text
		// HoldingVShowsTheVersion finds on screen.
		Assert.Contains("viewform?usp=pp_url&entry.YOUR_ENTRY_ID=BETA_" + Application.version + "+-+", shown);
		Play.NoErrors();
	}

	[Fact]
	public void AChampionAndAnEasierDifficultyStartARunInTheBattleScene()
	{
		Play.Start();
		// One script does the following: a new game, one difficulty step down, a show of every
		// champion card, then choosing and confirming the default champion and waiting for the
		// battle scene.
		string shown = Play.Run("call ControllerTitleScreenMenu.StartNewGame\ncall ControllerChampionMenu.DecrementDifficulty\nshow\ncall ControllerButtonChooseChampion.ChooseChampion\ncall ControllerChampionMenu.ConfirmChampionChoice\nwait 3");
		Assert.Contains("newGameText: EASY", shown);
		Assert.Contains("championName: THE KNIGHT", shown);
		// Three champions, each on a card with one of three starting relics.
		Assert.Contains("championName: THE RANGER", shown);
		Assert.Contains("championName: THE WARDEN", shown);
		Assert.Contains("relicName: AEGIS", shown);
		Assert.Contains("relicName: WAR HORN", shown);
		Assert.Equal(Scenes.Battle, Engine.sceneName);
		Assert.Equal("Champ_Knight", Play.RunData.champion.dataID);
		// After the single decrement the run stores difficulty 0, which the menu shows as EASY.
		Assert.Equal(0, Play.RunData.currentDifficulty);
		Assert.Equal(5, Play.RunData.gold);
		Assert.Equal(new[] { "Relic_Banner" }, Play.RunData.relics.Select(r => r.GetEquipmentData().GetDataID()));
		Play.NoErrors();
	}

	[Fact]
	public void TheDailyRunShowsTheDaysChallengeCountsDownAndStartsIt()
	{
		Play.Start();
		// Before the title menu opens the panel, its start button is not interactable, so the call
		// line prints a message starting with ? instead of running the method.
		Assert.Contains("? the button of ControllerDailyRunPanel.StartDailyRun is not interactable", Play.Run("call ControllerDailyRunPanel.StartDailyRun"));
		Play.Run("call ControllerTitleScreenMenu.StartDailyRun");
		ControllerDailyRunPanel panel = Play.Find<ControllerDailyRunPanel>();
		string clock = panel.timeLeft.text;
		// Waiting a little over a second must change the countdown text, so the clock is updated
		// while the panel is open.
		string shown = Play.Run("wait 1.1\nshow");
		int day = ManagerResources.GetDay(Meta);
		// The banner's number is the day count from ManagerResources.GetDay, the same value the
		// started run records.
		Assert.Contains("banner: DAILY CHALLENGE #" + day, shown);
		Assert.Contains("runTitle: The Frail March", shown);
		Assert.Contains("curseTitle: Curse of Frailty", shown);
		Assert.Contains("bestScore: BEST SCORE: 0", shown);
		Assert.NotEqual(clock, panel.timeLeft.text);
		Play.Run("call ControllerDailyRunPanel.StartDailyRun\nwait 3");
		Assert.Equal(Scenes.Battle, Engine.sceneName);
		Assert.True(Play.RunData.IsDailyRun());
		Assert.Equal(day, Play.RunData.dailyRun.GetDay());
		// The daily run's curse is held as a relic and comes before the champion's starting relic.
		Assert.Equal(new[] { "Curse_Frailty", "Relic_Banner" }, Play.RunData.relics.Select(r => r.GetEquipmentData().GetDataID()));
		Play.NoErrors();
	}

	[Fact]
	public void ARunSavedOnLeavingARoomContinuesAfterARestart()
	{
		Play.NewRun();
		// Changing room saves the run, and the save message appears in the show output.
		string shown = Play.Run("call ControllerButtonNextRoom.ChangeRoom\nwait 3\nshow");
		Assert.Contains("gameSavedText: Game saved", shown);
		int runNumber = Play.RunData.runNumber;
		Restart();
		ControllerTitleScreenMenu menu = Play.Find<ControllerTitleScreenMenu>();
		Assert.Equal(ButtonAnimations.ButtonState.Normal, menu.continueButton.buttonState);
		Play.Run("call ControllerTitleScreenMenu.ContinueSavedGame\nwait 3");
		Assert.Equal(Scenes.Battle, Engine.sceneName);
		Assert.Equal(runNumber, Play.RunData.runNumber);
		// The continued run has one room completed and stands in a battle room, as it did when
		// saved.
		Assert.Equal(1, Play.RunData.roomsCompletedInCurrentArea);
		Assert.Equal(CSMapEntity.Type.Battle, Play.Battle.managerAreas.GetCurrentEntity().entityType);
		Play.NoErrors();
	}

	[Fact]
	public void AClosedTutorialTipStaysDismissedInTheNextBattleAfterARestart()
	{
		Play.FirstBattle();
		ControllerTutorialTextPanel tips = Play.Find<ControllerTutorialTextPanel>();
		Assert.StartsWith("Drag your units", tips.text.text);
		Play.Run("call ControllerTutorialTextPanel.ClosePanel");
		Assert.False(tips.panelObj.activeSelf);
		Play.WinBattle();
		Play.Run("call ControllerButtonNextRoom.ChangeRoom\nwait 5");
		Restart();
		// Continue in the campfire, then on through the item room to the boss battle.
		string shown = Play.Run("call ControllerTitleScreenMenu.ContinueSavedGame\nwait 5\ncall ControllerButtonNextRoom.ChangeRoom\nwait 5\ncall ControllerButtonNextRoom.ChangeRoom\nwait 5\nkey Space\nwait 3\nshow");
		Assert.Equal(CSMapEntity.Type.Battle, Play.Battle.managerAreas.GetCurrentEntity().entityType);
		// A later tip appears in the next battle while the closed first tip does not come back, so
		// the dismissal outlived both the save and the restart.
		Assert.Contains("Hold A to see the attack order.", shown);
		Assert.DoesNotContain("Drag your units", shown);
		Play.NoErrors();
	}

	[Fact]
	public void TheChampionSceneShowsOneOfItsQuotes()
	{
		Play.Start(Scenes.Champion);
		ManagerChampionGameScreen screen = Play.Find<ManagerChampionGameScreen>();
		ManagerLocalization loc = Play.Find<ManagerLocalization>();
		Assert.Contains("quoteText: " + screen.quoteText.text, Play.Run("show"));
		// The quote on screen must be the localized text of one of the screen's quote IDs.
		Assert.Contains(screen.quoteText.text, screen.quoteLocIds.Select(loc.GetString));
		Play.NoErrors();
	}

	[Fact]
	public void HoldingVShowsTheVersion()
	{
		Play.Start();
		// Holding V adds the version as its own line and releasing V removes it; with the beta
		// flag the same line gets the BETA_ prefix.
		Assert.Contains("VersionText: " + Application.version + "\n", Play.Run("hold V\nshow"));
		Assert.DoesNotContain("VersionText", Play.Run("release V\nshow"));
		Meta.isBeta = true;
		Assert.Contains("VersionText: BETA_" + Application.version + "\n", Play.Run("hold V\nshow"));
		Play.NoErrors();
	}

	[Fact]
	public void DInTheEditorTogglesTheDebugMenuWhoseButtonsUnlockAndDeleteTheSave()
	{
		Play.Start(editor: true);
		// In the editor, D opens the debug menu, whose unlocked-units text gives the count and
		// then each name; a second D closes it again.
		Assert.Contains("unlockedUnitsText: 7:  / Knight / Soldier / Archer / Squire / Militia / Hunter / Scout / \n", Play.Run("key D\nshow"));
		Assert.DoesNotContain("unlockedUnitsText", Play.Run("key D\nshow"));
		string save = SaveGameSystem.GetSavePath(Meta.GetSaveFileName());
		int account = Meta.managerSave.s.accountData.accountNumber;
		// D reopens the menu. Unlocking all units writes the save file, and deleting the account
		// data removes that file and replaces the account with a new number.
		Play.Run("key D\ncall ManagerDebugMenu.UnlockAllUnits");
		Assert.True(File.Exists(save));
		Play.Run("call ManagerDebugMenu.DeleteAccountData\nwait 0.1");
		Assert.False(File.Exists(save));
		Assert.NotEqual(account, Meta.managerSave.s.accountData.accountNumber);
		Play.NoErrors();
		// Outside the editor the menu removes itself.
		Play.Start();
		Assert.Null(Play.Find<ManagerDebugMenu>());
	}

	[Fact]
	public void WinningABattleUnlocksItsAchievementAndTheDebugKeysUnlockAndRelock()
	{
		Play.Start();
		// With steamDebug on, P unlocks one achievement and O clears it, which leaves the stub's
		// achieved list empty again.
		Meta.steamDebug = true;
		Assert.Contains("Achievement unlocked: ACHIEVEMENT_THARDORIC\n", Play.Run("key P"));
		Assert.Contains("Achievement cleared: ACHIEVEMENT_THARDORIC\n", Play.Run("key O"));
		Assert.Empty(SteamUserStats.achieved);
		Play.FirstBattle();
		// Four presses of Space, each followed by fifteen seconds, are enough for the first battle
		// to be won; the win unlocks its achievement.
		Assert.Contains("Achievement unlocked: ACHIEVEMENT_FIRSTBATTLE\n", Play.Run("key Space\nwait 15\nkey Space\nwait 15\nkey Space\nwait 15\nkey Space\nwait 15"));
		Play.NoErrors();
	}

	[Fact]
	public void TheTrailerSceneHidesTheCursorAndSpaceCyclesItsShots()
	{
		// The trailer scene hides the cursor as it starts. Show prints only the active shot, and
		// Space moves on to the next one.
		Play.Start(Scenes.Trailer);
		Assert.False(Cursor.visible);
		Assert.Equal("shot0: Shot 1\n--\n", Play.Run("show"));
		Assert.Equal("shot1: Shot 2\n--\n", Play.Run("key Space\nwait 0.5\nshow"));
		Play.NoErrors();
	}

	[Fact]
	public void StartingARunAndAnErrorAreReportedToAnalytics()
	{
		AnalyticsEvent.sent.Clear();
		Play.Start();
		Play.Run("call ControllerTitleScreenMenu.StartNewGame\ncall ControllerButtonChooseChampion.ChooseChampion\ncall ControllerChampionMenu.ConfirmChampionChoice");
		// The run-start event carries the chosen champion's data ID.
		Assert.Contains(AnalyticsEvent.sent, e => e.name == "runstarted" && (string)e.data["champion_id"] == "Champ_Knight");
		ManagerDebug.RecordError(new string('x', 100));
		// The 100-character message is reported cut to its first 80 characters.
		Assert.Equal(new[] { new string('x', 80) }, RecordedErrors());
		Play.NoErrors();
	}

	[Fact]
	public void TheEditorWritesTheUnitBalanceSheetAndABuildDoesNot()
	{
		Play.Start();
		// A build start writes no balance sheet. An editor start writes unitData.csv under
		// Application.dataPath, with a header row followed by one row per unit.
		Assert.False(File.Exists(Path.Combine(Application.dataPath, "unitData.csv")));
		Play.Start(editor: true);
		string[] lines = File.ReadAllLines(Path.Combine(Application.dataPath, "unitData.csv"));
		Assert.Equal("ID,NAME,CLASS,TYPE,MAXHP,SPEED,DAMAGE,ATTACKSFROM,SPECIAL,INNLEVEL,HP0,HP1,HP2,HP3,HP4,HP5,", lines[0]);
		Assert.Contains("Archer,ARCHER,Archer,Human,3,1,1,Middle,Stuns its target.,1,3,3,3,3,3,3,", lines);
		// Seventeen lines in all, the header plus sixteen others.
		Assert.Equal(17, lines.Length);
		Play.NoErrors();
	}

	[Fact]
	public void TheTrailerHelpersHideTheCursorAndCycleTheirObjectsAfterSpace()
	{
		// Cursor.visible is a static field of the stub, so it is reset here in case an earlier
		// test left it false.
		Cursor.visible = true;
		Play.Start();
		GameObject trailer = new GameObject("Trailer");
		trailer.AddComponent<TrailerHideCursor>();
		TrailerShowcase showcase = trailer.AddComponent<TrailerShowcase>();
		showcase.gameObjects = Enumerable.Range(0, 3).Select(i => new GameObject("Shot" + i)).ToList();
		// The cursor is already hidden right after the component is added, before any frame has
		// run.
		Assert.False(Cursor.visible);
		Play.Run("wait 0.5");
		// At first every object is active. Half a second after Space, only the second one is; 0.4
		// s later the third one takes over without another key press.
		Assert.All(showcase.gameObjects, g => Assert.True(g.activeSelf));
		Play.Run("key Space\nwait 0.5");
		Assert.Equal(new[] { false, true, false }, showcase.gameObjects.Select(g => g.activeSelf));
		Play.Run("wait 0.4");
		Assert.Equal(new[] { false, false, true }, showcase.gameObjects.Select(g => g.activeSelf));
		Play.NoErrors();
	}

	// ---- Rules ----

	[Fact]
	public void ASavedRunAndAccountLoadBackAsTheGameSavedThem()
	{
		Play.NewRun();
		Play.Run("call ControllerButtonNextRoom.ChangeRoom\nwait 3");
		MetaManagerAllScenes meta = Meta;
		string file = meta.GetSaveFileName();
		// The save written on the room change is read straight from disk rather than through the
		// managers.
		SavedData loaded = SaveGameSystem.LoadGame(file);
		Assert.Equal(meta.managerSave.s.accountData.accountNumber, loaded.accountData.accountNumber);
		Assert.Equal(meta.managerSave.s.runData.runNumber, loaded.runData.runNumber);
		Assert.Equal("Knight", loaded.runData.champion.GetUnit().GetLocID());
		Assert.Equal(new[] { "Knight", "Soldier" }, loaded.runData.partyUnits.Select(u => u.GetLocID()));
		// The first map room's entity and the first visited room load as one shared object, not
		// two equal copies.
		Assert.Same(loaded.runData.areaMap.rooms[0].roomEntity, loaded.runData.visitedRooms[0]);
		// The loaded data is put back and saved under another name; both files must have the same
		// text, so a load followed by a save changes nothing.
		meta.managerSave.s = loaded;
		SaveGameSystem.SaveGame("Copy");
		Assert.Equal(File.ReadAllText(SaveGameSystem.GetSavePath(file)), File.ReadAllText(SaveGameSystem.GetSavePath("Copy")));
		// A name with no file behind it loads as null.
		Assert.Null(SaveGameSystem.LoadGame("NoSuchSave"));
	}

	[Fact]
	public void ALostRunIsDroppedOnLoadAndTheAccountKept()
	{
		Play.NewRun();
		MetaManagerAllScenes meta = Meta;
		int account = meta.managerSave.s.accountData.accountNumber;
		// The run is marked lost and saved. After the restart the run is gone, the account number
		// is kept, and Continue is disabled.
		meta.managerSave.s.runData.runWasLost = true;
		SaveGameSystem.SaveGame(meta.GetSaveFileName());
		Restart();
		Assert.Null(Meta.managerSave.s.runData);
		Assert.Equal(account, Meta.managerSave.s.accountData.accountNumber);
		Assert.Equal(ButtonAnimations.ButtonState.Disabled, Play.Find<ControllerTitleScreenMenu>().continueButton.buttonState);
		Play.NoErrors();
	}

	[Fact]
	public void TheDailyRunDayCountsFromTheEpochAndTheScheduleRepeats()
	{
		Play.Start();
		CSStartingData startingData = Meta.GetStartingData();
		// Here the override is set outside the editor and has no effect: the day is the whole
		// number of days since a fixed UTC start time, truncated.
		startingData.overRideDay = 5;
		Assert.Equal((int)(DateTime.UtcNow - new DateTime(2020, 12, 18, 9, 0, 0, DateTimeKind.Utc)).TotalDays, ManagerResources.GetDay(Meta));
		CSDailyRunSchedule schedule = (CSDailyRunSchedule)Resources.Load("Data/Schedules/DRS_Main");
		CSDailyRun first = schedule.schedule[0];
		CSDailyRun second = new CSDailyRun();
		// With two entries in the schedule, days 0 and 4 give the first and day 3 the second, so
		// the schedule wraps around.
		schedule.schedule.Add(second);
		Assert.Same(first, startingData.GetDailyRun(0));
		Assert.Same(second, startingData.GetDailyRun(3));
		Assert.Same(first, startingData.GetDailyRun(4));
		// The editor's day override.
		Play.Start(editor: true);
		Meta.GetStartingData().overRideDay = 5;
		// In the editor the override replaces the computed day.
		Assert.Equal(5, ManagerResources.GetDay(Meta));
	}

	[Fact]
	public void TheSameDailyRunGivesTheSameMap()
	{
		// Each call starts the game anew and starts the daily run. It then lists every map entity
		// behind every door together with its random seed.
		List<(string, int)> Map()
		{
			Play.Start();
			Play.Run("call ControllerTitleScreenMenu.StartDailyRun\ncall ControllerDailyRunPanel.StartDailyRun\nwait 2.5");
			return Play.RunData.areaMap.rooms.SelectMany(r => r.doorOptions).SelectMany(d => d.mapEntities).Select(e => (e.dataID, e.GetRandSeed())).ToList();
		}
		List<(string, int)> map = Map();
		// The first entity's seed is the daily run's own seed, and a second start gives the same
		// list, so the map follows from the day's run alone.
		Assert.Equal(Play.RunData.dailyRun.GetRandSeed(), map[0].Item2);
		Assert.Equal(map, Map());
		Play.NoErrors();
	}

	[Fact]
	public void TheDifficultyStepsWithinTheUnlockedAndTheDefinedLevels()
	{
		Play.Start();
		MetaManagerAllScenes meta = Meta;
		AccountData account = meta.managerSave.s.accountData;
		// A fresh account has two levels unlocked, and asking for 1 gives 1. With five unlocked,
		// asking for 4 gives 2, the highest level defined (Diff_2), so the smaller of the two
		// limits caps the choice. Asking for -9 gives 0. With none unlocked, asking for 1 leaves
		// 0.
		Assert.Equal(2, account.difficultyLevelsUnlocked);
		ManagerDifficulty.ChangeSelectedDifficulty(1, meta);
		Assert.Equal(1, ManagerDifficulty.GetSelectedDifficultyLevel(meta));
		account.difficultyLevelsUnlocked = 5;
		ManagerDifficulty.ChangeSelectedDifficulty(4, meta);
		Assert.Equal(2, ManagerDifficulty.GetSelectedDifficultyLevel(meta));
		Assert.Equal("Diff_2", ManagerDifficulty.GetSelectedDifficultyData(meta).GetLocID());
		ManagerDifficulty.ChangeSelectedDifficulty(-9, meta);
		Assert.Equal(0, ManagerDifficulty.GetSelectedDifficultyLevel(meta));
		account.difficultyLevelsUnlocked = 0;
		ManagerDifficulty.ChangeSelectedDifficulty(1, meta);
		Assert.Equal(0, ManagerDifficulty.GetSelectedDifficultyLevel(meta));
	}

	[Fact]
	public void LocalizationExpandsKeywordsCaretsAndNewlinesAndReturnsAMissingKeyAsIs()
	{
		AnalyticsEvent.sent.Clear();
		Play.Start();
		ManagerLocalization loc = Play.Find<ManagerLocalization>();
		// GetString expands a keyword such as the start-of-battle trigger into text, and the
		// tooltip lookup lists the ID of each keyword found in the string.
		Assert.Equal("Start of battle: summons a Goblin.", loc.GetString("Warlord_Special"));
		Assert.Equal(new[] { "StartOfBattle_TT" }, loc.GetToolTipLocIDsFromString("Warlord_Special"));
		Assert.Equal(new[] { loc.GetBattleTriggerToolTipLocID(CCBattleTrigger.Trigger.EndOfRound) }, loc.GetToolTipLocIDsFromString("Warlord_Smash"));
		Assert.Equal("Arrange your party, then press Attack.", loc.GetString("Planning_Description"));
		// The stored string holds a literal backslash and n, which GetString turns into a real
		// newline.
		loc.loc["Two_Lines"] = @"One\nTwo";
		Assert.Equal("One\nTwo", loc.GetString("Two_Lines"));
		Assert.Equal("No_Such_Key", loc.GetString("No_Such_Key"));
		// The missing key above came back unchanged and recorded no error; a language that LoadLoc
		// cannot find gives null and records exactly one.
		Assert.Empty(RecordedErrors());
		Assert.Null(LoadLocalization.LoadLoc("Localization/Localization_Main", "fra"));
		Assert.Equal(new[] { "Localization ID 'fra' was not found in Localization/Localization_Main" }, RecordedErrors());
	}

	[Fact]
	public void ValidateUnitDataPassesTheShippedUnitsAndNamesWhatIsWrong()
	{
		Play.Start();
		ManagerLocalization loc = Play.Find<ManagerLocalization>();
		CSUnitData soldier = (CSUnitData)Resources.Load("Data/Units/Soldier");
		// The shipped Soldier passes. Clearing its attack's sequence and setting a wrong XP cap
		// through reflection each add their own reason.
		Assert.True(ValidateUnitData.Validate(soldier, loc).isValid);
		Assert.Contains("Missing unit data", ValidateUnitData.Validate(null, loc).GetReasons());
		soldier.GetAttack().attackActionSequence = null;
		Play.SetField(soldier, "xpForNextLevel", 2);
		CCValidateReason reason = ValidateUnitData.Validate(soldier, loc);
		Assert.False(reason.isValid);
		Assert.Contains("incorrect XP cap (Soldier)", reason.GetReasons());
		Assert.Contains("Attack (Attack_Slash) is missing a action sequence", reason.GetReasons());
		// A copied asset left with the loc ID of the one it was copied from.
		Play.SetField(Resources.Load("Data/Units/Knight"), "locID", "Soldier");
		Assert.Contains("Filename / loc ID mismatch (Soldier)", ValidateUnitData.Validate(soldier, loc).GetReasons());
	}

	[Fact]
	public void ValidateDailyRunPassesTheShippedRunAndNamesWhatIsMissing()
	{
		Play.Start();
		ManagerLocalization loc = Play.Find<ManagerLocalization>();
		CSDailyRun dailyRun = (CSDailyRun)Resources.Load("Data/DailyRun/DR_1");
		Assert.True(ValidateDailyRun.Validate(dailyRun, loc).isValid);
		Assert.Contains("Missing daily run data", ValidateDailyRun.Validate(null, loc).GetReasons());
		loc.loc.Remove("DR_1_Description");
		dailyRun.startingChampions.Clear();
		CCValidateReason reason = ValidateDailyRun.Validate(dailyRun, loc);
		Assert.False(reason.isValid);
		// The reasons come in the order the checks run, each with a red dash prefix; the removed
		// description gives the localization reason.
		Assert.Equal(new[] { "<color=red> - </color> Missing localization entry!", "<color=red> - </color> No starting hero!" }, reason.GetReasonList());
		dailyRun.startingParty.Clear();
		Assert.Contains("No starting party", ValidateDailyRun.Validate(dailyRun, loc).GetReasons());
	}

	[Fact]
	public void ValidateAreaPassesTheShippedAreaAndNamesWhatIsWrong()
	{
		Play.Start();
		ManagerLocalization loc = Play.Find<ManagerLocalization>();
		CSArea area = (CSArea)Resources.Load("Data/Areas/Area_1");
		Assert.True(ValidateArea.Validate(area, loc).isValid);
		Assert.Contains("Missing area data", ValidateArea.Validate(null, loc).GetReasons());
		CSMapEntityGroup group = area.mapEntitiesGroups[0];
		// Removing the group's boss, renaming the boss asset's data ID and removing the area's
		// title string each give their own reason. The mismatch names the asset path with the new
		// ID, and the missing string is also listed separately.
		group.boss = null;
		((CSMapEntity)Resources.Load("Data/MapEntities/ME_Boss")).dataID = "ME_Other";
		loc.loc.Remove("Area_1_Title");
		CCValidateReason reason = ValidateArea.Validate(area, loc);
		Assert.False(reason.isValid);
		Assert.Contains("has no boss", reason.GetReasons());
		Assert.Contains("filename / data ID mismatch (Data/MapEntities/ME_Other)", reason.GetReasons());
		Assert.Equal(new[] { "Area_1_Title" }, reason.GetMissingStringsList());
		area.mapEntitiesGroups.Clear();
		Assert.Contains("has no map entity groups", ValidateArea.Validate(area, loc).GetReasons());
	}

	[Fact]
	public void TheShippedDataPassesTheGamesValidators()
	{
		AnalyticsEvent.sent.Clear();
		Play.Start();
		MetaManagerAllScenes meta = Meta;
		// The game's own validators run over the shipped units, daily runs and areas; any failure
		// would show up among the recorded error events.
		meta.managerAssets.ValidateUnitDatas();
		meta.GetStartingData().ValidateDailyRuns();
		meta.GetStartingData().ValidateAreas(meta);
		Assert.Empty(RecordedErrors());
		Play.NoErrors();
	}
}
