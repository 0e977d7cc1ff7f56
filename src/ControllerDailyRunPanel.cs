/*
 * Title-screen panel for the daily run. ShowMenu opens the panel with a pop-in animation and
 * builds the day's run. The run's seed picks the champion, the curse and possibly an artifact, and
 * the panel shows its title, scenario, curse, best score and a countdown to the next day. Update
 * ticks the countdown once per second. StartDailyRun starts a new game with the chosen champion
 * and artifacts, then returns to the main menu.
 */
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ControllerDailyRunPanel : MonoBehaviour
{
    public GameObject panelObj;
    public Image panelObjBackground;
    public RectTransform panelRect;
    public ControllerTitleScreenMenu controllerTitleScreenMenu;
    public GameObject mainMenu;
    public GameObject title;
    public TextMeshProUGUI banner;
    public TextMeshProUGUI runTitle;
    public TextMeshProUGUI timeLeft;
    public TextMeshProUGUI stringScenario;
    public TextMeshProUGUI curseTitle;
    public TextMeshProUGUI stringCurse;
    public ControllerButtonChooseChampion championButton;
    public TextMeshProUGUI bestScore;
    /// <summary>
    /// Seconds left in the current one-second tick of the countdown.
    /// </summary>
    float secondTimer = 1;
    CCDailyRun dailyRun;
    CSChampion champion;
    int day;
    List<CSEquipment> startingArtifacts;
    MetaManagerTitleScreen meta;
    int totalSeconds;

    public void ShowMenu(MetaManagerTitleScreen _meta)
    {
        meta = _meta;
        mainMenu.SetActive(false);
        title.SetActive(false);
        panelObj.SetActive(true);
        panelRect.localScale = Vector3.zero;
        panelObjBackground.color = new Color(0, 0, 0, 0);
        LeanTween.scale(panelRect, Vector3.one, 0.1f);
        LeanTween.alpha(panelObjBackground.rectTransform, 0.5f, 0.25f);
        SetMenu();
    }

    void SetMenu()
    {
        panelObj.SetActive(true);
        day = ManagerResources.GetDay(meta.metaManagerAllScenes);
        CSDailyRun dailyRunData = meta.metaManagerAllScenes.GetStartingData().GetDailyRun(day);
        dailyRun = new CCDailyRun(
            dailyRunData
            , day);
        // The seed must be set before the Range calls below, so the champion, curse and artifact
        // picks all come from the day's seed.
        meta.metaManagerAllScenes.managerRandom.SetSeed(dailyRun.GetRandSeed());
        banner.text = dailyRun.GetDailyRunTitle();
        totalSeconds = ManagerResources.GetSecondsTillNewDay();
        UpdateClock();
        runTitle.text = meta.managerLocalization.GetString(dailyRunData.GetDataID());
        stringScenario.text = meta.managerLocalization.GetString(dailyRunData.GetDescriptionID());
        SetHighScore();
        // Range is called with the list count as its upper bound, so the list must not be empty.
        champion = dailyRunData.startingChampions[meta.metaManagerAllScenes.managerRandom.Range(0, dailyRunData.startingChampions.Count)];
        startingArtifacts = new List<CSEquipment>();
        CSEquipment curse = dailyRunData.startingCurses[meta.metaManagerAllScenes.managerRandom.Range(0, dailyRunData.startingCurses.Count)];
        // The curse is always added first, so startingArtifacts[0], shown on the champion button,
        // is the curse.
        startingArtifacts.Add(curse);
        stringCurse.text = meta.managerLocalization.GetString(curse.GetEffectID());
        curseTitle.text = meta.managerLocalization.GetString(curse.GetDataID());
        // A run either grants every listed artifact or one seeded pick, and grants none if the
        // list is empty.
        if (dailyRunData.startWithAllListedArtifacts == true)
        {
            startingArtifacts.AddRange(dailyRunData.startingArtifacts);
        }
        else if (dailyRunData.startingArtifacts.Count > 0)
        {
            startingArtifacts.Add(dailyRunData.startingArtifacts[meta.metaManagerAllScenes.managerRandom.Range(0, dailyRunData.startingArtifacts.Count)]);
        }
        if (startingArtifacts.Count < 1)
        {
            ManagerDebug.RecordError("Needs at least 1 artifact or curse");
        }
        championButton.SetButton(champion, startingArtifacts[0], null, meta);
    }

    void SetHighScore()
    {
        int highScore = 0;
        // The best score stays 0 when no score dictionary exists or the run's unique ID has no
        // entry.
        if (meta.managerSave.s.accountData.highScoreDailyRuns != null && meta.managerSave.s.accountData.highScoreDailyRuns.ContainsKey(dailyRun.GetUniqueID()))
        {
            highScore = meta.managerSave.s.accountData.highScoreDailyRuns[dailyRun.GetUniqueID()].GetHighScore();
        }

        bestScore.text = string.Format("BEST SCORE: {0}", highScore);
    }

    void Update()
    {
        // The countdown stops at zero and the label is not updated again.
        if(totalSeconds <= 0)
        {
            return;
        }
        if(secondTimer > 0)
        {
            secondTimer -= Time.deltaTime;
            return;
        }
        // Any overshoot carries into the next tick: if the timer reaches -0.01 and deltaTime is
        // 0.016, it becomes 0.974 and one second is removed.
        secondTimer += 1 - Time.deltaTime;
        totalSeconds -= 1;
        UpdateClock();
    }

    void UpdateClock()
    {
        timeLeft.text = string.Format("{0} remain", FormatText.SecondsToTimeDisplay(totalSeconds));
    }

    public void HideMenu()
    {
        mainMenu.SetActive(true);
        title.SetActive(true);
        controllerTitleScreenMenu.dailyRunButton.SetInteractable(true);
        panelObj.SetActive(false);
    }

    /// <summary>
    /// Returns before playing the click if ShowMenu never ran, and returns before starting if no
    /// daily run was built.
    /// </summary>
    public void StartDailyRun()
    {
        // Play sound
        if(meta == null)
        {
            return;
        }
        meta.managerSound.PlayClick();

        // Start run
        if(dailyRun == null)
        {
            return;
        }
        // The daily run object and true mark this game as a daily run.
        meta.managerTitleScreen.StartNewGame(champion, startingArtifacts, dailyRun, true);
        HideMenu();
    }

}
