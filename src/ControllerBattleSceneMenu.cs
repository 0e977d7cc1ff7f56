/*
 * Runs the in-battle pause menu. Escape or the open button toggles it, but only after EnableMenu
 * has stored the battle-scene manager and set the active flag; while inactive, toggling can only
 * close it. MenuAbandonRun tears down open panels, clears queued actions and sets the turn phase
 * to Loss.
 */
using UnityEngine;
using UnityEngine.UI;

public class ControllerBattleSceneMenu : MonoBehaviour
{
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            this.ToggleMenu();
        }
    }

    public void ToggleMenu()
    {
        // While enabled this flips visibility; otherwise it forces the menu closed, which is how
        // DisableMenu shuts an open menu.
        if (this.menuIsActive)
        {
            this.menuObj.SetActive(!this.menuObj.activeSelf);
        }
        else
        {
            this.menuObj.SetActive(false);
        }
        // data stays null until EnableMenu runs, so no click sound plays before then.
        if (this.data != null)
        {
            this.data.managerSound.PlayClick();
        }
    }

    public bool MenuIsOpen()
    {
        return this.menuObj.activeSelf;
    }

    public void EnableMenu(MetaManagerBattleScene _data)
    {
        this.data = _data;
        this.menuIsActive = true;
        this.menuOpenButton.interactable = true;
    }

    public void DisableMenu()
    {
        this.menuIsActive = false;
        this.menuOpenButton.interactable = false;
        this.ToggleMenu();
    }

    public void MenuAbandonRun()
    {
        this.data.managerUI.controllerDialogue.ClosePanel(this.data);
        this.data.managerUI.controllerConfirmAbandonRun.HidePanel();
        this.data.managerUI.GetBossPreview().ClosePanel();
        this.data.managerActionQueue.ClearActionQueue();
        this.data.managerTurn.SetPhase(ManagerTurn.Phase.Loss);
        // The first call closes the open menu. DisableMenu then toggles again with the flag
        // cleared, which keeps it closed.
        this.ToggleMenu();
        this.DisableMenu();
    }

    public void ShowSettings()
    {
        this.data.metaManagerAllScenes.managerSettingsMenu.ShowMenu();
    }

    public void MenuQuitGame()
    {
        MetaManagerAllScenes.QuitGame();
    }

    public GameObject menuObj;

    private bool menuIsActive;

    public Button menuOpenButton;

    private MetaManagerBattleScene data;
}
