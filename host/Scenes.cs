// The game's scenes, which the engine would load from scene files, built in code: each makes the scene's root objects
// with the game's components and points the fields a scene would wire at the right objects (its panels and buttons,
// its data assets, its UnityEvent listeners) and lays out what a panel or a button holds. Other engine widgets are left
// to the blank placeholders.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Scenes
{
	public const string Title = "TitleScene";

	public const string Battle = "BattleScene";

	public const string Champion = "ChampionScene";

	public const string Trailer = "TrailerScene";

	/// <summary>The methods of the link buttons, on the title screen and on the demo's end panel.</summary>
	private static readonly string[] links = { "OpenSteamStorePage", "OpenTwitter", "OpenFeedbackSurvey" };

	public static void Register()
	{
		Engine.RegisterScene(Title, BuildTitle);
		Engine.RegisterScene(Battle, BuildBattle);
		Engine.RegisterScene(Champion, BuildChampion);
		Engine.RegisterScene(Trailer, BuildTrailer);
	}

	private static void BuildTitle()
	{
		Root<MetaManagerTitleScreen>();
		ManagerTitleScreen title = Root<ManagerTitleScreen>();
		title.titleScreenMenu = Child<ControllerTitleScreenMenu>(title, "titleScreenMenu");
		title.championMenu = Child<ControllerChampionMenu>(title, "championMenu");
		title.championMenu.controllerTitleScreenMenu = title.titleScreenMenu;
		// The champion cards sit in the choice panel, which the menu shows and hides.
		title.championMenu.chooseChampionObj = Child<Transform>(title.championMenu, "chooseChampionObj").gameObject;
		title.championMenu.buttons = Enumerable.Range(0, 3).Select(i => Card(title.championMenu.chooseChampionObj.transform, "button" + i)).ToList();
		title.championMenu.buttons.ForEach(b => OnClick(b.button, b, "ChooseChampion"));
		ControllerDailyRunPanel daily = title.controllerDailyRunPanel = Child<ControllerDailyRunPanel>(title, "controllerDailyRunPanel");
		daily.controllerTitleScreenMenu = title.titleScreenMenu;
		daily.championButton = Card(Parent(daily, "championButton"), "championButton");
		ManagerDebugMenu debug = Root<ManagerDebugMenu>();
		Wire(debug);
		Wire(title);
		// The title menu's buttons, each on the object of its animations.
		ControllerTitleScreenMenu menu = title.titleScreenMenu;
		OnClick(menu.newGameButton.gameObject.AddComponent<Button>(), menu, "StartNewGame");
		OnClick(menu.dailyRunButton.gameObject.AddComponent<Button>(), menu, "StartDailyRun");
		OnClick(menu.continueButton.gameObject.AddComponent<Button>(), menu, "ContinueSavedGame");
		ControllerChampionMenu champions = title.championMenu;
		OnClick(champions.confirmChoice, champions, "ConfirmChampionChoice");
		OnClick(champions.increaseDifficulty, champions, "IncrementDifficulty");
		OnClick(champions.decreaseDifficulty, champions, "DecrementDifficulty");
		AddButton(champions, "chooseChampionObj", champions, "HideMenu");
		AddButton(daily, "panelObj", daily, "StartDailyRun");
		AddButton(daily, "panelObj", daily, "HideMenu");
		AddButton(title, "betaPopupObj", title, "ShowBetaPopUp", false);
		AddButton(title, "demoPopupObj", title, "ShowDemoPopUp", false);
		links.ToList().ForEach(m => AddButton(title, "links", title, m));
		new[] { "DeleteAccountData", "UnlockAllUnits", "UseTestingData", "UseDebugEnemyGroup" }.ToList().ForEach(m => AddButton(debug, "menuObj", debug, m));
		HoldOff((daily, "panelObj"));
	}

	/// <summary>A champion card: one object with its button and the button's animations, which look for it there.</summary>
	private static ControllerButtonChooseChampion Card(Transform parent, string name)
	{
		ControllerButtonChooseChampion card = Child<ControllerButtonChooseChampion>(parent, name);
		card.button = card.gameObject.AddComponent<Button>();
		card.animations = card.gameObject.AddComponent<ButtonAnimations>();
		return card;
	}

	private static void BuildChampion()
	{
		Root<MetaManagerChampionScreen>();
		ManagerChampionGameScreen screen = Root<ManagerChampionGameScreen>();
		Wire(screen);
		HoldOff((screen.championMenu, "chooseChampionObj"));
	}

	/// <summary>The trailer helpers: the showcase cycles three shots, the first one on; the cursor is hidden.</summary>
	private static void BuildTrailer()
	{
		TrailerShowcase showcase = Root<TrailerShowcase>();
		showcase.gameObject.AddComponent<TrailerHideCursor>();
		showcase.gameObjects = new List<GameObject>();
		for (int i = 0; i < 3; i++)
		{
			TextMeshProUGUI shot = Child<TextMeshProUGUI>(showcase, "shot" + i);
			shot.text = "Shot " + (i + 1);
			shot.gameObject.SetActive(i == 0);
			showcase.gameObjects.Add(shot.gameObject);
		}
	}

	private static void BuildBattle()
	{
		Root<MetaManagerBattleScene>();
		Root<ManagerGameScene>();
		ManagerUI ui = Root<ManagerUI>();
		Root<ManagerActionQueue>();
		ManagerTurn turn = Root<ManagerTurn>();
		Root<ManagerBoardInfo>();
		Root<ManagerDeploy>();
		Root<ManagerStatusEffects>();
		Root<ManagerBattleSceneActions>();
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
		// The unit panel writes a usable attack in white and one out of position in grey.
		(ui.contollerUIInfoPanel.activeColor, ui.contollerUIInfoPanel.inactiveColor) = (Color.white, Color.gray);
		AddButton(ui.controllerLevelUpPanel, "panelObj", ui.controllerLevelUpPanel, "ClosePanel");
		AddButton(ui.controllerTutorialTextPanel, "panelObj", ui.controllerTutorialTextPanel, "ClosePanel");
		// The reset and abandon panels: their texts, and their buttons.
		foreach ((ControllerConfirmationPanel panel, string id) in new[] { (ui.controllerConfirmResetBattle, "ConfirmReset"), (ui.controllerConfirmAbandonRun, "ConfirmAbandon") })
		{
			(panel.textLocID, panel.descriptionLocID, panel.confirmLocID, panel.cancelLocID) = (id + "_Title", id + "_Description", "Confirm", "Cancel");
			OnClick(panel.buttonCancel, panel, "CancelPanel");
		}
		OnClick(ui.controllerButtonResetBattle.button, ui.controllerConfirmResetBattle, "ShowPanel");
		OnClick(ui.controllerConfirmResetBattle.buttonConfirm, ui.controllerConfirmResetBattle, "ResetBattle");
		OnClick(ui.controllerConfirmAbandonRun.buttonConfirm, ui.controllerBattleSceneMenu, "MenuAbandonRun");
		// The pause menu's buttons, each with its label.
		ControllerBattleSceneMenu menu = ui.controllerBattleSceneMenu;
		menu.menuOpenButton = OnClick(Child<Button>(menu, "menuOpenButton"), menu, "ToggleMenu");
		foreach ((Component target, string method, string label) in new (Component, string, string)[] { (menu, "ShowSettings", "SETTINGS"), (ui.controllerConfirmAbandonRun, "ShowPanel", "ABANDON RUN"), (menu, "MenuQuitGame", "QUIT") })
		{
			Child<TextMeshProUGUI>(AddButton(menu, "menuObj", target, method), "label").text = label;
		}
		ControllerBestiary bestiary = ui.controllerBestiary;
		OnClick(bestiary.increasePage, bestiary, "IncreasePage");
		OnClick(bestiary.decreasePage, bestiary, "DecreasePage");
		foreach ((Button button, int level) in new[] { (bestiary.showLevel1, 1), (bestiary.showLevel2, 2), (bestiary.showLevel3, 3) })
		{
			OnClick(button, bestiary, "ShowLevel", level);
		}
		AddButton(bestiary, "windowObj", bestiary, "CloseWindow", true);
		links.ToList().ForEach(m => AddButton(ui.controllerDemoEnd, "panelObj", ui.controllerDemoEnd, m));
		// The score panel goes on through its unlock panels: the unit's back to it, the difficulty's to the main menu.
		ControllerScorePanel score = ui.controllrScorePanel;
		OnClick(score.continueButton, score, "ContinueScorePanel");
		AddButton(score.unitUnlockPanel, "panelObj", score, "ContinueScorePanel");
		AddButton(score.newDifficultyUnlocked, "panelObj", score, "ReturnToMainMenu");
		OnClick(ui.controllerSellPanel.button, ui.controllerSellPanel, "SellUnitOrItem");
		OnClick(ui.refreshStoreButton.button, ui.refreshStoreButton, "RefreshStore");
		OnClick(ui.refreshCampfireButton.button, ui.refreshCampfireButton, "RefreshCampfire");
		OnClick(ui.returnToInnButton.button, ui.returnToInnButton, "ReturnToInn");
		OnClick(ui.endTurnButton.button, turn, "StartAttackPhase");
		// The preview cards show their unit at full health.
		bestiary.unitDisplay.alwaysShowAtMaxHealth = true;
		score.unitUnlockPanel.uIInfoPanel.alwaysShowAtMaxHealth = true;
		// A boss's death leaves a gravestone.
		ui.controllerBossDeathEffect.gravestonePrefab = Resources.Load("Prefabs/Animations/Gravestone") as GameObject;
		// The choose-relic panel's slots: each a button that takes its relic, with the relic's image, name and description.
		ControllerSpellUnlockPanel unlock = ui.controllerSpellUnlockPanel;
		List<Button> choices = Enumerable.Range(0, 3).Select(i => OnClick(Child<Button>(Holder(unlock, "panelObj"), "choice" + i), unlock, "ChooseRelic", i)).ToList();
		unlock.choiceObjs = choices.Select(b => b.gameObject).ToList();
		unlock.choiceImages = choices.Select(b => Child<Image>(b, "choiceImage")).ToList();
		unlock.choiceNames = choices.Select(b => Child<TextMeshProUGUI>(b, "choiceName")).ToList();
		unlock.choiceDescriptions = choices.Select(b => Child<TextMeshProUGUI>(b, "choiceDescription")).ToList();
		// The spell panel's buttons, one a spell slot.
		ControllerSpellPanel spells = ui.controllerSpellPanel;
		spells.spellButtons = Enumerable.Range(0, 3).Select(i => Child<ControllerSpellButton>(spells.panel.transform, "spellButton" + i)).ToList();
		spells.spellButtons.ForEach(b =>
		{
			Wire(b);
			OnClick(b.button, b, "DeploySpell");
		});
		loss.controllerLoseBattlePanel = ui.controllerLoseBattlePanel;
		Wire(loss);
		// The panels, effects and buttons that the game shows in play, the boss previews among them.
		HoldOff(new (Component, string)[] { (ui.controllerConfirmAbandonRun, "panelObj"), (ui.controllerSpellUnlockPanel, "panelObj"), (ui.controllerTutorialTextPanel, "panelObj"),
			(ui.controllerLevelUpPanel, "panelObj"), (ui.controllerLoseBattlePanel, "panelObj"), (ui.controllerBossDeathEffect, "bossOutline"),
			(ui.controllerBossDeathEffect, "rocksContainer"), (loss.controllerLossEffect, "effectObj"), (ui, "returnToInnButton"), (score, "panelObj"),
			(score.unitUnlockPanel, "panelObj"), (score.newDifficultyUnlocked, "panelObj"), (ui.controllerUnitUnlockPanel, "panelObj"),
			(ui.controllerOutOfTime, "effectObj"), (ui.controllerDefeatAbaddon, "panelObj") }
			.Concat(Fields(typeof(ManagerUI)).Where(f => f.FieldType == typeof(ControllerBossPreview)).Select(f => ((Component)f.GetValue(ui), "panelObj"))).ToArray());
		Wire(resources);
		OnClick(resources.controllerFastForward.button, resources.controllerFastForward, "ChangeSpeed");
		// The resource widgets' tips are texts the game sets (ManagerResources.SetToolTips), not links.
		foreach (FieldInfo f in Fields(typeof(ManagerResources)).Where(f => f.FieldType == typeof(ToolTipUIText)))
		{
			((ToolTipUIText)f.GetValue(resources)).toolTipType = CCToolTipData.ToolTipType.SetText;
		}
		foreach (DialogueData dialogue in loss.areaDialogues)
		{
			dialogue.forcedOption.unityEvent.AddListener(loss.ShowDefeatedUnits);
		}
		loss.dialogueDataFollowUp.forcedOption.unityEvent.AddListener(loss.ShowScorePanel);
		loss.dialogueDataFollowUp_Area1.forcedOption.unityEvent.AddListener(loss.ShowScorePanel);
	}

	/// <summary>The world position of the board's tile I, J.</summary>
	public static Vector3 TilePosition(int i, int j)
	{
		return GridLocation.GridSpaceToWorldSpace(i, j, 0f, UnityEngine.Object.FindObjectOfType<MetaManagerBattleScene>());
	}

	/// <summary>A root object with the component; its data assets come from the prefab Prefabs/SceneData/TYPE, if any.</summary>
	private static T Root<T>() where T : Component
	{
		GameObject prefab = Resources.Load("Prefabs/SceneData/" + typeof(T).Name) as GameObject;
		GameObject go = prefab != null ? UnityEngine.Object.Instantiate(prefab) : new GameObject();
		go.name = typeof(T).Name;
		return go.GetComponent<T>() ?? go.AddComponent<T>();
	}

	private static T Child<T>(Component parent, string name) where T : Component
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		return go.GetComponent<T>() ?? go.AddComponent<T>();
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
	/// Where a component shows and hides some of its objects as one: "TYPE.HOLDER" puts each object of a TYPE component
	/// inside the object of its field HOLDER (a panel, a button with its label), "TYPE.HOLDER: FIELD..." only those (the
	/// score panel's unlock panels open as it closes); the first entry that places a field counts.
	/// </summary>
	private static readonly string[] layout =
	{
		"ControllerUIInfoPanel.panelObject", "ControllerUnitUnlockPanel.panelObj", "ControllerLevelUpPanel.panelObj",
		"ControllerEquipmentInfoPanel.costObject: costText", "ControllerEquipmentInfoPanel.panelObj", "ControllerSpellPanel.panel",
		"ControllerTutorialTextPanel.panelObj", "ControllerBossPreview.panelObj", "ControllerPhaseInfo.panelObj",
		"ControllerObjectives.panelObj", "ControllerDifficultyUnlocked.panelObj", "ControllerHazardRoom.panelObj",
		"ControllerScorePanel.panelObj: scoreLineParent title finalScore bestScore bestScoreText playerLevelText giftText unlockPopup levelSlider sliderFill continueButton",
		"ControllerRoundTitle.panelObj", "ControllerBossHealthBar.panelObj", "ControllerConfirmationPanel.panelObj",
		"ControllerDefeatAbaddon.panelObj", "ControllerSellPanel.panelObj", "ControllerBestiary.windowObj", "ControllerLoseBattlePanel.panelObj",
		"ControllerButtonResetBattle.buttonObj", "ControllerEndTurnButton.button", "ControllerRefreshCampfireButton.button",
		"ControllerRefreshStore.button", "ControllerButtonReturnToInn.button", "ControllerFastForward.button", "ControllerSpellButton.button",
		"ControllerChampionMenu.chooseChampionObj", "ControllerDailyRunPanel.panelObj", "ManagerDebugMenu.menuObj",
	};

	/// <summary>
	/// Each panel, button or widget script that a component names and the scene has not set gets its own object, a
	/// child named after the field, and so on down; so does each engine widget that the layout puts in a holder (the
	/// others are left to the blank placeholders). Managers are found by the game itself and are not wired.
	/// </summary>
	private static void Wire(Component component, string skip = null)
	{
		foreach (FieldInfo f in Fields(component.GetType()).Where(f => f.Name != skip))
		{
			Type type = f.FieldType;
			object value = f.GetValue(component);
			bool engine = type.Assembly == typeof(GameObject).Assembly && (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type));
			if (value == null && (typeof(MonoBehaviour).IsAssignableFrom(type) && type.Assembly == typeof(ManagerUI).Assembly && !type.Name.Contains("Manager")
				|| engine && Parent(component, f.Name) != component.transform))
			{
				value = Make(component, f);
			}
			foreach (Component part in (value as System.Collections.IEnumerable ?? new[] { value }).OfType<Component>())
			{
				if (part != component && Below(part.transform, component.transform))
				{
					Wire(part);
				}
			}
		}
	}

	/// <summary>The object of the component's field: the one set, else a new one named after the field.</summary>
	private static object Make(Component component, FieldInfo f)
	{
		if (f.GetValue(component) == null)
		{
			GameObject go = new GameObject(f.Name);
			go.transform.SetParent(Parent(component, f.Name), false);
			f.SetValue(component, f.FieldType == typeof(GameObject) ? go : typeof(Transform).IsAssignableFrom(f.FieldType) ? go.transform : go.AddComponent(f.FieldType));
		}
		return f.GetValue(component);
	}

	/// <summary>The object that holds the component's FIELD in the layout, else the component's own.</summary>
	private static Transform Parent(Component component, string field)
	{
		string[] entry = layout.Select(e => e.Split(':')).FirstOrDefault(e => e[0].StartsWith(component.GetType().Name + ".")
			&& !e[0].EndsWith("." + field) && (e.Length == 1 || e[1].Split(' ').Contains(field)));
		return entry == null ? component.transform : Holder(component, entry[0].Split('.')[1]);
	}

	/// <summary>The object of the component's FIELD, made if none.</summary>
	private static Transform Holder(Component component, string field)
	{
		object holder = Make(component, Fields(component.GetType()).First(f => f.Name == field));
		return (holder as GameObject)?.transform ?? ((Component)holder).transform;
	}

	/// <summary>What the game switches on, the scene holds off: the object of each owner's FIELD.</summary>
	private static void HoldOff(params (Component owner, string field)[] objects)
	{
		foreach ((Component owner, string field) in objects)
		{
			Holder(owner, field).gameObject.SetActive(false);
		}
	}

	/// <summary>A new button inside the object of the owner's field HOLDER, named after its method, its onClick calling the target's METHOD.</summary>
	private static Button AddButton(Component owner, string holder, Component target, string method, object argument = null)
	{
		return OnClick(Child<Button>(Holder(owner, holder), method), target, method, argument);
	}

	/// <summary>The button, its onClick calling the target's METHOD (with the argument, if one), as a scene file saves it.</summary>
	private static Button OnClick(Button button, Component target, string method, object argument = null)
	{
		button.onClick.calls.Add(new PersistentCall { target = target, method = method, argument = argument });
		return button;
	}

	private static bool Below(Transform t, Transform ancestor)
	{
		return t != null && (t.parent == ancestor || Below(t.parent, ancestor));
	}
}
