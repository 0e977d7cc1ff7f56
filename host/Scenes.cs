// The game's scenes, which the engine would load from scene files, built in code: each makes the scene's root objects
// with the game's components and points the fields a scene would wire at the right objects (its panels and buttons,
// its data assets, its UnityEvent listeners). Engine widgets are left to the blank placeholders.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;

public static class Scenes
{
	public const string Title = "TitleScene";

	public const string Battle = "BattleScene";

	public const string Champion = "ChampionScene";

	public static void Register()
	{
		Engine.RegisterScene(Title, BuildTitle);
		Engine.RegisterScene(Battle, BuildBattle);
		Engine.RegisterScene(Champion, BuildChampion);
	}

	private static void BuildTitle()
	{
		Root<MetaManagerTitleScreen>();
		ManagerTitleScreen title = Root<ManagerTitleScreen>();
		title.titleScreenMenu = Child<ControllerTitleScreenMenu>(title, "titleScreenMenu");
		title.championMenu = Child<ControllerChampionMenu>(title, "championMenu");
		title.championMenu.controllerTitleScreenMenu = title.titleScreenMenu;
		title.championMenu.buttons = Enumerable.Range(0, 3).Select(i => Child<ControllerButtonChooseChampion>(title.championMenu, "button" + i)).ToList();
		title.controllerDailyRunPanel = Child<ControllerDailyRunPanel>(title, "controllerDailyRunPanel");
		title.controllerDailyRunPanel.controllerTitleScreenMenu = title.titleScreenMenu;
		title.musicPack = (CSMusicPack)Resources.Load("Data/Music/MP_Title");
		Root<ManagerDebugMenu>();
		Wire(title);
	}

	private static void BuildChampion()
	{
		Root<MetaManagerChampionScreen>();
		ManagerChampionGameScreen screen = Root<ManagerChampionGameScreen>();
		screen.quoteLocIds = new List<string> { "Quote_1" };
		Wire(screen);
	}

	private static void BuildBattle()
	{
		Root<MetaManagerBattleScene>();
		Root<ManagerGameScene>();
		ManagerUI ui = Root<ManagerUI>();
		Root<ManagerActionQueue>();
		Root<ManagerTurn>();
		Root<ManagerBoardInfo>();
		Root<ManagerDeploy>();
		Root<ManagerStatusEffects>();
		ManagerBattleSceneActions actions = Root<ManagerBattleSceneActions>();
		Root<ManagerBattleStats>();
		Root<ManagerDialogue>();
		ManagerLoss loss = Root<ManagerLoss>();
		Root<ManagerTutorial>();
		Root<ManagerBonusObjectives>();
		Root<ManagerCampfire>();
		ManagerResources resources = Root<ManagerResources>();
		Root<CameraShake>();
		Root<ShowAttackOrder>();
		Root<ShowDamage>();
		// The room's own objects come with its prefab, which the game instantiates.
		Wire(ui, "controllerSceneObjects");
		loss.controllerLoseBattlePanel = ui.controllerLoseBattlePanel;
		Wire(loss);
		Wire(resources);
		foreach (FieldInfo f in Fields(typeof(ManagerBattleSceneActions)).Where(f => typeof(ScriptableObject).IsAssignableFrom(f.FieldType)))
		{
			f.SetValue(actions, Resources.Load("Scenes/BattleScene/" + f.Name));
		}
		CSActionSequence close = (CSActionSequence)Resources.Load("Scenes/BattleScene/closeDialogue");
		Set(actions, "timeIsUpWarning", new List<RoomDialogueData> { Speech(Dialogue("TimeIsUpWarning", "TimeIsUp_Option", close, null)) });
		Set(actions, "timeIsUp", new List<RoomDialogueData> { Speech(Dialogue("TimeIsUp", "TimeIsUp_Option", close, null)) });
		loss.dialogueData = Speech(null);
		loss.areaDialogues = new List<DialogueData> { Dialogue("Loss_Dialogue", "Loss_Option", close, loss.ShowDefeatedUnits) };
		loss.dialogueDataFollowUp = Dialogue("Loss_FollowUp", "Loss_FollowUpOption", close, loss.ShowScorePanel);
		loss.dialogueDataFollowUp_Area1 = loss.dialogueDataFollowUp;
	}

	private static RoomDialogueData Speech(DialogueData dialogue)
	{
		return new RoomDialogueData { speakerLocID = "Narrator", speakerVoiceFreq = 1f, dialogueData = dialogue, dialogueSprite = new Sprite() };
	}

	private static DialogueData Dialogue(string locID, string optionLocID, CSActionSequence sequence, UnityAction then)
	{
		DialogueOption option = new DialogueOption { optionLocID = optionLocID, optionActionSequence = sequence, useUnityEvent = then != null, unityEvent = new UnityEvent() };
		if (then != null)
		{
			option.unityEvent.AddListener(then);
		}
		return new DialogueData { dialogueLocID = locID, forcedOption = option, otherOptions = new List<DialogueOption>() };
	}

	/// <summary>The world position of the board's tile I, J.</summary>
	public static Vector3 TilePosition(int i, int j)
	{
		return GridLocation.GridSpaceToWorldSpace(i, j, 0f, UnityEngine.Object.FindObjectOfType<MetaManagerBattleScene>());
	}

	private static T Root<T>() where T : Component
	{
		return new GameObject(typeof(T).Name).AddComponent<T>();
	}

	private static T Child<T>(Component parent, string name) where T : Component
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		return go.AddComponent<T>();
	}

	private static void Set(object target, string field, object value)
	{
		Fields(target.GetType()).First(f => f.Name == field).SetValue(target, value);
	}

	/// <summary>The scene's serialized fields of a component: public ones and [SerializeField] ones.</summary>
	private static IEnumerable<FieldInfo> Fields(Type type)
	{
		for (Type t = type; t != null && t.Assembly == typeof(ManagerUI).Assembly; t = t.BaseType)
		{
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (f.IsPublic || f.IsDefined(typeof(SerializeField)))
				{
					yield return f;
				}
			}
		}
	}

	/// <summary>
	/// Each panel, button or widget script that a component names and the scene has not set gets its own object, a
	/// child named after the field, and so on down. Managers are found by the game itself and are not wired.
	/// </summary>
	private static void Wire(Component component, string skip = null)
	{
		foreach (FieldInfo f in Fields(component.GetType()).Where(f => f.Name != skip))
		{
			Type type = f.FieldType;
			object value = f.GetValue(component);
			if (value == null && typeof(MonoBehaviour).IsAssignableFrom(type) && type.Assembly == typeof(ManagerUI).Assembly && !type.Name.Contains("Manager"))
			{
				GameObject go = new GameObject(f.Name);
				go.transform.SetParent(component.transform, false);
				value = go.AddComponent(type);
				f.SetValue(component, value);
			}
			foreach (Component part in (value as System.Collections.IEnumerable ?? new[] { value }).OfType<Component>())
			{
				if (part.transform.parent == component.transform)
				{
					Wire(part);
				}
			}
		}
	}
}
