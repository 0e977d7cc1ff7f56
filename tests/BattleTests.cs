using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The battle's jobs (B7 to B13: build a room, planning, equipment and rewards, the attack phase, the
/// auto-battle, damage and death, status and tile effects) and the rules they rest on, in the first battle:
/// Knight (1,2) and Soldier (3,2) against Goblin (6,2) and the Bandit champion (8,2), a web in the party's zone.
/// </summary>
public class BattleTests
{
	static MetaManagerBattleScene Data => Play.Battle;

	static ControllerTile Tile(int i, int j) => Data.tiles[i, j];

	static ControllerUnit At(int i, int j) => Data.tiles[i, j].unitController;

	/// <summary>The first tile that passes the test (loot and hazards land on random tiles).</summary>
	static ControllerTile Where(Func<ControllerTile, bool> test) => Data.tiles.Cast<ControllerTile>().First(test);

	static ControllerTile Loot(string id) => Where(t => t.equipmentController != null && t.equipmentController.equipment.GetLocID() == id);

	/// <summary>A free tile of the party's zone with no effect on it.</summary>
	static ControllerTile Free() => Where(t => t.IsFriendlyDeployArea() && t.unitController == null && t.GetTileEffect() == null);

	/// <summary>Mouse over the tile, then a left (or right) click; returns what was printed.</summary>
	static string Click(ControllerTile tile, string button = "click") => Play.Run(Play.Over(tile) + "\n" + button);

	static T Load<T>(string path) where T : UnityEngine.Object => (T)Resources.Load(path);

	/// <summary>Runs frames until the battle reaches the phase, then until its actions are done (a minute at most).</summary>
	static void Until(ManagerTurn.Phase phase)
	{
		for (int i = 0; i < 120 && (Data.managerTurn.GetPhase() != phase || Data.managerActionQueue.ActionsAreRunning()); i++)
		{
			Play.Run("wait 0.5");
		}
		Assert.Equal(phase, Data.managerTurn.GetPhase());
	}

	static void Queue(CCAttack attack, ControllerUnit attacker, ControllerTile target)
	{
		Data.managerActionQueue.AddActionSequence(new CCActionSequence(new CCAttacking("", target, attacker.GetLastTileOccupied(Data), attacker, attack)), false);
		Play.Run("wait 2");
	}

	static ControllerTile[] Targets(ControllerUnit unit) => UnitAI.GetAllPossibleAttacks(unit, unit.unit.GetCurrentAttack(), Data).Select(a => a.targettedTile).ToArray();

	// Jobs

	[Fact]
	public void ABattleRoomIsBuiltWithItsBoardPartyEnemiesAndHazard()
	{
		Play.FirstBattle();
		string shown = Play.Run("show");
		Assert.Equal((10, 5), (Data.tiles.GetLength(0), Data.tiles.GetLength(1)));
		Assert.True(At(1, 2).unit.IsChampion() && !At(1, 2).unit.enemy);
		Assert.Equal("Soldier", At(3, 2).unit.GetLocID());
		Assert.True(At(6, 2).unit.enemy && At(6, 2).unit.GetLocID() == "Goblin");
		Assert.True(At(8, 2).unit.IsChampion() && At(8, 2).unit.enemy);
		Assert.Single(Data.tiles.Cast<ControllerTile>(), t => t.HasTileEffect(CSTileEffect.TileEffect.Web) && t.IsFriendlyDeployArea());
		Assert.Contains("Defeat the enemy champion", shown);
		Assert.Contains("WEBS", shown);
		Assert.Equal(ManagerTurn.Phase.PlanningPhase, Data.managerTurn.GetPhase());
		Play.NoErrors();
	}

	[Fact]
	public void LeavingTheInnDecidesNothingBeforeTheBattleStarts()
	{
		Play.NewRun();
		Steamworks.SteamUserStats.achieved.Clear();
		Play.Run("call ControllerButtonNextRoom.ChangeRoom\nwait 5");
		Assert.Empty(Steamworks.SteamUserStats.achieved);
		Play.NoErrors();
	}

