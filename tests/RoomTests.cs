/*
 * These tests drive a seeded new run through Play, move it into a chosen map room, type commands
 * such as tile, click, call, wait and show, and check the printed panels and the saved run and
 * account data. Each test starts its own run, so gold, party and stock begin alike. Relic and item
 * rules are changed by writing fields on the loaded data assets through Set, which then takes
 * effect in the running game. A component named TYPE#N in a typed call is picked by its index
 * among the components of that type found in the scene.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The rooms between battles (campfire, store, dialogue), the battle's menus and panels, and the rules they rest on.
/// </summary>
public class RoomTests
{
	/// <summary>
	/// Door indices passed to Play.Room, which picks which of map room 2's door options becomes the
	/// room entered.
	/// </summary>
	const int Campfire = 0, Store = 1, Dialogue = 2;

	/// <summary>Sets a field of a data asset as the game loaded it; the change lasts until the next start.</summary>
	static void Set(string asset, string field, object value)
	{
		// Resources.Load returns the asset the game already holds, so later reads by the game see
		// the written value.
		Play.SetField(Resources.Load(asset), field, value);
	}

	/// <summary>
	/// The relic the first champion carries in every seeded run, so changing its fields changes the
	/// run's rules.
	/// </summary>
	const string Banner = "Data/Equipment/Relic_Banner";

	static ControllerTile Tile(int i, int j) => Play.Battle.tiles[i, j];

	/// <summary>
	/// Throws if no tile in the room holds equipment with that name, so a test fails there when the
	/// stock lacks it.
	/// </summary>
	static ControllerTile Stock(string item) => Play.Battle.tiles.Cast<ControllerTile>().First(t => t.equipmentController != null && t.equipmentController.equipment.name == item);

	/// <summary>
	/// Gold is read from the saved run data, not from a panel, so it shows what a purchase actually
	/// charged.
	/// </summary>
	static int Gold => Play.RunData.gold;

	/// <summary>How a typed call names this component: TYPE#N.</summary>
	static string Ref(Component c) => c.GetType().Name + "#" + Object.FindObjectsOfType<Component>().Where(c.GetType().IsInstanceOfType).ToList().IndexOf(c);

	/// <summary>How a typed call names the dialogue's choice that reads TEXT.</summary>
	static string Choice(string text) => Ref(Object.FindObjectsOfType<ControllerDialogueButton>().First(b => b.text.text == text));

	[Fact]
	public void ACampfireUnitDraggedIntoThePartyIsHiredDismissedForItsPriceAndRerolledByRefresh()
	{
		// Gold starts at 5; hiring the archer for its price of 3 leaves 2, and the party goes from
		// 2 to 3.
		Play.NewRun();
		Play.Room(2, Campfire);
		string shown = Play.Run("tile 6 1\nclick\ntile 2 1\nclick\nshow");
		Assert.False(Tile(2, 1).unitController.unit.enemy);
		Assert.Equal(2, Gold);
		Assert.Contains("partyLimit: 3/6", shown);
		// Dismissing the hired unit refunds its price of 3, so gold returns to 2 + 3 = 5.
		shown = Play.Run("tile 2 1\nclick\ncall ControllerSellPanel.SellUnitOrItem\nshow");
		Assert.Null(Tile(2, 1).unitController);
		Assert.Equal(5, Gold);
		Assert.Contains("partyLimit: 2/6", shown);
		// The refresh takes 1 gold (5 to 4) and puts a new, unhired unit back on tile 6 1.
		Play.Run("call ControllerRefreshCampfireButton.RefreshCampfire");
		Assert.True(Tile(6, 1).unitController.unit.enemy);
		Assert.Equal(4, Gold);
		Play.NoErrors();
	}

	[Fact]
	public void AStoreItemDroppedOnAPartyUnitIsBoughtSoldBackThroughTheSellPanelAndRestocked()
	{
		Play.NewRun();
		Play.Room(2, Store);
		ControllerTile sword = Stock("Item_Sword");
		// The sword costs 3, so 5 gold becomes 2; the stock tile is left empty until a refresh.
		Play.Run(Play.Over(sword) + "\nclick\ntile 3 2\nclick");
		ControllerUnit soldier = Tile(3, 2).unitController;
		Assert.Equal("Item_Sword", soldier.unit.equipments.Single().GetEquipmentData().name);
		Assert.Null(sword.equipmentController);
		Assert.Equal(2, Gold);
		// A relic that forbids dismissing characters still lets the soldier's equipment be sold.
		Set(Banner, "cantSellCharacters", true);
		Play.Run("click\nrclick");
		Assert.Contains("SELL EQUIPMENT", Play.Run("rclick\nshow"));
		// Selling the sword gives back 1, so gold is 3; the store refresh then takes 2, leaving 1.
		Play.Run("call ControllerSellPanel.SellUnitOrItem");
		Assert.Empty(soldier.unit.equipments);
		Assert.Equal(3, Gold);
		Play.Run("call ControllerRefreshStore.RefreshStore");
		Assert.NotNull(sword.equipmentController);
		Assert.Equal(1, Gold);
		Play.NoErrors();
	}

	[Fact]
	public void ADialogueTypesItsLineAClickRevealsItAndAChoiceLeadsToItsFollowUp()
	{
		Play.NewRun();
		Play.Room(2, Dialogue, 3);
		// Waiting only 3 frames after entering leaves the line still typing, so the choices are
		// not shown yet.
		Assert.DoesNotContain("Teach me.", Play.Run("show"));
		Assert.Contains("Text: Teach me.", Play.Run("click\nshow"));
		// The forced option comes first, then the others in any order.
		Assert.Equal("No thanks.", Play.Find<ControllerDialogueButton>().text.text);
		// Choice looks the button up by its text, because only the forced option has a known
		// place.
		string shown = Play.Run($"call {Choice("Teach me.")}.ButtonActionIsChosen\nwait 2\nshow");
		Assert.Contains("Use it well.", shown);
		Assert.Contains("Text: Farewell.", shown);
		Play.Run("call ControllerDialogueButton.ButtonActionIsChosen\nwait 1");
		Assert.False(Play.Find<ManagerUI>().controllerDialogue.PanelIsOpen());
		// In a new run, the last option sends the speaker to the room's shrine, which awakens, and back.
		Play.NewRun();
		Play.Room(2, Dialogue, 3);
		ControllerUnit speaker = Tile(3, 2).unitController;
		ControllerObjectOfInterest shrine = Play.Find<ControllerObjectOfInterest>();
		Play.Run("click");
		// After 0.1 s the speaker has left its tile; after 3 s more it has reached the shrine and
		// come back.
		Play.Run($"call {Choice("Touch the shrine.")}.ButtonActionIsChosen\nwait 0.1");
		Assert.NotEqual(Tile(3, 2).transform.position, speaker.transform.position);
		Play.Run("wait 3");
		Assert.True(shrine.triggeredObject.activeSelf);
		// Back where the unit stood, at its row's depth.
		Assert.Equal(GridLocation.GridSpaceToWorldSpace(3, 2, 2, Play.Battle), speaker.transform.position);
		Assert.False(Play.Find<ManagerUI>().controllerDialogue.PanelIsOpen());
		Play.NoErrors();
	}

	[Fact]
	public void TheHermitsTeachMeAddsItsSpellWhichTheNextBattleOffersWithItsCharges()
	{
		Play.NewRun();
		Play.Room(2, Dialogue, 3);
		Play.Run("click");
		Play.Run($"call {Choice("Teach me.")}.ButtonActionIsChosen\nwait 2\ncall ControllerDialogueButton.ButtonActionIsChosen\nwait 1");
		// Assert.Single also checks that the run held no spell before the hermit taught this one.
		Assert.Equal("Spell_Bolt", Assert.Single(Play.RunData.spells).dataID);
		// On through the item room to the boss battle.
		string shown = Play.Run("call ControllerButtonNextRoom.ChangeRoom\nwait 5\ncall ControllerButtonNextRoom.ChangeRoom\nwait 5\nkey Space\nwait 3\nshow");
		Assert.Equal(CSMapEntity.Type.Battle, Play.Battle.managerAreas.GetCurrentEntity().entityType);
		Assert.Contains("numberOfCasts: 1/1", shown);
		Play.NoErrors();
	}

	[Fact]
	public void ARoomsTutorialTipsStackInTheTipPanel()
	{
		Play.NewRun();
		Play.Room(2, Campfire);
		ControllerTutorialTextPanel tips = Play.Find<ControllerTutorialTextPanel>();
		Assert.True(tips.panelObj.activeSelf);
		// The room's two tips are joined with a blank line, in the order they were added.
		Assert.Equal("Rest here and hire new units.\n\nDrag a unit into your party to hire it.", tips.text.text);
		Play.NoErrors();
	}

	[Fact]
	public void ResetBattleReloadsTheRoomOnlyOnce()
	{
		Play.FirstBattle();
		// Deploys the unit from tile 3 2 to 2 1, so a reset can be seen putting it back.
		Play.Run("tile 3 2\nclick\ntile 2 1\nclick");
		string shown = Play.Run("call ControllerConfirmationPanel.ShowPanel\ncall ControllerConfirmationPanel.ResetBattle\nwait 5\nshow");
		Assert.NotNull(Tile(3, 2).unitController);
		Assert.Contains("RESET USED", shown);
		Assert.False(Play.Find<ControllerButtonResetBattle>().button.interactable);
		// The second reset is called directly after the same move; the unit staying on 2 1 shows
		// the room was not reloaded.
		Play.Run("key Space\nwait 3\ntile 3 2\nclick\ntile 2 1\nclick\ncall ControllerConfirmationPanel.ResetBattle\nwait 5");
		Assert.NotNull(Tile(2, 1).unitController);
		Play.NoErrors();
	}

	[Fact]
	public void EscapeOpensThePauseMenuWhichHoldsDeploymentAbandonsTheRunAndQuits()
	{
		Play.FirstBattle();
		// The click on tile 3 2 falls on the open menu, so no unit starts being deployed.
		Assert.Contains("label: ABANDON RUN", Play.Run("key Escape\ntile 3 2\nclick\nshow"));
		Assert.True(Play.Find<ControllerBattleSceneMenu>().MenuIsOpen());
		Assert.False(Play.Find<ManagerDeploy>().SomethingIsBeingDeployed());
		// Abandon asks first.
		Assert.Contains("text: Abandon run?\ndescription: Your run ends here.\nconfirm: Confirm\ncancel: Cancel", Play.Run("call ControllerConfirmationPanel#1.ShowPanel\nshow"));
		// Quitting only sets Engine.quit here and the frames keep running, so the abandon can
		// still be tested after it.
		Play.Run("call ControllerBattleSceneMenu.MenuQuitGame");
		Assert.True(Engine.quit);
		Play.Run("call ControllerBattleSceneMenu.MenuAbandonRun\nwait 1");
		Assert.Equal(ManagerTurn.Phase.Loss, Play.Battle.managerTurn.GetPhase());
		Assert.False(Play.Find<ControllerBattleSceneMenu>().MenuIsOpen());
		Assert.True(Play.RunData.runWasLost);
		Play.NoErrors();
	}

	[Fact]
	public void SettingsKeepVolumesTogglesAndScreenChoicesOnTheAccount()
	{
		Play.NewRun();
		Play.Run("key Escape\ncall ControllerBattleSceneMenu.ShowSettings");
		ControllerSettingsMenu settings = Play.Find<ControllerSettingsMenu>();
		string shown = Play.Run("set ControllerSlider 0.25\nset ControllerSlider#1 0.5\nset ControllerToggle false\nset ControllerToggle#2 false\nset ControllerDropDown 1\nshow\nkey Escape");
		Assert.Contains("Percent: 25%", shown);
		Assert.Contains("Label: 1920 x 1080", shown);
		Assert.False(settings.settingsMenuObj.activeSelf);
		AccountData account = Play.Find<ManagerSave>().s.accountData;
		Assert.Equal((0.25f, 0.5f, false), (account.musicVolume, account.sfxVolume, account.screenShake));
		Assert.Equal(0.5f, Play.Find<ManagerSound>().GetMaxSFXVolume());
		Assert.False(Screen.fullScreen);
		Assert.Contains("Percent: 25%", Play.Run("key Escape\ncall ControllerBattleSceneMenu.ShowSettings\nshow"));
		Play.NoErrors();
	}

	/// <summary>Also the rule of ToolTipText: the unit panel lists a keyword's tip (priority 1) before the champion's (0).</summary>
	[Fact]
	public void KeywordTokensAreSpelledOutInTheUnitPanelWithTheirTipsBeforeTheChampionTip()
	{
		Play.NewRun();
		Play.Room(4);
		// The click and wait get past the opening of room 4 before tile 8 2 is hovered.
		string shown = Play.Run("click\nwait 1\ntile 8 2\nwait 2\nshow");
		Assert.Contains("unitSpecials: Start of battle: summons a Goblin.", shown);
		int keyword = shown.IndexOf("Text: Start of battle: acts once when the battle begins.");
		// The range is 0 to one before the champion tip, so the check fails both when the keyword
		// tip is absent (-1) and when it comes after; if the champion tip is missing the range is
		// 0 to -2 and fails too.
		Assert.InRange(keyword, 0, shown.IndexOf("Text: Champion: if your champion falls, the run is over.") - 1);
		Play.NoErrors();
	}

	[Fact]
	public void HoveringATileFillsTheUnitPanelHoldingAOrDShowsOverlaysAndRestingOnAWidgetShowsItsTip()
	{
		Play.FirstBattle();
		Assert.Contains("unitName: BANDIT CHIEF", Play.Run("tile 8 2\nwait 0.5\nshow"));
		string shown = Play.Run("hold A\nshow\nrelease A");
		// Holding A numbers tiles 1 to 4; each number must appear as its own line.
		Assert.True(new[] { "1", "2", "3", "4" }.All(n => shown.Contains("tileText: " + n + "\n")), shown);
		shown = Play.Run("hold D\nshow\nrelease D");
		Assert.Contains("Text: 15\n", shown);
		// Once D is released the 15 is gone again, so the overlay lasts only while the key is
		// held.
		Assert.DoesNotContain("Text: 15\n", Play.Run("show"));
		string Point(string widget) => "point " + Ref(Object.FindObjectsOfType<ToolTipUIText>().First(t => t.name == widget));
		Assert.Contains("Text: <b>GOLD</b> /  / Spend gold on units and items.", Play.Run(Point("goldToolTip") + "\nwait 0.5\nshow"));
		Assert.Contains("Text: <b>LANTERN</b> /  / Rounds left before more enemies arrive.", Play.Run(Point("turnsRemainingToolTip") + "\nwait 0.5\nshow"));
		// A point command with no widget moves the pointer off, which must hide the shared
		// tooltip.
		Play.Run("point");
		Assert.False(Play.Find<MetaManagerAllScenes>().tooltip.gameObject.activeSelf);
		Play.NoErrors();
	}

	[Fact]
	public void TheBestiaryPagesUnitsByLevelHidesLockedOnesAndShowsEachLevelForm()
	{
		Play.NewRun();
		ControllerBestiary bestiary = Play.Find<ControllerBestiary>();
		Play.Run("call ControllerBestiary.ShowPanel");
		Assert.True(bestiary.PanelIsOpen());
		// The first page holds a single locked entry, shown as ???.
		Assert.Equal(new[] { "???" }, Object.FindObjectsOfType<ControllerBestiaryUnitPreview>().Select(p => p.unitName.text));
		Play.Run("call ControllerBestiary.IncreasePage");
		Assert.Equal(new[] { "Archer", "Hunter", "Militia", "Scout", "Soldier", "Squire" }, Object.FindObjectsOfType<ControllerBestiaryUnitPreview>().Select(p => p.unitName.text));
		Assert.Contains("unitHP: 4/4", Play.Run("call ControllerBestiaryUnitPreview#4.DisplayUnit\nshow"));
		// Showing level 3 of the displayed unit swaps in that level's form and name.
		Play.Run("call ControllerBestiary.ShowLevel 3");
		Assert.Equal("VETERAN SOLDIER", bestiary.unitDisplay.unitName.text);
		Play.Run("call ControllerBestiary.CloseWindow true");
		Assert.False(bestiary.PanelIsOpen());
		Play.NoErrors();
	}

	[Fact]
	public void WinningTheBossOfADemoShowsTheDemoEndPanel()
	{
		Play.Start();
		// A demo build: the flag its MetaManagerAllScenes prefab would carry.
		Play.Find<MetaManagerAllScenes>().isDemo = true;
		Play.Run("call ControllerTitleScreenMenu.StartNewGame\ncall ControllerButtonChooseChampion.ChooseChampion\ncall ControllerChampionMenu.ConfirmChampionChoice\nwait 10");
		Play.Room(4);
		Play.Run("click\nwait 1");
		// Up to 60 rounds of Space and a second each, stopping as soon as the boss battle is won.
		for (int i = 0; i < 60 && Play.Battle.managerTurn.GetPhase() != ManagerTurn.Phase.Win; i++)
		{
			Play.Run("key Space\nwait 1");
		}
		Assert.True(Play.Find<ControllerDemoEnd>().panelObj.activeSelf);
		// In a demo, winning the boss also ends the run, which is recorded as lost.
		Assert.True(Play.RunData.runWasLost);
		// The store-page button prints the address it would open instead of opening it.
		Assert.Contains("Open URL: https://store.steampowered.com/", Play.Run("call ControllerDemoEnd.OpenSteamStorePage"));
		Play.NoErrors();
	}

	[Fact]
	public void StorePricesScaleWithDifficultyLessRelicDiscountsAndNeedTheGold()
	{
		Play.NewRun();
		// Multipliers are picked by difficulty: at difficulty 1 the sword's base price of 3 is
		// doubled to 6, more than the 5 gold held.
		Set("Data/Equipment/Item_Sword", "buyCostDifficultyMultiplier", new List<float> { 1f, 2f });
		Play.RunData.currentDifficulty = 1;
		Play.Room(2, Store);
		ControllerTile sword = Stock("Item_Sword");
		Assert.Equal(6, sword.equipmentController.GetBuyCost(Play.Battle));
		Assert.Contains("Not enough gold", Play.Run(Play.Over(sword) + "\nclick\ntile 3 2\nclick\nshow"));
		Assert.Equal(5, Gold);
		Set(Banner, "shopDiscount", 2);
		// A discount of 2 brings 6 down to 4, so the click now buys it and 5 gold becomes 1.
		Assert.Equal(4, sword.equipmentController.GetBuyCost(Play.Battle));
		Play.Run("click");
		Assert.Equal(1, Gold);
		Play.NoErrors();
	}

	[Fact]
	public void HiresCostTheirLevelLessCampfireDiscountsDownToFreeAndPartyMembersSellForOne()
	{
		Play.NewRun();
		Play.Room(2, Campfire);
		CCUnit archer = Tile(6, 1).unitController.unit;
		// The archer costs 3 and the party's own soldier 1; with gold set to 2 the archer cannot
		// be hired.
		Assert.Equal(3, archer.GetBuyCost(Play.Battle));
		Assert.Equal(1, Tile(3, 2).unitController.unit.GetBuyCost(Play.Battle));
		Play.RunData.gold = 2;
		Assert.Contains("Not enough gold", Play.Run("tile 6 1\nclick\ntile 2 1\nclick\nshow"));
		Assert.True(archer.enemy);
		Set(Banner, "campfireDiscount", 4);
		// A discount of 4 on a price of 3 stops at 0 rather than going below it, so hiring leaves
		// gold at 2.
		Assert.Equal(0, archer.GetBuyCost(Play.Battle));
		Play.Run("click");
		Assert.False(Tile(2, 1).unitController.unit.enemy);
		Assert.Equal(2, Gold);
		Play.NoErrors();
	}

	[Fact]
	public void ThePartyHoldsFiveUnitsPlusRelicModifiers()
	{
		Play.NewRun();
		Play.Room(2, Campfire);
		Assert.Contains("partyLimit: 2/6", Play.Run("show"));
		// Setting the field replaces the banner's modifier; five plus -3 is a limit of 2, which
		// the party of two already fills.
		Set(Banner, "partyLimitModifier", -3);
		Assert.True(Play.Battle.managerResources.PartyIsFull(Play.Battle));
		Assert.Contains("Party full", Play.Run("tile 6 1\nclick\ntile 2 1\nclick\nshow"));
		Assert.True(Tile(6, 1).unitController.unit.enemy);
		Play.NoErrors();
	}

	[Fact]
	public void RefreshesAreRefusedShortOfGoldOrUnderANoRefreshRelic()
	{
		Play.NewRun();
		Play.RunData.gold = 1;
		Play.Room(2, Store);
		ControllerEquipment first = Stock("Item_Sword").equipmentController;
		// With 1 gold the refresh is refused: the same sword controller is still in stock and gold
		// is unchanged.
		Play.Run("call ControllerRefreshStore.RefreshStore");
		Assert.Same(first, Stock("Item_Sword").equipmentController);
		Assert.Equal(1, Gold);

		Play.NewRun();
		Set(Banner, "cantRefreshCampfires", true);
		Play.Room(2, Campfire);
		Assert.False(Play.Find<ControllerRefreshCampfireButton>().button.interactable);
		Play.NoErrors();
	}

	[Fact]
	public void FastForwardPlaysFasterInStepsThatWrapAreKeptOnTheAccountAndEndWithTheBattle()
	{
		Play.FirstBattle();
		ControllerFastForward fastForward = Play.Battle.managerResources.controllerFastForward;
		// Speed steps from x1 to x2 to x3; at x3 animations play at 2.
		Assert.Contains("text: x3", Play.Run("call ControllerFastForward.ChangeSpeed\ncall ControllerFastForward.ChangeSpeed\nshow"));
		Assert.Equal((3, 2f), (Play.Battle.managerResources.GetSpeed(), Play.Battle.managerResources.GetAnimationSpeed()));
		// A first round takes 13.5 s at x1.
		Play.Run("key Space\nwait 9");
		Assert.Equal(ManagerTurn.Phase.PlanningPhase, Play.Battle.managerTurn.GetPhase());
		// Two more steps wrap x3 to x1 and then x2; the account records this setting as 1.
		Play.Run("call ControllerFastForward.ChangeSpeed\ncall ControllerFastForward.ChangeSpeed");
		Assert.Equal(2, Play.Battle.managerResources.GetSpeed());
		Assert.Equal(1, Play.Find<ManagerSave>().s.accountData.lastSpeedSetting);
		// Once the battle is lost, changing speed leaves it at x1 and the button shows x1.
		Play.Run("key Escape\ncall ControllerConfirmationPanel#1.ShowPanel\ncall ControllerBattleSceneMenu.MenuAbandonRun\ncall ControllerFastForward.ChangeSpeed");
		Assert.Equal(1, Play.Battle.managerResources.GetSpeed());
		Assert.Equal("x1", fastForward.text.text);
		Play.NoErrors();
	}
}
