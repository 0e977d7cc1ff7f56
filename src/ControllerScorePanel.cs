/*
 * Builds the end-of-run screen that tallies score lines, adds the total to account XP to unlock
 * progression levels, records best scores and then steps through unlock and difficulty panels.
 * ShowPanel must be called first, since it stores the scene data that every later step reads. The
 * score from AddScore is both the shown total and the XP passed to DetermineUnlocks, which changes
 * and saves the account level before any animation starts. UpdatePlayerProgressBarAndText and
 * UnitUnlockedEffect call each other through tween callbacks to fill the bar once per unlocked
 * level. Each ContinueScorePanel press then removes one unlocked level, and when none are left it
 * moves on to the difficulty check.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ControllerScorePanel : MonoBehaviour
{
	public GameObject panelObj;
	public GameObject scoreLineParent;
	public TextMeshProUGUI title;
	public TextMeshProUGUI finalScore;
	public TextMeshProUGUI bestScore;
	public TextMeshProUGUI bestScoreText;
	public TextMeshProUGUI playerLevelText;
	public TextMeshProUGUI giftText;
	public TextMeshProUGUI unlockPopup;
	public Slider levelSlider;
	public Color color;
	public Image sliderFill;
	public Button continueButton;

	public ControllerDifficultyUnlocked newDifficultyUnlocked;
	public ControllerUnitUnlockPanel unitUnlockPanel;

    /// <summary>
    /// Points per unit of each run statistic in AddScore. Turns taken has a modifier but is not
    /// scored there.
    /// </summary>
    private int roomsFinishModifier = 5;
	private int objectivesCompletedModifier = 5;
	private int unspentGoldModifier = 1;
	private int bossDefeatedModifier = 10;
	private int turnsTakenModifier = -1;
	/// <summary>
	/// Boss damage is multiplied by this and truncated, so 47 damage gives (int)9.4 = 9 points.
	/// </summary>
	private float damageDoneToAbaddonModifier = 0.2f;

	/// <summary>
	/// Account XP as loaded at the start of the progression flow, before this run's XP is added.
	/// </summary>
	private int currentXP;
	/// <summary>
	/// XP where the next bar animation starts. It is reset to 0 after each full-level animation, so
	/// later levels fill from empty.
	/// </summary>
	private int displayedCurrentXP;
	/// <summary>
	/// XP left over in the current level after all unlocks. It is the end value of the final
	/// partial bar animation.
	/// </summary>
	private int displayedNewXP;
	private int displayedXPLimit;
	private string nextUnlockName;
	private List<CSProgressionLevel> progressionLevels;
	/// <summary>
	/// Levels reached this run, waiting to be shown by ContinueScorePanel, one per press.
	/// </summary>
	private List<CSProgressionLevel> unlockedProgressionLevels = new List<CSProgressionLevel>();
	/// <summary>
	/// Queue of levels whose bar fill has not been animated yet. UpdatePlayerProgressBarAndText
	/// removes the front entry each time it is called.
	/// </summary>
	private List<CSProgressionLevel> shownProgressionLevels = new List<CSProgressionLevel>();

	private bool updateTotalScore;
	/// <summary>
	/// Makes sure difficultyLevelsUnlocked is raised only once, even if CheckForNewDifficultyUnlock
	/// runs more than once.
	/// </summary>
	private bool difficultyIncreased;
	private MetaManagerBattleScene data;

	public void ShowPanel(bool isVictory, MetaManagerBattleScene _data)
	{
		data = _data;

		panelObj.SetActive(true);

		newDifficultyUnlocked.HidePanel();

		// The final score starts at 0 and counts up with the tween started below.
		finalScore.text = 0.ToString();

		if (data.managerSave.s.runData.IsDailyRun())
			title.text = data.managerSave.s.runData.dailyRun.GetDailyRunTitle().ToUpper();
		else if (isVictory)
			title.text = data.managerLocalization.GetString("Round_Victory").ToUpper();
		else
			title.text = data.managerLocalization.GetString("Defeated").ToUpper();

		// Passing true creates the visible score lines. The same total is used as XP and compared
		// against the best score.
		var totalScore = AddScore(true, data);

		SetGiftText();

		// Must come after AddScore, because it changes and saves the player level and XP using the
		// total.
		StartProgressionFlow(totalScore);

		SetBestScore(totalScore, data);

		// The count-up starts 0.75s after the panel opens and eases over 1.25s. FadeInBestScore
		// starts at 1.25s, so the best score begins to appear partway through the count-up.
		LeanTween.delayedCall(gameObject, .75f, () =>
		{
			LeanTween.value(gameObject, UpdateScore, 0, totalScore, 1.25f).setEase(LeanTweenType.easeOutCirc);
		});

		FadeInBestScore(1.25f);

	}

	private void SetGiftText()
	{
		// Cleared first, so an areaReached outside 1 to 3 leaves the text empty.
		giftText.text = "";

		var areaReached = data.managerSave.s.runData.areaReached;

		if (data.managerSave.s.runData.IsDailyRun())
		{
			giftText.text = "What a terrible curse...";
			return;
		}

		switch (areaReached)
		{
			case 1:
				giftText.text = data.managerLocalization.GetString("Keeper_Gift1");
				break;
			case 2:
				giftText.text = data.managerLocalization.GetString("Keeper_Gift2");
				break;
			case 3:
				giftText.text = data.managerLocalization.GetString("Keeper_Gift3");
				break;
		}
	}

	/// <summary>
	/// Progression levels are read and the slider is reset to a 0 to 1 fraction before unlocks are
	/// worked out. The bar animation then uses the queues that DetermineUnlocks fills.
	/// </summary>
	private void StartProgressionFlow(int xpGained)
	{
		currentXP = data.managerSave.s.accountData.currentXP;
		displayedCurrentXP = currentXP;

		progressionLevels = data.managerSave.GetProgressionLevels(data.metaManagerAllScenes);

		levelSlider.minValue = 0f;
		levelSlider.maxValue = 1f;
		unlockPopup.text = "";

		DetermineUnlocks(xpGained);

		UpdatePlayerProgressBarAndText();
	}

	/// <summary>
	/// Accounts already past the last level gain no XP here. For each level whose threshold the XP
	/// reaches, the level is queued if its first unit is still locked, and the player level goes
	/// up. Example: currentXP 40, gained 90, level 0 needs 100 and level 1 needs 150. 130 reaches
	/// 100, so level 0 is queued, 100 is subtracted leaving 30, the level becomes 1, and 30 falls
	/// short of 150. XP 30 is saved.
	/// </summary>
	private void DetermineUnlocks(int xpGained)
	{
		if (data.managerSave.s.accountData.playerLevel >= progressionLevels.Count)
			return;

		var newXP = currentXP + xpGained;

		var xpToComplete = progressionLevels[data.managerSave.s.accountData.playerLevel].xpToComplete;

		while (newXP >= xpToComplete)
		{
			// Only the first unit of a level decides whether the level counts as new. Levels whose
			// first unit is already unlocked raise the level without subtracting any XP.
			var unlockedUnitData = progressionLevels[data.managerSave.s.accountData.playerLevel].unlockedUnits[0];

			if (!data.managerSave.s.GetUnitAccountData(unlockedUnitData.GetLocID()).isUnlocked)
			{
				unlockedProgressionLevels.Add(progressionLevels[data.managerSave.s.accountData.playerLevel]);
				shownProgressionLevels.Add(progressionLevels[data.managerSave.s.accountData.playerLevel]);

				newXP -= xpToComplete;
			}

			data.managerSave.s.accountData.playerLevel++;

			// Reaching the final level clears the leftover XP and stops the loop, so an index past
			// the end of the list is never read.
			if (data.managerSave.s.accountData.playerLevel >= progressionLevels.Count)
			{
				newXP = 0;
				break;
			}

			xpToComplete = progressionLevels[data.managerSave.s.accountData.playerLevel].xpToComplete;
		}

		displayedNewXP = newXP;
		data.managerSave.s.accountData.currentXP = newXP;
		// The new level and XP are saved right away, before the player sees any animation.
		SaveGameSystem.SaveGame(data.metaManagerAllScenes.GetSaveFileName());
	}

	/// <summary>
	/// Has three cases. While levels are still queued, it fills the bar to full and, when that
	/// finishes, UnitUnlockedEffect calls this method again. With the queue empty and levels left,
	/// it animates up to the leftover XP. At the final level it shows the maximum state without
	/// animating.
	/// </summary>
	private void UpdatePlayerProgressBarAndText()
	{
		if (shownProgressionLevels.Count > 0)
		{
			var progressionLevel = shownProgressionLevels[0];
			nextUnlockName = data.managerLocalization.GetString(progressionLevel.unlockedUnits[0].GetNameID());

			displayedXPLimit = progressionLevel.xpToComplete;
			// The start XP is copied before displayedCurrentXP is reset below, because the tween
			// runs 0.25s later.
			var startXP = displayedCurrentXP;

			LeanTween.delayedCall(gameObject, .25f, () =>
				{
					// The bar starts at the fraction already earned, for example 40/100 = 0.4, and
					// moves to 1. Its completion callback moves on to the next queued level.
					LeanTween.value(gameObject, UpdateScoreBarScore, 1f * startXP / progressionLevel.xpToComplete, 1f, 1.5f).setEase(LeanTweenType.easeInOutCubic).setOnComplete(UnitUnlockedEffect);
					LeanTween.value(gameObject, UpdateScoreBarScoreText, startXP, progressionLevel.xpToComplete, 1.5f).setEase(LeanTweenType.easeInOutCubic);
				});

			shownProgressionLevels.RemoveAt(0);
			displayedCurrentXP = 0;
		}
		else if (data.managerSave.s.accountData.playerLevel < progressionLevels.Count)
		{
			var progressionLevel = progressionLevels[data.managerSave.s.accountData.playerLevel];
			nextUnlockName = data.managerLocalization.GetString(progressionLevel.unlockedUnits[0].GetNameID());

			displayedXPLimit = progressionLevel.xpToComplete;

			LeanTween.delayedCall(gameObject, .25f, () =>
				 {
					 // The lambda reads displayedCurrentXP and displayedNewXP when the delayed
					 // call fires. Its end fraction divides by xpToComplete plus 5 instead of
					 // xpToComplete alone.
					 LeanTween.value(gameObject, UpdateScoreBarScore, 1f * displayedCurrentXP / progressionLevel.xpToComplete, 1f * displayedNewXP / (progressionLevel.xpToComplete + 5f), 2.5f).setEase(LeanTweenType.easeInOutCubic);
					 LeanTween.value(gameObject, UpdateScoreBarScoreText, displayedCurrentXP, displayedNewXP, 2.5f).setEase(LeanTweenType.easeInOutCubic);
				 });
		}
		else
		{
			playerLevelText.text = string.Format("Max Level!");
			levelSlider.value = 1f;
		}
	}

	private void UpdateScoreBarScore(float val)
	{
		levelSlider.value = val;
	}

	private void UpdateScoreBarScoreText(float val)
	{
		// Shows the animated XP rounded to a whole number against the current level's threshold,
		// for example "Next unlock: name (57/100)".
		playerLevelText.text = string.Format("Next unlock: {0} ({1}/{2})", nextUnlockName, Mathf.RoundToInt(val).ToString(), displayedXPLimit);
	}

	private void UpdateUnlockTextTransparency(float val)
	{
		unlockPopup.color = new Color(unlockPopup.color.r, unlockPopup.color.g, unlockPopup.color.b, val);
	}

	/// <summary>
	/// Runs when a level's bar fill completes. It flashes and fades the unlock popup, gives a short
	/// scale punch to both labels, then starts the next bar animation.
	/// </summary>
	private void UnitUnlockedEffect()
	{
		unlockPopup.text = string.Format("{0} unlocked!", nextUnlockName);
		unlockPopup.color = Color.green;
		LeanTween.value(gameObject, UpdateUnlockTextTransparency, 1f, 0f, 2.5f);
		unlockPopup.rectTransform.localScale = 1.5f * Vector3.one;
		LeanTween.scale(unlockPopup.rectTransform, Vector3.one, .25f);

		playerLevelText.rectTransform.localScale = 1.5f * Vector3.one;
		LeanTween.scale(playerLevelText.rectTransform, Vector3.one, .25f);

		data.managerSound.PlayHeal();

		UpdatePlayerProgressBarAndText();
	}

	private void UpdateScore(float val)
	{
		finalScore.text = Mathf.RoundToInt(val).ToString();
	}

	/// <summary>
	/// Both best-score labels are made fully transparent here so that FadeInBestScore can fade them
	/// in. Daily runs keep a separate best score per run ID. Other runs compare against a single
	/// account best score and also store the party. The game is saved only when the score is
	/// beaten.
	/// </summary>
	private void SetBestScore(int newScore, MetaManagerBattleScene data)
	{
		bestScore.color = new Color(color.r, color.g, color.b, 0f);
		bestScoreText.color = new Color(color.r, color.g, color.b, 0f);

		var dailyRun = data.managerSave.s.runData.dailyRun;

		if (dailyRun != null)
		{
			//add to dictionary
			if (data.managerSave.s.accountData.highScoreDailyRuns == null)
				data.managerSave.s.accountData.highScoreDailyRuns = new Dictionary<string, CCDailyRunHighScore>();

			int highScore = 0;

			// The first score on a daily run adds an entry at 0, so any positive score then beats
			// it.
			if (data.managerSave.s.accountData.highScoreDailyRuns.ContainsKey(dailyRun.GetUniqueID()) == false)
			{
				data.managerSave.s.accountData.highScoreDailyRuns.Add(dailyRun.GetUniqueID(), new CCDailyRunHighScore(dailyRun, 0));
			}
			else
			{
				highScore = data.managerSave.s.accountData.highScoreDailyRuns[dailyRun.GetUniqueID()].GetHighScore();
			}

			if (newScore > highScore)
			{
				data.managerSave.s.accountData.highScoreDailyRuns[dailyRun.GetUniqueID()].SetHighScore(newScore);
				SaveGameSystem.SaveGame(data.metaManagerAllScenes.GetSaveFileName());
				highScore = newScore;
			}

			bestScore.text = highScore.ToString();
		}
		else
		{
			if (newScore > data.managerSave.s.accountData.highScore)
			{
				data.managerSave.s.accountData.highScore = newScore;
				data.managerSave.s.accountData.highScoreParty = data.managerSave.s.runData.partyUnits;

				SaveGameSystem.SaveGame(data.metaManagerAllScenes.GetSaveFileName());
			}

			bestScore.text = data.managerSave.s.accountData.highScore.ToString();
		}
	}

	private void FadeInBestScore(float delay)
	{
		LeanTween.delayedCall(bestScore.gameObject, delay, () =>
		{
			LeanTween.value(bestScore.gameObject, (a) =>
			{
				bestScore.color = a;
			}, new Color(color.r, color.g, color.b, 0f), new Color(color.r, color.g, color.b, 1f), 1f);

		});

		LeanTween.delayedCall(bestScoreText.gameObject, delay, () =>
		{
			LeanTween.value(bestScoreText.gameObject, (a) =>
			{
				bestScoreText.color = a;
			}, new Color(color.r, color.g, color.b, 0f), new Color(color.r, color.g, color.b, 1f), 1f);

		});
	}

	/// <summary>
	/// Gives the same total as the panel but creates no score lines.
	/// </summary>
	public int GetScore(MetaManagerBattleScene data)
	{
		return AddScore(false, data);
	}

	private int AddScore(bool addScoreLines, MetaManagerBattleScene data)
	{
		var totalScore = 0;
		var scoreDelay = .3f;
		var scoreDelayIncrement = .1f;

		//how many rooms returned safely

		var otherValue = data.managerSave.s.runData.roomsCompletedInCurrentArea;
		var score = roomsFinishModifier * otherValue;
		AddScoreLine(score, otherValue, scoreDelay, "Score_RoomsCompleted", data, addScoreLines);

		scoreDelay += scoreDelayIncrement;
		totalScore += score;

		//objectives completed

		otherValue = data.managerSave.s.runData.bonusObjectivesCompleted;
		score = objectivesCompletedModifier * otherValue;
		AddScoreLine(score, otherValue, scoreDelay, "Score_ObjectivesCompleted", data, addScoreLines);

		scoreDelay += scoreDelayIncrement;
		totalScore += score;

		//gold

		otherValue = data.managerSave.s.runData.gold;
		score = unspentGoldModifier * otherValue;
		AddScoreLine(score, otherValue, scoreDelay, "Score_UnspentGold", data, addScoreLines);

		scoreDelay += scoreDelayIncrement;
		totalScore += score;

		//bosses defeated

		otherValue = data.managerSave.s.runData.bossesDefeated;
		if (otherValue > 0)
		{
			score = bossDefeatedModifier * otherValue;
			AddScoreLine(score, otherValue, scoreDelay, "Score_BossesDefeated", data, addScoreLines);

			scoreDelay += scoreDelayIncrement;
			totalScore += score;
		}

		//damage to abaddon

		otherValue = data.managerSave.s.runData.bossDamage;
		if (otherValue > 0)
		{
			score = (int)(damageDoneToAbaddonModifier * otherValue);
			AddScoreLine(score, otherValue, scoreDelay, "Score_DamageDoneToAbaddon", data, addScoreLines);

			scoreDelay += scoreDelayIncrement;
			totalScore += score;
		}

		//difficulty

		var multiplier = ManagerDifficulty.GetCurrentDifficultyLevel(data.metaManagerAllScenes).difficultyScoreMultiplier - 1f;

		if (Mathf.Abs(multiplier) > .001f)
		{
			score = (int)(totalScore * multiplier);

			if (multiplier > 0)
				AddScoreLine(score, (int)(multiplier * 100), scoreDelay, "Score_DifficultyPlus", data, addScoreLines);
			else
				AddScoreLine(score, (int)(multiplier * 100), scoreDelay, "Score_DifficultyMinus", data, addScoreLines);

			scoreDelay += scoreDelayIncrement;

			totalScore += score;
		}

		return totalScore;

	}

	/// <summary>
	/// Does nothing when lines are not wanted, which lets AddScore compute only the total.
	/// </summary>
	private void AddScoreLine(int score, int otherValue, float delay, string locID, MetaManagerBattleScene data, bool addScoreLine)
	{
		if (addScoreLine == false)
			return;

		var scoreLine = Instantiate(Resources.Load("Prefabs/UI/ScoreLine")) as GameObject;
		scoreLine.transform.SetParent(scoreLineParent.transform, false);
		scoreLine.GetComponent<ControllerScoreLine>().SetScore(score, otherValue, locID, delay, data);
	}

	public void HidePanel()
	{
		panelObj.SetActive(false);
	}

	/// <summary>
	/// Each call handles one queued level. It unlocks every unit of that level in the save and
	/// shows the unit panel for the first one, then removes the level from the queue. The
	/// difficulty check runs only on a call made when the queue is already empty.
	/// </summary>
	public void ContinueScorePanel()
	{
		if (unlockedProgressionLevels.Count > 0)
		{
			var progressionLevel = unlockedProgressionLevels[0];

			if (progressionLevel.unlockedUnits.Count > 0)
			{
				Debug.Log(string.Format("{0} progression levels: {1}", unlockedProgressionLevels.Count, unlockedProgressionLevels[0].unlockedUnits[0].GetLocID()));
				
				//unlock all units for this progression level
				foreach (var unlockedUnit in progressionLevel.unlockedUnits)
				{
					data.managerSave.s.UnlockUnit(unlockedUnit.GetLocID());
				}

				unitUnlockPanel.SetPanel(progressionLevel.unlockedUnits[0], progressionLevel.campfireString, data);
				HidePanel();
			}

			unlockedProgressionLevels.RemoveAt(0);
		}
		else
		{
			CheckForNewDifficultyUnlock();
		}
	}

	/// <summary>
	/// Raises the account's unlocked difficulty count at most once. If a new difficulty is
	/// available it shows that panel, and otherwise it returns to the main menu.
	/// </summary>
	public void CheckForNewDifficultyUnlock()
	{
		unitUnlockPanel.HidePanel();

		if (NewDifficultyUnlocked())
		{
			if (difficultyIncreased == false)
			{
				difficultyIncreased = true;
				data.managerSave.s.accountData.difficultyLevelsUnlocked += 1;
				// Reports the index of the difficulty that was just unlocked, which is one less
				// than the new count.
				ManagerAnalytics.DifficultyUnlocked(data.managerSave.s.accountData.difficultyLevelsUnlocked - 1, data);
			}

			unitUnlockPanel.HidePanel();

			newDifficultyUnlocked.SetPanel(data);
			HidePanel();
		}
		else
		{
			HidePanel();
			ReturnToMainMenu();
		}
	}

	public void ReturnToMainMenu()
	{
		FindObjectOfType<MetaManagerBattleScene>().managerSound.PlayClick();
		// Disabling the button blocks repeat clicks while the scene changes.
		continueButton.enabled = false;
		FindObjectOfType<ManagerBattleSceneActions>().MoveToNextScene(ManagerBattleSceneActions.NextScene.MainMenu);
	}

	/// <summary>
	/// A new difficulty unlocks only after a non-daily run that defeated Abaddon, played on the
	/// highest unlocked difficulty, when a harder level exists. Example: 3 unlocked and 5 levels in
	/// total. Difficulty 2 passes both checks, since 2 is not below 2 and 2 is below 4.
	/// </summary>
	private bool NewDifficultyUnlocked()
	{
		if (data.managerSave.s.runData.abaddonWasDefeated == false)
			return false;

		if (data.managerSave.s.runData.IsDailyRun())
			return false;

		// only unlock a new difficulty if you play on the highest difficulty you've unlocked so far
		if (data.managerSave.s.runData.currentDifficulty < data.managerSave.s.accountData.difficultyLevelsUnlocked - 1)
			return false;

		// haven't reached max difficulty yet
		if (data.managerSave.s.runData.currentDifficulty >= ManagerDifficulty.GetNumberOfDifficultyLevels(data.metaManagerAllScenes) - 1)
			return false;

		return true;
	}
}
