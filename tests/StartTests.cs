/*
 * Plays from the title through the first battle, ending four rounds with Space and 15-second waits
 * until the Win phase shows VICTORY. Then it takes the door and checks that 2 rooms count as
 * completed.
 */
using Xunit;

public class StartTests
{
	[Fact]
	public void ANewRunGoesFromTheTitleThroughTheFirstBattleIntoTheNextRoom()
	{
		Play.FirstBattle();
		Assert.Equal(CSMapEntity.Type.Battle, Play.Battle.managerAreas.GetCurrentEntity().entityType);
		string shown = Play.Run("key Space\nwait 15\nkey Space\nwait 15\nkey Space\nwait 15\nkey Space\nwait 15\nshow");
		Assert.Equal(ManagerTurn.Phase.Win, Play.Battle.managerTurn.GetPhase());
		Assert.Contains("VICTORY", shown);
		Play.Run("call ControllerButtonNextRoom.ChangeRoom\nwait 5");
		Assert.Equal(2, Play.RunData.roomsCompletedInCurrentArea);
		Play.NoErrors();
	}
}
