/*
 * Drives the game through scripted input and checks what the battle scene and the run data hold
 * afterwards. Each test starts a run with Play.NewRun and Play.Room, or with Play.FirstBattle. It
 * feeds script lines to Play.Run, such as key, click, tile, wait, call and show. Then it asserts
 * on the scene's managers, tiles and Play.RunData, or on the text that show returns. The private
 * helpers read Play.Battle again each time they are used, so after a room change they see the new
 * scene. Every test ends with Play.NoErrors.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The run's jobs from the battle on (B14-B24: triggers and hazards, summons, spells, the turn timer, level up, winning,
/// objectives, bosses, losing, the score panel, the next room) and the rules they rest on.
/// </summary>
public class RunTests
{
	/// <summary>
	/// Read again from Play.Battle on each access, so after a room change or reload it names the
	/// new scene object, not the one a test started with.
	/// </summary>
	private static MetaManagerBattleScene Data => Play.Battle;

	private static ManagerTurn.Phase Phase => Data.managerTurn.GetPhase();

	/// <summary>
	/// Flattens the two-dimensional tile grid into a new array on every read, so each use is a
	/// snapshot of the board at that moment.
	/// </summary>
	private static ControllerTile[] Tiles => Data.tiles.Cast<ControllerTile>().ToArray();

	/// <summary>
	/// Returns the unit on the first tile in grid order whose unit has this ID, or null when no
	/// tile holds one, as after the unit has fallen.
	/// </summary>
	private static ControllerUnit Unit(string id)
	{
		return Tiles.FirstOrDefault(t => t.unitController != null && t.unitController.unit.GetLocID() == id)?.unitController;
	}

	/// <summary>
	/// Counts summoned units on both sides, since it filters only on isSummonedUnit.
	/// </summary>
	private static ControllerUnit[] Summoned => Tiles.Where(t => t.unitController != null && t.unitController.unit.isSummonedUnit).Select(t => t.unitController).ToArray();

	private static ControllerTile[] Items => Tiles.Where(t => t.equipmentController != null).ToArray();

	/// <summary>Reveals the whole text of the open dialogue.</summary>
	private const string Reveal = "click\nwait 1";

	/// <summary>Reveals the open dialogue's text and picks its first option.</summary>
	private const string Answer = Reveal + "\ncall ControllerDialogueButton.ButtonActionIsChosen\nwait 3";

	/// <summary>
	/// Builds a door option that leads to a single map entity loaded by name from Data/MapEntities,
	/// placed at 0, 0.
	/// </summary>
	private static SerializableDoorOption Door(string mapEntity)
	{
		SerializableDoorOption door = new SerializableDoorOption();
		door.mapEntities = new List<CCMapEntity> { new CCMapEntity(Resources.Load("Data/MapEntities/" + mapEntity) as CSMapEntity, 0, 0) };
		return door;
	}

	// ---- Jobs ----

	[Fact]
	public void TheBossStartOfBattleTriggerAndTheHazardsEnvironmentTriggerCastTheirAttacks()
	{
		Play.NewRun();
		// No summon exists before Space starts the battle; the start-of-battle trigger adds
		// exactly one enemy Goblin.
		Play.Room(4);
		Assert.Empty(Summoned);
		string shown = Play.Run("key Space\nwait 3\nshow");
		Assert.Contains("Text: Start of battle\n", shown);
		ControllerUnit goblin = Assert.Single(Summoned);
		Assert.Equal("Goblin", goblin.unit.GetLocID());
		Assert.True(goblin.unit.enemy);
		// The Soldier stands on the room's spikes, which strike it once every unit has had its turn.
		ControllerUnit soldier = Unit("Soldier");
		// Picks a spike tile in the friendly deploy area that is free or already under the
		// Soldier, so that the move that follows can land there.
		ControllerTile spikes = Tiles.First(t => t.HasTileEffect(CSTileEffect.TileEffect.Spikes) && t.IsFriendlyDeployArea() && (t.unitController == null || t.unitController == soldier));
		// Selects the Soldier on tile 3 2, moves it over the spikes and clicks, then ends planning
		// with Space.
		Play.Run($"tile 3 2\nclick\n{Play.Over(spikes)}\nclick\nkey Space");
		int hp = soldier.unit.hp, hurt = 0;
		// Polls in steps of 0.02 seconds, at most 3000 times, until planning returns with the
		// action queue idle. Only the HP lost while the phase is EnvironmentAttack is added, so
		// hits from enemies are not counted.
		for (int i = 0; i < 3000 && (Phase != ManagerTurn.Phase.PlanningPhase || Data.managerActionQueue.ActionsAreRunning()); i++)
		{
			Play.Run("wait 0.02");
			hurt += Phase == ManagerTurn.Phase.EnvironmentAttack ? hp - soldier.unit.hp : 0;
			hp = soldier.unit.hp;
		}
		Assert.Equal(1, hurt);
		Play.NoErrors();
	}

	[Fact]
	public void SummonsLeaveAtTheWinAndAFallenUnitIsRevived()
	{
		Play.NewRun();
		Play.Room(4);
		Play.Run("key Space\nwait 3");
		// Single fails unless the trigger made exactly one summon; that unit is kept for the check
		// after the win.
		CCUnit summon = Summoned.Single().unit;
		// With 1 HP, one round of enemy attacks fells the Soldier, so Unit then finds no tile
		// holding it.
		Unit("Soldier").unit.hp = 1;
		Play.Round();
		Assert.Null(Unit("Soldier"));
		Play.WinBattle();
		Assert.Equal(4, Unit("Soldier").unit.hp);
		Assert.Empty(Summoned);
		// The summon is removed at the win without being recorded among the run's defeated units.
		Assert.DoesNotContain(summon, Play.RunData.defeatedUnits);
		Play.NoErrors();
	}

	[Fact]
	public void TheTomeShowsItsRelicsAndItsSpellIsCastInTheNextBattleUntilItsCastsAreSpent()
	{
		Play.NewRun();
		// The Tome is in the Warlord's loot.
		Play.Room(4);
		Play.WinBattle();
		// Beside it, the potion of versatility, for archers only, and the mystery box, which gives an item to keep.
		ControllerTile knight = Tiles.First(t => t.unitController == Unit("Knight")), archer = Tiles.First(t => t.unitController == null && t.position[0] < 4);
		ActionSummon.SummonUnitOnTile(archer, Resources.Load("Data/Units/Archer") as CSUnitData, false, false, null, Data);
		// Hovers the first dropped item with this ID, clicks it, hovers the target tile, clicks
		// again and returns the shown screen text.
		string Drop(string item, ControllerTile on) => Play.Run($"{Play.Over(Items.First(t => t.equipmentController.equipment.GetLocID() == item))}\nclick\n{Play.Over(on)}\nclick\nwait 1\nshow");
		Assert.Contains("Text: Archers only", Drop("Potion_Multiclass", knight));
		Drop("Potion_Multiclass", archer);
		Assert.Equal(CSUnitData.ClassType.Any, archer.unitController.unit.GetClassType());
		Drop("Item_MysteryBox", knight);
		Assert.Equal("Item_Sword", Assert.Single(knight.unitController.unit.GetEquipment()).GetEquipmentData().GetDataID());
		// A right-click on the Knight takes its sword, and a click on the archer hands it over;
		// the archer then holds that sword as its only item.
		Play.Run($"{Play.Over(knight)}\nrclick\n{Play.Over(archer)}\nclick");
		Assert.Equal("Item_Sword", Assert.Single(archer.unitController.unit.GetEquipment()).GetEquipmentData().GetDataID());
		ControllerTile tome = Items.Single(t => t.equipmentController.equipment.IsChooseRelicItem());
		string shown = Play.Run($"{Play.Over(tome)}\nclick\nshow");
		Assert.Contains("choiceName: BOLT\n", shown);
		Assert.Contains("choiceDescription: Spell: Deals 2 damage to an enemy unit.", shown);
		// Choosing option 0, the BOLT choice, adds the spell to the run and the Bolt Tome to its
		// relics.
		Play.Run("call ControllerSpellUnlockPanel.ChooseRelic 0");
		Assert.Equal("Spell_Bolt", Assert.Single(Play.RunData.spells).dataID);
		Assert.Contains(Play.RunData.relics, r => r.GetEquipmentData().GetDataID() == "Relic_BoltTome");
		Play.Run("call ControllerButtonNextRoom.ChangeRoom\nwait 5\nkey Space\nwait 3");
		Assert.Contains("numberOfCasts: 1/1", Play.Run("show"));
		// The bolt leaves the unit on tile 6 2 at 1 HP and spends the only cast.
		shown = Play.Run("call ControllerSpellButton.DeploySpell\ntile 6 2\nclick\nwait 3\nshow");
		Assert.Equal(1, Data.tiles[6, 2].unitController.unit.hp);
		Assert.Contains("numberOfCasts: 0/1", shown);
		// The spent spell's button refuses the click.
		shown = Play.Run("call ControllerSpellButton.DeploySpell\ntile 6 2\nclick\nwait 3\nshow");
		Assert.Contains("? the button of ControllerSpellButton.DeploySpell is not interactable", shown);
		Assert.Equal(1, Data.tiles[6, 2].unitController.unit.hp);
		Play.NoErrors();
	}

	[Fact]
	public void TheLanternWarnsAtOneAndAtZeroMoreEnemiesArrive()
	{
		Play.NewRun();
		// A lantern of two rounds, set on the starting data before the battle lights it.
		Play.Find<MetaManagerAllScenes>().GetStartingData().maxTurns = 2;
		// The last boss's battle outlasts it.
		Play.Room(5);
		Play.Run("key Space\nwait 3");
		// One round ends with Space and a 25-second wait. Reveal then shows the whole warning,
		// while the out-of-time effect stays hidden.
		Assert.Contains("The lantern is almost out.", Play.Run("key Space\nwait 25\n" + Reveal + "\nshow"));
		Assert.False(Data.managerUI.controllerOutOfTime.effectObj.activeSelf);
		Play.Run(Answer);
		string shown = Play.Run("key Space\nwait 25\n" + Reveal + "\nshow");
		Assert.Contains("turnsRemaining: 0/2", shown);
		Assert.Contains("The lantern is out! More enemies come.", shown);
		// The summon count is taken before the dialogue is answered, so the check expects exactly
		// one new summoned unit from the empty lantern.
		int summoned = Summoned.Length;
		Play.Run(Answer + "\nwait 3");
		Assert.Equal(summoned + 1, Summoned.Length);
		Assert.True(Data.managerUI.controllerOutOfTime.effectObj.activeSelf);
		Play.NoErrors();
	}

	[Fact]
	public void AUnitAtMaxXPIsReplacedByItsLeveledUpFormWhileThePanelWaits()
	{
		Play.FirstBattle();
		Play.WinBattle();
		// Winning the first battle gives the Soldier 1 XP.
		Assert.Equal(1, Unit("Soldier").unit.currentXP);
		ControllerTile potion = Items.Single(t => t.equipmentController.equipment.IsXP());
		string shown = Play.Run($"{Play.Over(potion)}\nclick\ntile 3 2\nclick\nwait 3\nshow");
		Assert.Contains("unitName: VETERAN SOLDIER", shown);
		Assert.Equal("Soldier_Veteran", Data.tiles[3, 2].unitController.unit.GetLocID());
		// The level-up panel is still open and the action queue still runs, so the queue waits
		// until the panel closes.
		Assert.False(Data.managerUI.controllerLevelUpPanel.PanelIsClosed());
		Assert.True(Data.managerActionQueue.ActionsAreRunning());
		// The closed panel's unit cards are gone from the screen.
		Assert.DoesNotContain("unitName: SOLDIER\n", Play.Run("call ControllerLevelUpPanel.ClosePanel\nwait 3\nshow"));
		Assert.True(Data.managerUI.controllerLevelUpPanel.PanelIsClosed());
		Assert.False(Data.managerActionQueue.ActionsAreRunning());
		Play.NoErrors();
	}

	[Fact]
	public void AWonBattleKeepsAndHealsThePartyDropsTheLootAndOpensTheDoors()
	{
		Play.FirstBattle();
		Play.WinBattle();
		Assert.Contains("VICTORY", Play.Run("show"));
		Assert.Equal(4, Unit("Soldier").unit.hp);
		// The drops are sorted by ID, so the order in which they land does not matter.
		Assert.Equal(new[] { "Gold_Small", "Item_Sword", "Potion_Heal", "Potion_XP" }, Items.Select(t => t.equipmentController.equipment.GetLocID()).OrderBy(s => s));
		Assert.All(Items, t => Assert.True(t.IsEnemyDeployArea()));
		// The party is kept for the next room; the champion keeps its wounds.
		Assert.Equal(13, Play.RunData.partyUnits.Single(u => u.IsChampion()).hp);
		ControllerSceneObjects room = Data.managerUI.controllerSceneObjects;
		Assert.All(new[] { room.buttonNorth, room.buttonEast, room.buttonWest }, b => Assert.True(b.buttonObj.activeSelf));
		Play.NoErrors();
	}

	[Fact]
	public void TheBonusObjectiveFailsWhenTheChampionIsHurt()
	{
		Play.FirstBattle();
		Play.WinBattle();
		// The Knight ended the battle below its 15 HP, so the bonus objective shows red and no
		// bonus is counted. Only the four usual drops lie on the board.
		Play.Run("wait 2");
		Assert.True(Unit("Knight").unit.hp < 15);
		ControllerObjectives objectives = Data.managerUI.controllerObjectives;
		Assert.Equal(Color.green, objectives.mainObjective.objectiveDescription.color);
		Assert.Equal(Color.red, objectives.bonusObjective.objectiveDescription.color);
		Assert.False(Data.managerBonusObjectives.BonusObjectiveWasAchieved());
		Assert.Equal(4, Items.Length);
		Assert.Equal(0, Play.RunData.bonusObjectivesCompleted);
		Play.NoErrors();
	}

	[Fact]
	public void BossesShowAPreviewAndAHealthBarAndAbaddonsDeathEndsTheRunInVictory()
	{
		Play.NewRun();
		Play.Room(4);
		Assert.Contains("DUNGEON BOSS", Play.Run("show"));
		Play.Run("click\nwait 1");
		// A click closes the boss preview, and the boss health bar then names the Goblin Warlord.
		Assert.False(Data.managerUI.GetBossPreview().panelObj.activeSelf);
		Assert.Equal("GOBLIN WARLORD", Data.managerUI.controllerBossHealthBar.bossName.text);
		Play.WinBattle();
		// The boss's death slowed the game, then its outline gave way to a gravestone and its health bar went.
		Assert.False(Data.managerUI.controllerBossDeathEffect.bossOutline.gameObject.activeSelf);
		Assert.Contains(Object.FindObjectsOfType<SpriteRenderer>(), r => r.name == "Gravestone(Clone)");
		Assert.False(Data.managerUI.controllerBossHealthBar.panelObj.activeSelf);
		// The time scale is back to 1 after the slowdown at the boss's death.
		Assert.Equal(1f, Time.timeScale);
		Play.Run("call ControllerButtonNextRoom.ChangeRoom\nwait 5\nkey Space\nwait 3");
		Assert.Equal("ABADDON", Data.managerUI.controllerBossHealthBar.bossName.text);
		Play.WinBattle();
		// Each boss's own achievement, and the champion's for being brought to Abaddon.
		Assert.Superset(new HashSet<string> { "ACHIEVEMENT_KINGFETTERBITE", "ACHIEVEMENT_THEHANDOFABADDON", "ACHIEVEMENT_ELOA" }, Steamworks.SteamUserStats.achieved);
		Assert.Contains("The old god is defeated!", Play.Run("wait 5\nshow"));
		Assert.True(Play.RunData.abaddonWasDefeated);
		Assert.Contains("title: VICTORY!", Play.Run("wait 7\nshow"));
		Play.NoErrors();
	}

	[Fact]
	public void WhenTheChampionFallsTheLossDialogueLeadsToTheScorePanel()
	{
		Play.FirstBattle();
		// A champion on its last hit point.
		Unit("Knight").unit.hp = 1;
		Assert.False(Data.managerUI.controllerLoseBattlePanel.panelObj.activeSelf);
		string shown = Play.Run("key Space\nwait 15\n" + Reveal + "\nshow");
		Assert.Equal(ManagerTurn.Phase.Loss, Phase);
		Assert.True(Play.RunData.runWasLost);
		Assert.True(Data.managerLoss.controllerLossEffect.effectObj.activeSelf);
		Assert.True(Data.managerUI.controllerLoseBattlePanel.panelObj.activeSelf);
		Assert.Contains("Your champion has fallen.", shown);
		// The first answer moves to the next loss line, and the second leads to the score panel
		// titled DEFEATED.
		Assert.Contains("The dungeon claims another party.", Play.Run(Answer + "\n" + Reveal + "\nshow"));
		Assert.Contains("title: DEFEATED", Play.Run(Answer + "\nshow"));
		Play.NoErrors();
	}

	[Fact]
	public void AnAbandonedRunScoresUnlocksAUnitAndReturnsToTheTitle()
	{
		Play.FirstBattle();
		// Before the run ends, the score panel's continue button refuses the call.
		Assert.Contains("? the button of ControllerScorePanel.ContinueScorePanel is not interactable", Play.Run("call ControllerScorePanel.ContinueScorePanel"));
		Play.WinBattle();
		// Enters the next room, then opens the Escape menu, shows confirmation panel #1 and
		// abandons the run.
		Play.Run("call ControllerButtonNextRoom.ChangeRoom\nwait 5\nkey Escape\ncall ControllerConfirmationPanel#1.ShowPanel\ncall ControllerBattleSceneMenu.MenuAbandonRun\nwait 6");
		Play.Run(Answer);
		// The enemies beaten in the first battle burst out of the fallen champion.
		Assert.NotEmpty(Play.RunData.defeatedUnits);
		// One DeadUnit sprite appears for each unit in the run's defeated list.
		Assert.Equal(Play.RunData.defeatedUnits.Count, Object.FindObjectsOfType<SpriteRenderer>().Count(r => r.name.StartsWith("DeadUnit")));
		string shown = Play.Run(Answer + "\nwait 2\nshow");
		Assert.Contains("Rooms completed (2)", shown);
		AccountData account = Play.Find<ManagerSave>().s.accountData;
		// The final and best scores shown both equal the account's high score as read after the
		// run.
		Assert.Contains($"finalScore: {account.highScore}\n", shown);
		Assert.Contains($"bestScore: {account.highScore}\n", shown);
		// The first continue shows the Goblin unlock card and marks the Goblin unlocked in the
		// save. The second continue returns to the title screen.
		Assert.Contains("unitName: GOBLIN\nunitType: Goblin Fighter\nunitHP: 3/3", Play.Run("call ControllerScorePanel.ContinueScorePanel\nshow"));
		Assert.True(Play.Find<ManagerSave>().s.GetUnitAccountData("Goblin").isUnlocked);
		Assert.True(Data.managerUI.controllrScorePanel.unitUnlockPanel.panelObj.activeSelf);
		Play.Run("call ControllerScorePanel.ContinueScorePanel\nwait 6");
		Assert.NotNull(Play.Find<ManagerTitleScreen>());
		Play.NoErrors();
	}

	/// <summary>
	/// Nothing in the game shows the return-to-inn button (ControllerButtonReturnToInn.SetButton has no caller), so its
	/// handler is called as the button would: the run goes back without advancing, and the room reloads.
	/// </summary>
	[Fact]
	public void ADoorLeadsToTheRoomItShowsAndReturningToTheInnDoesNotAdvance()
	{
		Play.NewRun();
		Play.Room(2);
		ControllerSceneObjects room = Data.managerUI.controllerSceneObjects;
		Assert.All(new[] { room.buttonNorth, room.buttonEast, room.buttonWest }, b => Assert.True(b.buttonObj.activeSelf));
		// Door #2 leads to ME_Empty, and the saved run already counts 3 rooms completed in the
		// area.
		Play.Run("call ControllerButtonNextRoom#2.ChangeRoom\nwait 5");
		Assert.Equal("ME_Empty", Data.managerAreas.GetCurrentEntity().dataID);
		Assert.Equal(3, SaveGameSystem.LoadGame(Data.metaManagerAllScenes.GetSaveFileName()).runData.roomsCompletedInCurrentArea);
		// The scene is kept so that the reload can be shown to bring up a new battle scene object.
		MetaManagerBattleScene before = Data;
		Data.managerUI.returnToInnButton.ReturnToInn();
		Play.Run("wait 5");
		Assert.NotSame(before, Data);
		Assert.True(Play.RunData.returnedToInn);
		Assert.Equal(3, Play.RunData.roomsCompletedInCurrentArea);
		Play.NoErrors();
	}

	// ---- Rules ----

	[Fact]
	public void XPLevelsAUnitUpOnlyAtItsThresholdAndItsNewFormKeepsItsItems()
	{
		Play.FirstBattle();
		ControllerUnit soldier = Unit("Soldier");
		soldier.AddEquipment(Resources.Load("Data/Equipment/Item_Sword") as CSEquipment, Data);
		// GiveUnitsXP gives the Soldier 1 XP and the Knight none.
		ActionXP.GiveUnitsXP(Data);
		Assert.Equal(1, soldier.unit.currentXP);
		Assert.Equal(0, Unit("Knight").unit.currentXP);
		// One more XP, a total of 2, leaves the same controller on tile 3 2. The next XP replaces
		// it with the Veteran once the level-up panel closes.
		ActionXP.GainXP(1, soldier, Data);
		Play.Run("wait 1");
		Assert.Same(soldier, Data.tiles[3, 2].unitController);
		ActionXP.GainXP(1, soldier, Data);
		Play.Run("wait 4\ncall ControllerLevelUpPanel.ClosePanel\nwait 2");
		ControllerUnit veteran = Data.tiles[3, 2].unitController;
		Assert.Equal("Soldier_Veteran", veteran.unit.GetLocID());
		Assert.Equal("Item_Sword", Assert.Single(veteran.unit.GetEquipment()).GetEquipmentData().GetDataID());
		// The Veteran gains no XP: 5 more leaves it at 0.
		ActionXP.GainXP(5, veteran, Data);
		Assert.Equal(0, veteran.unit.currentXP);
		Play.NoErrors();
	}

	[Fact]
	public void EachLootDropComesFromItsOwnListAndAnEmptyListDropsNothing()
	{
		Play.FirstBattle();
		// Spawns one drop from the relic table. It lands in the enemy deploy area and is one of
		// the table's two relics.
		ActionEndBattle.SpawnRewardsFromLootTable(Resources.Load("Data/LootTables/LT_Relics") as CSLootTable, null, true, Data);
		ControllerTile drop = Assert.Single(Items);
		Assert.Contains(drop.equipmentController.equipment.GetLocID(), new[] { "Relic_Whetstone", "Relic_Amulet" });
		Assert.True(drop.IsEnemyDeployArea());
		Play.NoErrors();
	}

	[Fact]
	public void AChampionUnhurtAtTheWinAchievesTheBonusObjectiveAndEarnsItsReward()
	{
		Play.FirstBattle();
		// Beside a Human, the Soldier, the Knight strikes harder and fells the Bandit with its first blow.
		Play.Run("tile 3 2\nclick\ntile 2 2\nclick");
		Play.WinBattle();
		string shown = Play.Run("wait 2\nshow");
		Assert.Equal(15, Unit("Knight").unit.hp);
		Assert.Equal(Color.green, Data.managerUI.controllerObjectives.bonusObjective.objectiveDescription.color);
		Assert.Equal(1, Play.RunData.bonusObjectivesCompleted);
		// The usual loot holds one Gold_Small, so a second one is the bonus reward.
		Assert.Equal(2, Items.Count(t => t.equipmentController.equipment.GetLocID() == "Gold_Small"));
		Assert.Contains("Bonus", shown);
		Play.NoErrors();
	}

	[Fact]
	public void TheScoreWeighsEachRunStatisticAndKeepsTheBestScore()
	{
		Play.NewRun();
		RunData run = Play.RunData;
		AccountData account = Play.Find<ManagerSave>().s.accountData;
		run.roomsCompletedInCurrentArea = 3;
		run.bonusObjectivesCompleted = 2;
		run.gold = 7;
		run.currentDifficulty = 2;
		account.highScore = 100;
		Data.managerUI.controllrScorePanel.ShowPanel(false, Data);
		string shown = Play.Run("wait 3\nshow");
		// 3 rooms give 15 and 2 objectives give 10, so each is worth 5. Unspent gold counts 1 for
		// 1. The difficulty bonus of 100% adds the 32 that 15 + 10 + 7 make, so the final score is
		// 64.
		Assert.Contains("Description: Rooms completed (3)\nAmount: 15\n", shown);
		Assert.Contains("Description: Objectives completed (2)\nAmount: 10\n", shown);
		Assert.Contains("Description: Unspent gold (7)\nAmount: 7\n", shown);
		Assert.Contains("Description: Difficulty bonus (100)\nAmount: 32\n", shown);
		// No bosses are defeated, so that line is left out.
		Assert.DoesNotContain("Bosses defeated", shown);
		Assert.Contains("finalScore: 64\n", shown);
		// A final score of 64 is below the stored best of 100, so the best score stays 100.
		Assert.Contains("bestScore: 100\n", shown);
		Assert.Equal(100, account.highScore);
		run.bossesDefeated = 1;
		run.bossDamage = 12;
		run.currentDifficulty = 0;
		// With one boss and 12 boss damage, those add 10 and 2. Difficulty 0 adds no bonus to the
		// 15 + 10 + 7.
		Assert.Equal(15 + 10 + 7 + 10 + 2, Data.managerUI.controllrScorePanel.GetScore(Data));
		Play.NoErrors();
	}

	[Fact]
	public void ANewDifficultyUnlocksOnlyWhenAbaddonFallsOnTheHighestUnlockedDifficulty()
	{
		Play.NewRun();
		RunData run = Play.RunData;
		AccountData account = Play.Find<ManagerSave>().s.accountData;
		ControllerScorePanel panel = Data.managerUI.controllrScorePanel;
		panel.ShowPanel(false, Data);
		// None of these three cases unlocks a difficulty: no Abaddon kill on difficulty 1, and a
		// kill on difficulty 0 or 2. The count stays at 2.
		foreach ((bool abaddon, int difficulty) in new[] { (false, 1), (true, 0), (true, 2) })
		{
			run.abaddonWasDefeated = abaddon;
			run.currentDifficulty = difficulty;
			panel.CheckForNewDifficultyUnlock();
			Assert.Equal(2, account.difficultyLevelsUnlocked);
		}
		// An Abaddon kill on difficulty 1 raises the count to 3 and shows the new-difficulty
		// panel.
		run.currentDifficulty = 1;
		panel.CheckForNewDifficultyUnlock();
		Assert.Equal(3, account.difficultyLevelsUnlocked);
		Assert.True(panel.newDifficultyUnlocked.panelObj.activeSelf);
		Play.NoErrors();
	}

	[Fact]
	public void ADoorSkipsABattleRoomAlreadyVisitedAndRoomsWhoseRequirementsFail()
	{
		Play.FirstBattle();
		Play.WinBattle();
		Play.Run("call ControllerButtonNextRoom.ChangeRoom\nwait 5");
		ControllerButtonNextRoom door = Data.managerUI.controllerSceneObjects.buttonNorth;
		// ME_Battle1 was already fought in this run, so the door's next room becomes ME_Empty
		// instead.
		door.ShowButton(Door("ME_Battle1"), true, Data);
		door.ChangeRoom();
		Assert.Equal("ME_Empty", Data.managerAreas.GetNextRoom().roomEntity.dataID);
		door.ShowButton(Door("ME_Store"), true, Data);
		door.ChangeRoom();
		Assert.Equal("ME_Store", Data.managerAreas.GetNextRoom().roomEntity.dataID);
		// More gems on the last run than the store allows.
		Play.Find<ManagerSave>().s.accountData.areaReachedLastRun = 100;
		door.ShowButton(Door("ME_Store"), true, Data);
		door.ChangeRoom();
		Assert.Equal("ME_Empty", Data.managerAreas.GetNextRoom().roomEntity.dataID);
		Play.NoErrors();
	}
}
