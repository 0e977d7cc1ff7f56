using UnityEngine;

/// <summary>
/// The title screen's main buttons: New game opens the champion menu, Daily run the daily run
/// panel, and Continue goes back to the saved run. Each panel enables its button again when it
/// closes.
/// </summary>
public class ControllerTitleScreenMenu : MonoBehaviour
{
    public ButtonAnimations newGameButton;

    public ButtonAnimations dailyRunButton;

    public ButtonAnimations continueButton;

    private ControllerChampionMenu championMenu;

    private ControllerDailyRunPanel dailyRunPanel;

    private MetaManagerTitleScreen meta;

    /// <summary>
    /// Continue is only interactable when a run is saved.
    /// </summary>
    public void SetTitleMenu(ControllerChampionMenu _championMenu, ControllerDailyRunPanel _dailyRunPanel, MetaManagerTitleScreen _meta)
    {
        championMenu = _championMenu;
        dailyRunPanel = _dailyRunPanel;
        meta = _meta;
        newGameButton.SetInteractable(true);
        dailyRunButton.SetInteractable(true);
        continueButton.SetInteractable(SavedRunExists());
    }

    public void StartNewGame()
    {
        meta.managerSound.PlayClick();
        newGameButton.SetInteractable(false);
        championMenu.ShowMenu();
    }

    public void StartDailyRun()
    {
        meta.managerSound.PlayClick();
        dailyRunButton.SetInteractable(false);
        dailyRunPanel.ShowMenu(meta);
    }

    public void ContinueSavedGame()
    {
        meta.managerSound.PlayClick();
        continueButton.SetInteractable(false);
        SceneLoader.LoadSceneFromName("BattleScene");
    }

    /// <summary>
    /// A run that was lost, won or ended stays in memory flagged runWasLost until the next load,
    /// so it does not count.
    /// </summary>
    private bool SavedRunExists()
    {
        return meta.managerSave.s.runData != null && !meta.managerSave.s.runData.runWasLost;
    }
}