	[Fact]
	public void PlanningPicksUpAUnitShowsWhereItCanGoAndMovesOrSwapsIt()
	{
		Play.NewRun();
		// The inn's unit joins the party, so that there are two units to swap.
		Play.Run("tile 6 1\nclick\ntile 2 1\nclick");
		Play.Run("call ControllerButtonNextRoom.ChangeRoom\nwait 5\nkey Space\nwait 3");
		ControllerUnit soldier = At(3, 2), hired = At(2, 1);
		Assert.False(hired.unit.enemy);
		Play.Run("tile 3 2\nclick");
		// The Soldier strikes from the front column: there the tiles glow, in the middle column yellow, not on the enemy side.
		Assert.Equal(ManagerUI.GetColor(CSAttack.AttackType.Move, ManagerUI.ColorBrightness.dim), Tile(3, 3).outlineSprite.color);
		Assert.Equal(new Color(1, 1, 0, 0.25f), Tile(2, 3).outlineSprite.color);
		Assert.Equal(Color.clear, Tile(6, 1).outlineSprite.color);
		// Held over the middle column, its panel shows the attack out of position.
		ControllerUIInfoPanel panel = Data.managerUI.contollerUIInfoPanel;
		Play.Run("tile 2 3\nwait 0.5");
		Assert.Equal(panel.inactiveColor, panel.attackUIInfo.attackDamage.color);
		Play.Run("rclick");
		Assert.Null(Data.managerDeploy.deployEntity);
		ControllerTile free = Free();
		Play.Run("tile 3 2\nclick");
		Click(free);
		Assert.Same(soldier.unit, free.unitController.unit);
		Assert.Null(Tile(3, 2).unitController);
		Play.Run("tile 2 1\nclick");
		Click(free);
		Assert.Same(hired.unit, free.unitController.unit);
		Assert.Same(soldier.unit, At(2, 1).unit);
		Play.NoErrors();
	}

	[Fact]
	public void AfterAWinRewardsAreCollectedEquippedUnequippedAndDrunk()
	{
		Play.FirstBattle();
		Play.WinBattle();
		CCUnit knight = At(1, 2).unit, soldier = At(3, 2).unit;
		int gold = Data.managerResources.GetGoldAmount(Data.metaManagerAllScenes);
		Click(Loot("Gold_Small"));
		Assert.Equal(gold + 2, Data.managerResources.GetGoldAmount(Data.metaManagerAllScenes));
		ControllerTile sword = Loot("Item_Sword");
		Click(sword);
		Click(Tile(3, 2));
		Assert.Equal("Item_Sword", soldier.equipments.Single().GetEquipmentData().GetLocID());
		Assert.Contains("ACHIEVEMENT_EQUIPMENT_CROSSBOW", Steamworks.SteamUserStats.achieved);
		Assert.Null(sword.equipmentController);
		// With the Knight's second item held, a right click on the Soldier takes his only one.
		At(1, 2).AddEquipment(Load<CSEquipment>("Data/Equipment/Item_Sword"), Data);
		At(1, 2).AddEquipment(Load<CSEquipment>("Data/Equipment/Item_Sword"), Data);
		Click(Tile(1, 2), "rclick");
		Click(Tile(1, 2), "rclick");
		Click(Tile(3, 2), "rclick");
		Click(Tile(2, 1));
		Assert.Empty(soldier.equipments);
		Assert.Equal("Item_Sword", Tile(2, 1).equipmentController.equipment.GetLocID());
		Assert.Equal(13, knight.hp);
		Click(Loot("Potion_Heal"));
		Click(Tile(1, 2));
		Assert.Equal(15, knight.hp);
		Play.NoErrors();
	}

	[Fact]
	public void SpaceOrKeypadEnterStartsTheAttackPhaseAndLocksPlanning()
	{
		Play.FirstBattle();
		string shown = Play.Run("key KeypadEnter\nshow");
		Assert.Equal(ManagerTurn.Phase.AttackPhase, Data.managerTurn.GetPhase());
		Assert.False(Data.managerUI.endTurnButton.ButtonIsActive());
		Assert.Contains("BATTLE!", shown);
		Play.Run("tile 3 2\nclick");
		Assert.Null(Data.managerDeploy.deployEntity);
		Until(ManagerTurn.Phase.PlanningPhase);
		Play.Run("key Space");
		Assert.Equal(ManagerTurn.Phase.AttackPhase, Data.managerTurn.GetPhase());
		Play.NoErrors();
	}

	[Fact]
	public void InARoundEveryUnitTakesItsTurn()
	{
		Play.FirstBattle();
		Play.Run("call ManagerTurn.StartAttackPhase");
		Until(ManagerTurn.Phase.PlanningPhase);
		// The champions struck each other, the Soldier and the Goblin each other.
		Assert.Equal(new[] { 13, 3, 2, 1 }, new[] { At(1, 2).unit.hp, At(3, 2).unit.hp, At(6, 2).unit.hp, At(8, 2).unit.hp });
		Assert.Equal(7, Data.managerResources.GetCurrentLantern());
		// The Soldier leapt at the Goblin and back, and keeps its row's depth.
		Assert.Equal(0.02f, At(3, 2).transform.position.z, 4);
		Play.NoErrors();
	}

