/*
 * Drives the battle HUD for run resources: gold, the turn lantern, party size against its limit,
 * floor progress, relics, the difficulty badge and their tooltips. It reads and writes run data
 * through the save manager reached from the passed-in meta objects. The lantern count is private
 * state that `ResetLantern` sets from the starting data and `DecreaseLantern` lowers once per
 * call; at low and negative values it triggers warnings and enemy spawns, and `GetRoundsTaken`
 * turns it into a score figure. `Update` advances a four-step animation counter, scaled by the
 * fast-forward speed, which other code reads through `AnimationState`. Static helpers derive a day
 * index and the seconds until the next day from a fixed UTC epoch.
 */
using System;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class ManagerResources : MonoBehaviour {
    [SerializeField]
    TextMeshProUGUI partyLimit;
    [SerializeField]
    TextMeshProUGUI turnsRemaining;
    [SerializeField]
    TextMeshProUGUI floorsProgressed;
    [SerializeField]
    TextMeshProUGUI gold;
    [SerializeField]
    GameObject turnsRemainingObj;
    [SerializeField]
    GameObject relicContainer;
    [SerializeField]
    GameObject attackOrderObj;
    [SerializeField]
    GameObject showDamageObj;
    [SerializeField]
    Image difficultyImage;
    [SerializeField]
    ToolTipUIText partyLimitToolTip;
    [SerializeField]
    ToolTipUIText turnsRemainingToolTip;
    [SerializeField]
    ToolTipUIText goldToolTip;
    [SerializeField]
    ToolTipUIText fastFowardToolTip;
    [SerializeField]
    ToolTipUIText difficultyToolTip;
    [SerializeField]
    ToolTipUIText floorsProgressedToolTip;
    [SerializeField]
    ToolTipUIText attackOrderObjToolTip;
    [SerializeField]
    ToolTipUIText showDamageObjToolTip;
    public Image floorProgressImage;
    public Sprite battlesRemainingSpriteAboveZero;
    public Sprite battlesRemainingSpriteAtZero;
    public Sprite bossFloorSprite;
    public Sprite dailyRunSprite;
    public AudioClip goldChangeSound;
    public ControllerFastForward controllerFastForward;

    /// <summary>
    /// The starting value is replaced by `ResetLantern`. The count keeps going below zero as turns
    /// run past the limit, and the displayed value is clamped.
    /// </summary>
    int lanternAmount = 8;
    /// <summary>
    /// Counts down toward the next animation step and is refilled to `timeIncrement`.
    /// </summary>
    float time = 0;
    float timeIncrement = 0.2f;
    /// <summary>
    /// Cycles through 0 to 3 and is read by other code through `AnimationState`.
    /// </summary>
    int animationState = 0;

    private void Update()
    {
        UpdateTime();
    }

    /// <summary>
    /// While time remains, it is reduced by `deltaTime` times the animation speed. Once it reaches
    /// zero or below, the state advances and the timer refills to 0.2, and any overshoot is
    /// discarded. At speed 2, a step happens about every 0.1 seconds.
    /// </summary>
    private void UpdateTime()
    {
        if (time > 0)
        {
            time -= Time.deltaTime * GetAnimationSpeed();
        }
        else
        {
            IncreaseAnimationState();
            time = timeIncrement;
        }
    }

    /// <summary>
    /// `ChangeGold(0, ...)` only redraws and clamps the stored gold. With a zero change, no sound
    /// plays.
    /// </summary>
    public void RefreshResources(MetaManagerBattleScene meta)
    {
        ChangeGold(0, meta.metaManagerAllScenes);
        UpdateLantern(meta.metaManagerAllScenes);
        UpdatePartyLimit(meta);
    }

    /// <summary>
    /// Localization must already be loaded, or these tooltips show the raw IDs.
    /// </summary>
    public void SetToolTips(MetaManagerBattleScene meta)
    {
        // Tooltips
        partyLimitToolTip.SetTooltipText(
            meta.managerLocalization.GetString("PartyLimitToolTip_Title"),
            meta.managerLocalization.GetString("PartyLimitToolTip")
        );
        turnsRemainingToolTip.SetTooltipText(
            meta.managerLocalization.GetString("TurnsRemainingToolTip_Title"),
            meta.managerLocalization.GetString("TurnsRemainingToolTip")
        );
        goldToolTip.SetTooltipText(
            meta.managerLocalization.GetString("GoldToolTip_Title"),
            meta.managerLocalization.GetString("GoldToolTip")
        );
        fastFowardToolTip.SetTooltipText(
            meta.managerLocalization.GetString("FastForwardToolTip_Title"),
            meta.managerLocalization.GetString("FastForwardToolTip")
        );
        floorsProgressedToolTip.SetTooltipText(
            meta.managerLocalization.GetString("FloorsProgressedToolTip_Title"),
            meta.managerLocalization.GetString("FloorsProgressedToolTip")
        );
    }

    //Display the floor number
    public void UpdateFloorNumber(MetaManagerBattleScene meta)
    {
        // The room number is shown plus one. The total comes only from the first group of the
        // current area.
        int curBattleNumber = meta.managerAreas.GetCurrentDungeonRoom().roomNumber + 1;
        int numberOfBattles = meta.managerAreas.GetCurrentArea().mapEntitiesGroups[0].mapRooms.Count;
        floorsProgressed.text = string.Format("{0}/{1}", curBattleNumber, numberOfBattles);
        // The boss sprite is set when the last room is reached. This method never switches it
        // back.
        if (numberOfBattles == curBattleNumber)
        {
            floorProgressImage.sprite = bossFloorSprite;
        }
    }

    /// <summary>
    /// A result below zero records an error and is stored as zero. Example: 10 gold with a change
    /// of -15 records "-5" and saves 0. The button refresh runs after every change, including zero.
    /// </summary>
    public void ChangeGold(int change, MetaManagerAllScenes meta)
    {
        int newGold = meta.managerSave.s.runData.gold + change;
        if (newGold < 0)
        {
            ManagerDebug.RecordError(string.Format("Gold is less than zero ({0})", newGold));
        }
        meta.managerSave.s.runData.gold = newGold < 0 ? 0 : newGold;
        gold.text = meta.managerSave.s.runData.gold.ToString();
        //play sfx:
        if (change != 0)
        {
            meta.managerSound.PlaySFX(goldChangeSound, 1.0f, .95f, 1.05f);
        }
        RefreshGoldRelatedButtons();
    }

    /// <summary>
    /// Looks up the return-to-inn button each time, so its state follows the current gold. It does
    /// nothing when that button is not in the scene.
    /// </summary>
    void RefreshGoldRelatedButtons()
    {
        if(FindObjectOfType<ControllerButtonReturnToInn>() != null)
        {
            FindObjectOfType<ControllerButtonReturnToInn>().RefreshButton(FindObjectOfType<MetaManagerBattleScene>());
        }
    }

    public int GetGoldAmount(MetaManagerAllScenes meta)
    {
        return meta.managerSave.s.runData.gold;
    }

    public void HideLantern()
    {
        turnsRemainingObj.SetActive(false);
    }

    /// <summary>
    /// Refills the lantern to the starting data's `maxTurns` and redraws it.
    /// </summary>
    public void ResetLantern(MetaManagerAllScenes meta)
    {
        lanternAmount = GetMaxTurns(meta);
        UpdateLantern(meta);
    }

    public int GetMaxTurns(MetaManagerAllScenes meta)
    {
        return meta.GetStartingData().maxTurns;
    }

    /// <summary>
    /// The count is lowered and redrawn before the checks, so the display updates in every room.
    /// Warnings and spawns happen only in Battle entities that do not ignore the time limit. At 1 a
    /// warning plays. At 0 the time-up dialogue, a spawn, the out-of-time effect and a lower music
    /// pitch all happen. From -1 to -7 a fixed spawn schedule applies, and any value below that
    /// spawns with (1, 2) on every call.
    /// </summary>
    public void DecreaseLantern(MetaManagerBattleScene meta)
    {
        lanternAmount--;
        UpdateLantern(meta.metaManagerAllScenes);
        var battleActions = meta.managerBattleSceneActions;
        
        if (meta.managerAreas.GetCurrentEntity().entityType != CSMapEntity.Type.Battle)
        {
            return;
        }
        if (meta.managerAreas.GetCurrentEntity().GetEntityData().ignoreTimeLimit)
        {
            return;
        }

        //The following below spawns extra enemies at certain phases of the lantern (running out of time)
        switch (lanternAmount)
        {
        case 1:
            meta.managerSound.PlayOutOfTime();
            battleActions.TimeIsUpWarningDialogue();
            break;
        case 0:
            meta.managerSound.PlayOutOfTime();
            battleActions.TimeIsUpDialogue();
            battleActions.SpawnEnemiesAfterTimerRunsOut(1, 0);
            meta.managerUI.controllerOutOfTime.StartOutOfTimeEffect();
            meta.managerSound.SetMusicPitch(0.8f);
            break;
        case -1:
            battleActions.SpawnEnemiesAfterTimerRunsOut(0, 0);
            break;
        case -2:
            battleActions.SpawnEnemiesAfterTimerRunsOut(1, 0);
            break;
        case -3:
            battleActions.SpawnEnemiesAfterTimerRunsOut(1, 0);
            break;
        case -4:
            battleActions.SpawnEnemiesAfterTimerRunsOut(2, 0);
            break;
        case -5:
            battleActions.SpawnEnemiesAfterTimerRunsOut(0, 1);
            break;
        case -6:
            battleActions.SpawnEnemiesAfterTimerRunsOut(1, 0);
            break;
        case -7:
            battleActions.SpawnEnemiesAfterTimerRunsOut(2, 1);
            break;
        default:
            // Values above 1 also land here, and this check makes them do nothing.
            if (lanternAmount < 0)
            {
                battleActions.SpawnEnemiesAfterTimerRunsOut(1, 2);
            }
            break;
        }
    }

    public void UpdateLantern(MetaManagerAllScenes meta)
	{
        var max = GetMaxTurns(meta);
		// The internal count can be negative, but the display stops at zero. A lantern of -3 with
		// a maximum of 8 shows "0/8".
		string endString = string.Format("{0}/{1}", Mathf.Max(0, lanternAmount), max);
		turnsRemaining.text = endString;
	}

    public int GetCurrentLantern()
    {
        return lanternAmount;
    }

    public void UpdatePartyLimit (MetaManagerBattleScene meta)
	{
		int count = GetNumberOfPartyMembers(meta);
		partyLimit.text = string.Format ("{0}/{1}", count.ToString (), GetUnitLimit(meta));
	}

    /// <summary>
    /// The limit is 5 plus the party-limit modifier of each owned relic. Two relics with modifier 1
    /// give a limit of 7.
    /// </summary>
    int GetUnitLimit(MetaManagerBattleScene meta)
    {
        int limit = 5;
        foreach(CCEquipment equipment in meta.managerSave.s.runData.relics)
        {
            limit += equipment.GetEquipmentData().GetPartyLimitModifier();
        }
        return limit;
    }

    /// <summary>
    /// Counts only units that are not enemies, not summoned and not exempt from the party limit.
    /// Every tile in the grid must be non-null, because each tile is dereferenced. Using the lower
    /// and upper bounds covers the whole array whatever its index base.
    /// </summary>
    public int GetNumberOfPartyMembers(MetaManagerBattleScene meta)
    {
        int count = 0;
        ControllerTile[,] tiles = meta.tiles;
        for (int i = tiles.GetLowerBound(0); i <= tiles.GetUpperBound(0); i++)
        {
            for (int j = tiles.GetLowerBound(1); j <= tiles.GetUpperBound(1); j++)
            {
                ControllerTile tile = tiles[i, j];
                if (tile.unitController == null)
                {
                    continue;
                }
                if (tile.unitController.unit.enemy)
                {
                    continue;
                }
                if (tile.unitController.unit.isSummonedUnit)
                {
                    continue;
                }
                if (tile.unitController.unit.IgnorePartySizeLimits())
                {
                    continue;
                }
                count++;
            }
        }
        return count;
    }

	public static DateTime GetEpochStart ()
	{
		return new DateTime (2020, 12, 18, 9, 0, 0, DateTimeKind.Utc);
	}

	/// <summary>
	/// Whole seconds since the epoch, taken modulo 86400, give the position within the current day
	/// counted from the epoch's time of day. The result is what remains of that day; for example,
	/// 3600 seconds in returns 82800.
	/// </summary>
	public static int GetSecondsTillNewDay()
	{
        DateTime epoch = GetEpochStart();
        int totalSeconds = (int)(DateTime.UtcNow - epoch).TotalSeconds % 86400;
        return Math.Abs(86400 - totalSeconds);
    }

    /// <summary>
    /// In the editor, a non-negative `overRideDay` replaces the real day. Otherwise the result is
    /// whole days since the epoch, truncated by the cast.
    /// </summary>
    public static int GetDay(MetaManagerAllScenes meta)
    {
        if(Application.isEditor)
        {
            if(meta.GetStartingData().overRideDay >= 0)
            {
                return meta.GetStartingData().overRideDay;
            }
        }
        DateTime epoch = GetEpochStart();
        return Math.Abs((int)(DateTime.UtcNow - epoch).TotalDays);
    }

    /// <summary>
    /// Counts as full once the member count reaches the limit, not only when it passes it.
    /// </summary>
    public bool PartyIsFull(MetaManagerBattleScene meta)
    {
        if (GetNumberOfPartyMembers(meta) >= GetUnitLimit(meta))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// The relic is saved first. Every occupied tile then redraws its status effects, and the relic
    /// bar is rebuilt from the saved list.
    /// </summary>
    public void AddRelic(CCEquipment equipment, MetaManagerBattleScene data)
    {
        data.managerSave.s.runData.relics.Add(equipment);
        ControllerTile[,] tiles = data.tiles;
        for (int i = tiles.GetLowerBound(0); i <= tiles.GetUpperBound(0); i++)
        {
            for (int j = tiles.GetLowerBound(1); j <= tiles.GetUpperBound(1); j++)
            {
                ControllerTile tile = tiles[i, j];
                if(tile.unitController == null)
                {
                    continue;
                }
                tile.unitController.ShowStatusEffects(data);
            }
        }
        ShowRelics(data);
    }

    /// <summary>
    /// Destroys every `ControllerRelic` in the scene, not only those under the container, then
    /// creates one per saved relic in list order. Passing false to `SetParent` lets each new relic
    /// take its layout from the container. Each relic also keeps a reference to its controller.
    /// </summary>
    public void ShowRelics (MetaManagerBattleScene data)
	{
        foreach(ControllerRelic controller in FindObjectsOfType<ControllerRelic>())
        {
            Destroy(controller.gameObject);
        }
		foreach (CCEquipment equipment in data.managerSave.s.runData.relics)
        {
            GameObject relic = Instantiate(Resources.Load ("Prefabs/UI/Relic") as GameObject);
			relic.transform.SetParent(relicContainer.transform, false);
			ControllerRelic controller = relic.GetComponent<ControllerRelic>();
			controller.SetRelic(equipment, data);
            equipment.SetControllerRelic(controller);
        }
	}

    /// <summary>
    /// Without a fast-forward controller, both speeds default to 1.
    /// </summary>
    public int GetSpeed()
    {
        if(controllerFastForward == null)
        {
            return 1;
        }
        return controllerFastForward.GetSpeed();
    }

    public float GetAnimationSpeed()
    {
        if (controllerFastForward == null)
        {
            return 1;
        }
        return controllerFastForward.GetBounceSpeed();
    }

    void IncreaseAnimationState()
    {
        animationState++;
        animationState %= 4;
    }

    public int AnimationState()
    {
        return animationState;
    }

    /// <summary>
    /// A daily run takes precedence, and its title is used as given, without localization.
    /// Otherwise the badge shows the current difficulty level, and it is hidden when there is no
    /// level or the level hides its description.
    /// </summary>
    public void ShowDifficulty(MetaManagerBattleScene data)
    {
        CCDailyRun dailyRun = data.managerSave.s.runData.dailyRun;
        if (dailyRun != null && data.managerSave.s.runData.IsDailyRun())
        {
            difficultyImage.gameObject.SetActive(true);
            difficultyToolTip.SetTooltipText(dailyRun.GetDailyRunTitle(),
                                                data.managerLocalization.GetString(dailyRun.GetDailyRunData().GetDescriptionID()));
            difficultyImage.sprite = dailyRunSprite;
            return;
        }
        CSDifficultyLevel diffData = ManagerDifficulty.GetCurrentDifficultyLevel(data.metaManagerAllScenes);
        if(diffData == null)
        {
            //Hide the ui because the run isn't on a difficulty level.
            difficultyImage.gameObject.SetActive(false);
            return;
        }
        if (diffData.dontShowDescription)
        {
            difficultyImage.gameObject.SetActive(false);
            return;
        }
        difficultyToolTip.SetTooltipText(data.managerLocalization.GetString(diffData.GetLocID()),
                                            data.managerLocalization.GetString(diffData.GetDescriptionLocID()));
        difficultyImage.sprite = diffData.difficultyDisplaySprite;
    }

    /// <summary>
    /// Shows or hides both toggles together, and refreshes their tooltips either way.
    /// </summary>
    public void ShowAttackOrderAndDamageUI(MetaManagerBattleScene meta, bool show)
    {
        attackOrderObj.SetActive(show);
        showDamageObj.SetActive(show);
        attackOrderObjToolTip.SetTooltipText(
            meta.managerLocalization.GetString("AtttackOrderToolTip_Title"),
            meta.managerLocalization.GetString("AtttackOrderToolTip"));
        showDamageObjToolTip.SetTooltipText(
            meta.managerLocalization.GetString("ShowDamageToolTip_Title"),
            meta.managerLocalization.GetString("ShowDamageToolTip"));
    }
    /// <summary>
    /// Adds this battle's results to the run totals. Each call adds them again, so it should run
    /// once per battle.
    /// </summary>
    public void UpdateScoreStats(MetaManagerBattleScene data)
    {
        if(data.managerBonusObjectives.BonusObjectiveWasAchieved())
        {
            data.managerSave.s.runData.bonusObjectivesCompleted++;
        }
        int roundsTaken = GetRoundsTaken(data);
        data.managerSave.s.runData.roundsTaken += roundsTaken;

        //Check Boss Battles defeated:
        if (data.managerAreas.GetCurrentEntity().GetEntityData().isBossBattle)
        {
            data.managerSave.s.runData.bossesDefeated++;
        }
    }

    /// <summary>
    /// Rounds taken are the maximum minus the lantern clamped at zero. With a maximum of 8, a
    /// lantern of 3 gives 5 and a lantern of -2 gives 8, so overtime turns never count past the
    /// maximum.
    /// </summary>
    public int GetRoundsTaken(MetaManagerBattleScene data)
    {
        return GetMaxTurns(data.metaManagerAllScenes) - Mathf.Max(lanternAmount, 0);
    }
}
