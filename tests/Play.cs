using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the game as the start program does: its scenes, built by host/'s own scene code, and the commands a user
/// types. Each start uses a new save folder.
/// </summary>
public static class Play
{
	private static bool registered;

	/// <summary>
	/// Starts SCENE in a fresh save folder and runs its first frame. The engine's random generator starts from the same
	/// seed each time, so a run plays the same way: the first champion card is the Knight with the Banner.
	/// </summary>
	public static void Start(string scene = Scenes.Title, bool editor = false)
	{
		if (!registered)
		{
			Scenes.Register();
			registered = true;
		}
		string saves = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Environment.SetEnvironmentVariable("GAME_SAVE_PATH", saves);
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", saves);
		Engine.editor = editor;
		UnityEngine.Random.InitState(6);
		Engine.Start(scene);
		Engine.Frame();
	}

	/// <summary>Runs typed commands, one a line, and returns what they printed.</summary>
	public static string Run(string commands)
	{
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try
		{
			foreach (string line in commands.Split('\n'))
			{
				Program.Run(line);
			}
		}
		finally
		{
			Console.SetOut(console);
		}
		return output.ToString();
	}

	/// <summary>From the title screen: a new run with the first champion, up to the inn's open door.</summary>
	public static void NewRun()
	{
		Start();
		Run("call ControllerTitleScreenMenu.StartNewGame\ncall ControllerButtonChooseChampion.ChooseChampion\ncall ControllerChampionMenu.ConfirmChampionChoice\nwait 10");
	}

	/// <summary>A new run, through the inn's door into the first battle, ready to plan.</summary>
	public static void FirstBattle()
	{
		NewRun();
		Run("call ControllerButtonNextRoom.ChangeRoom\nwait 5\nkey Space\nwait 3");
	}

	/// <summary>
	/// From the inn, through its door into map room N, as if the rooms before it were done: the inn's door leads on from
	/// the run's room count, into the entity behind the room's door DOOR.
	/// </summary>
	public static void Room(int n, int door = 0, float wait = 5)
	{
		RunData.roomsCompletedInCurrentArea = n - 1;
		Room room = RunData.areaMap.rooms[n];
		room.roomEntity = room.doorOptions[door].mapEntities[0];
		Run("call ControllerButtonNextRoom.ChangeRoom\nwait " + wait);
	}

	private static ManagerTurn.Phase Phase => Battle.managerTurn.GetPhase();

	/// <summary>
	/// Space, then frames until the round is over or the battle decided and its end played out; a dialogue that opens
	/// (the lantern's) is answered.
	/// </summary>
	public static void Round()
	{
		Run("key Space");
		for (int i = 0; i < 30 && (Battle.managerActionQueue.ActionsAreRunning() || Phase != ManagerTurn.Phase.PlanningPhase && Phase != ManagerTurn.Phase.Win); i++)
		{
			Run(Battle.managerUI.controllerDialogue.PanelIsOpen() ? "click\nwait 1\ncall ControllerDialogueButton.ButtonActionIsChosen\nwait 3" : "wait 1");
		}
	}

	/// <summary>Rounds until the battle is won.</summary>
	public static void WinBattle()
	{
		for (int i = 0; i < 10 && Phase != ManagerTurn.Phase.Win; i++)
		{
			Round();
		}
		Assert.Equal(ManagerTurn.Phase.Win, Phase);
	}

	/// <summary>The command that moves the mouse over the tile.</summary>
	public static string Over(ControllerTile tile)
	{
		return $"tile {tile.position[0]} {tile.position[1]}";
	}

	/// <summary>Sets a serialized field that the game keeps private, as a scene or the inspector would.</summary>
	public static void SetField(object target, string field, object value)
	{
		target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).SetValue(target, value);
	}

	public static T Find<T>() where T : UnityEngine.Object
	{
		return UnityEngine.Object.FindObjectOfType<T>();
	}

	public static MetaManagerBattleScene Battle => Find<MetaManagerBattleScene>();

	public static RunData RunData => Find<ManagerSave>().s.runData;

	/// <summary>No exception escaped the game's code.</summary>
	public static void NoErrors()
	{
		Assert.True(Engine.errors.Count == 0, string.Join("\n", Engine.errors.Select(e => e.ToString())));
	}
}