	[Fact]
	public void AttacksWearUnitsDownUntilTheEnemyChampionDies()
	{
		Play.FirstBattle();
		CCUnit knight = At(1, 2).unit, bandit = At(8, 2).unit;
		Play.WinBattle();
		Assert.True(bandit.isDead);
		Assert.Equal(0, bandit.hp);
		Assert.Null(Tile(8, 2).unitController);
		Assert.Same(bandit, Play.RunData.defeatedUnits.Single());
		// The Knight acts first and struck the Bandit down before its second blow.
		Assert.Equal(13, knight.hp);
		Play.NoErrors();
	}

	[Fact]
	public void AStunnedUnitSkipsItsTurnAMovedOneIsExhaustedAndOneOnAWebCannotBeMoved()
	{
		Play.FirstBattle();
		ControllerUnit soldier = At(3, 2), goblin = At(6, 2);
		Queue(new CCAttack(Load<CSAttack>("Data/Attacks/Attack_StunShot")), soldier, Tile(6, 2));
		Assert.True(goblin.unit.UnitHasStatusEffect(CSStatusEffect.Effect.Stunned));
		Play.Run("key Space");
		Until(ManagerTurn.Phase.PlanningPhase);
		Assert.Equal(4, soldier.unit.hp);
		Assert.Equal(1, goblin.unit.hp);
		Assert.False(goblin.unit.UnitHasStatusEffect(CSStatusEffect.Effect.Stunned));
		ControllerTile web = Where(t => t.HasTileEffect(CSTileEffect.TileEffect.Web));
		Play.Run("tile 3 2\nclick");
		Click(web);
		Assert.Same(soldier.unit, web.unitController.unit);
		Assert.True(web.hazardWarning.activeSelf);
		// Moved after the first round: it will sit the next one out.
		Assert.True(soldier.unit.IsExhausted(Data));
		string shown = Click(web) + Play.Run("show");
		Assert.Null(Data.managerDeploy.deployEntity);
		Assert.Contains("Can't move", shown);
		Play.NoErrors();
	}

	// Rules

	[Fact]
	public void TheDamageGridHitsTheTargetOnlyWithItsBonusOrLeavesItOneHp()
	{
		Play.FirstBattle();
		CCAttack slash = new CCAttack(Load<CSAttack>("Data/Attacks/Attack_Slash"));
		Func<CCDamage[,]> grid = () => CalculateDamage.GetDamageGrid(Tile(6, 2), At(3, 2), slash, true, Data);
		Assert.Equal(1, grid()[6, 2].damageAmount);
		Assert.Single(grid().Cast<CCDamage>(), d => d.damageDone);
		slash.bonusDamageAgainstType = CSUnitData.UnitType.Goblin;
		slash.bonusDamage = 2;
		Assert.Equal(3, grid()[6, 2].damageAmount);
		slash.setTargetHealthToOne = true;
		Assert.Equal(2, grid()[6, 2].damageAmount);
		Play.NoErrors();
	}

	[Fact]
	public void TheQueueSkipsASequenceWithNoDataOrNoActionsAndRunsTheNext()
	{
		Play.FirstBattle();
		CSActionSequence empty = UnityEngine.Object.Instantiate(Load<CSActionSequence>("Data/Sequences/Seq_Move"));
		empty.actions = new CSAction[0];
		Data.managerActionQueue.AddActionSequence(new CCActionSequence((CSActionSequence)null, "no data"), false);
		Data.managerActionQueue.AddActionSequence(new CCActionSequence(empty, "no actions"), false);
		Queue(new CCAttack(Load<CSAttack>("Data/Attacks/Attack_Fortify")), At(3, 2), Tile(3, 2));
		Assert.Equal(2, At(3, 2).unit.armor);
		Assert.False(Data.managerActionQueue.ActionsAreRunning());
		Play.NoErrors();
	}

	[Fact]
	public void ArmorAbsorbsDamageHealingStopsAtMaxHpAndAUnitDiesAtZero()
	{
		Play.FirstBattle();
		ControllerUnit soldier = At(3, 2), goblin = At(6, 2);
		// The Warden's follow-up, which gives 2 armor.
		Queue(new CCAttack(Load<CSAttack>("Data/Attacks/Attack_Fortify")), soldier, Tile(3, 2));
		Assert.Equal(2, soldier.unit.armor);
		ActionDamage.ChangeHealth(soldier, goblin, 3, false, Data);
		Assert.Equal((3, 0), (soldier.unit.hp, soldier.unit.armor));
		ActionDamage.ChangeHealth(soldier, null, -5, false, Data);
		Assert.Equal(4, soldier.unit.hp);
		ActionDamage.ChangeHealth(soldier, goblin, 3, false, Data);
		Queue(goblin.unit.GetCurrentAttack(), goblin, Tile(3, 2));
		Assert.Equal(0, soldier.unit.hp);
		Assert.True(soldier.unit.isDead);
		Assert.Null(Tile(3, 2).unitController);
		Play.NoErrors();
	}

	[Fact]
	public void AUnitTargetsTheNearestEnemyInItsRowAndOnlyChampionsStrikeChampions()
	{
		Play.FirstBattle();
		CSUnitData goblinData = Load<CSUnitData>("Data/Units/Goblin");
		ActionSummon.SummonUnitOnTile(Tile(7, 2), goblinData, true, false, null, Data);
		ActionSummon.SummonUnitOnTile(Tile(6, 1), goblinData, true, false, null, Data);
		// Not the Goblin behind, nor the one in another row, nor the Bandit champion.
		Assert.Equal(new[] { Tile(6, 2) }, Targets(At(3, 2)));
		// A champion's strike (entity None) takes no unit, only the enemy champion.
		Assert.Equal(new[] { Tile(8, 2) }, Targets(At(1, 2)));
		// A unit never strikes the player's champion.
		Assert.Equal(new[] { Tile(3, 2) }, Targets(At(6, 2)));
		Assert.Empty(Targets(At(6, 1)));
		// With either side's units to choose from, the Soldier's own tile is no rival to the nearest.
		CSAttack any = UnityEngine.Object.Instantiate(Load<CSAttack>("Data/Attacks/Attack_Slash"));
		any.attackPreferenceAlliance = CSAttack.AttackPreferenceAlliance.Any;
		Assert.NotEmpty(UnitAI.GetAllPossibleAttacks(At(3, 2), new CCAttack(any), Data));
		UnitAI.AddAttackIntoActionQueue(new CCUnitAICall(At(6, 1), true, null), Data);
		Assert.Contains("No targets", Play.Run("show"));
		Play.NoErrors();
	}

	[Fact]
	public void TheRoomMarksBothDeployZonesTheChampionColumnsAndTheRows()
	{
		Play.NewRun();
		foreach (ControllerTile t in Data.tiles)
		{
			int i = t.position[0];
			bool lane = t.position[1] >= 1 && t.position[1] <= 3;
			Assert.Equal(lane && (i == 2 || i == 3), t.IsFriendlyDeployArea());
			Assert.Equal(lane && (i == 6 || i == 7), t.IsEnemyDeployArea());
			Assert.Equal(lane && i == 1, t.IsFriendlyHeroDeployArea());
			Assert.Equal(lane && i == 8, t.IsEnemyHeroDeployArea());
			Assert.Equal(t.IsFriendlyDeployArea() || t.IsEnemyDeployArea(), t.IsValidUnitSpace());
			Assert.Equal(lane && (i == 3 || i == 6), t.isFrontRow);
			Assert.Equal(lane && (i == 2 || i == 7), t.isMiddleRow);
			Assert.Equal(lane && (i == 1 || i == 8), t.isBackRow);
		}
		Play.NoErrors();
	}

	[Fact]
	public void OnlyTileEffectsThatExpireAreClearedAtRoundEnd()
	{
		Play.FirstBattle();
		ControllerTile web = Where(t => t.HasTileEffect(CSTileEffect.TileEffect.Web)), other = Tile(4, 2);
		CSTileEffect spikes = UnityEngine.Object.Instantiate(web.GetTileEffect());
		spikes.tileEffect = CSTileEffect.TileEffect.Spikes;
		spikes.destroyAtEndOfTurn = true;
		other.AddTileEffect(spikes);
		ActionTileEffects.RemoveExpiredTileEffects(Data);
		Assert.Null(other.GetTileEffect());
		Assert.True(web.HasTileEffect(CSTileEffect.TileEffect.Web));
		Play.NoErrors();
	}

	[Fact]
	public void InTheSpellRoomTakingARelicLeavesNoOtherToTake()
	{
		Play.FirstBattle();
		Play.WinBattle();
		Play.Run("call ControllerButtonNextRoom#0.ChangeRoom\nwait 5\ncall ControllerButtonNextRoom#1.ChangeRoom\nwait 5");
		Assert.Equal(CSMapEntity.Type.SpellRoom, Data.managerAreas.GetCurrentEntity().entityType);
		ControllerTile relic = Where(t => t.equipmentController != null && t.equipmentController.equipment.IsRelic());
		string id = relic.equipmentController.equipment.GetLocID();
		Click(relic);
		Assert.Contains(Play.RunData.relics, r => r.GetEquipmentData().GetLocID() == id);
		Assert.DoesNotContain(Data.tiles.Cast<ControllerTile>(), t => t.equipmentController != null && t.equipmentController.equipment.IsRelic());
		Play.NoErrors();
	}
}
