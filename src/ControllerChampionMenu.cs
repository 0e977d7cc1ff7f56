/*
 * Runs the title-screen menu for choosing a champion and difficulty. SetButtons pairs shuffled
 * starting champions with shuffled starting relics on each choice button. ShowMenu opens the panel
 * with the selection cleared and the confirm button disabled. ChooseChampion marks one button as
 * selected and remembers its champion and relic. The difficulty buttons change the selected level,
 * play a click pitched to that level and refresh the labels. ConfirmChampionChoice locks every
 * button and starts a new game with the remembered champion and optional relic, so SetButtons must
 * run first to store meta.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ControllerChampionMenu : MonoBehaviour
{
    public List<ControllerButtonChooseChampion> buttons;
    public GameObject chooseChampionObj;
    public GameObject mainMenu;
    public GameObject title;
    public ControllerTitleScreenMenu controllerTitleScreenMenu;
    public RectTransform chooseChampionPanel;
    public Image chooseChampionBackground;

    CSChampion champion;
    CSEquipment relic;
    MetaManagerTitleScreen meta;

    public Button increaseDifficulty;
    public Button decreaseDifficulty;
    public TextMeshProUGUI newGameText;
    public Button confirmChoice;
    public TextMeshProUGUI difficultyTextTitle;
    public TextMeshProUGUI difficultyText;
    public Image difficultyShadow;

    public void SetButtons(MetaManagerTitleScreen _meta)
    {
        meta = _meta;
        chooseChampionObj.SetActive(false);

        // Prep champions
        List<CSChampion> champions = new List<CSChampion>();
        foreach (CSChampion c in meta.metaManagerAllScenes.GetStartingData().startingChampions)
        {
            champions.Add(c);
        }
        // Both lists are shuffled independently, so a champion is not tied to a fixed relic.
        champions.Shuffle();

        // Prep relics
        List<CSEquipment> relics = new List<CSEquipment>();
        foreach (CSEquipment c in meta.metaManagerAllScenes.GetStartingData().startingRelics)
        {
            relics.Add(c);
        }
        relics.Shuffle();

        // Set buttons
        for (int x = 0; x < buttons.Count; x ++)
        {
            // Indexes wrap when there are more buttons than entries: with 3 buttons, 2 champions
            // and 4 relics, button 2 gets champion 0 and relic 2. Both lists must be non-empty,
            // because x % 0 throws DivideByZeroException.
            int indexChamp = x % champions.Count;
            int indexRelic = x % relics.Count;
            buttons[x].SetButton(champions[indexChamp], relics[indexRelic], this, meta);
        }
    }

    public void ShowMenu()
    {
        mainMenu.SetActive(false);
        title.SetActive(false);
        chooseChampionObj.SetActive(true);
        // Passing nulls clears every selection and disables confirm, so each opening starts with
        // nothing chosen.
        ChooseChampion(null, null, null);
        chooseChampionPanel.localScale = Vector3.zero;
        chooseChampionBackground.color = new Color(0, 0, 0, 0);
        // Opening the menu shows only the level name; the description appears only after a
        // difficulty change.
        SetDifficulty(false);
        // The panel grows from zero scale to full size in 0.1 s while the background fades to half
        // alpha over 0.25 s.
        LeanTween.scale(chooseChampionPanel, Vector3.one, 0.1f);
        LeanTween.alpha(chooseChampionBackground.rectTransform, 0.5f, 0.25f);
    }

    void PlayClickWithSpecificPitch()
    {
        int diff = ManagerDifficulty.GetSelectedDifficultyLevel(meta.metaManagerAllScenes);
        float mult = 1.0f;
        // 1.059463 is the equal-temperament semitone ratio, so each level raises the pitch one
        // semitone: level 3 gives about 1.189, and level 12 gives about 2.0, one octave. The same
        // value is passed for both PlayClick arguments.
        for (int x = 0; x < diff; x++)
        {
            mult = mult * 1.059463f;
        }

        meta.managerSound.PlayClick(mult, mult);
    }

    public void IncrementDifficulty()
    {
        ManagerDifficulty.ChangeSelectedDifficulty(1, meta.metaManagerAllScenes);
        PlayClickWithSpecificPitch();
        SetDifficulty(true);
    }
    public void DecrementDifficulty()
    {
        ManagerDifficulty.ChangeSelectedDifficulty(-1, meta.metaManagerAllScenes);
        PlayClickWithSpecificPitch();
        SetDifficulty(true);
    }

    void SetDifficulty(bool showDifficultyDescription)
    {
        CSDifficultyLevel diff = ManagerDifficulty.GetSelectedDifficultyData(meta.metaManagerAllScenes);
        int diffVal = ManagerDifficulty.GetSelectedDifficultyLevel(meta.metaManagerAllScenes);

        if(diffVal <= 0)
        {
            decreaseDifficulty.interactable = false;
        }
        else
        {
            decreaseDifficulty.interactable = true;
        }
        // Increase is disabled at the lower of the unlocked limit and the level count. Example:
        // with 3 levels unlocked out of 10, the cap is level 2.
        if (diffVal >= meta.managerSave.s.accountData.difficultyLevelsUnlocked - 1 || diffVal >= ManagerDifficulty.GetNumberOfDifficultyLevels(meta.metaManagerAllScenes) - 1)
        {
            increaseDifficulty.interactable = false;
        }
        else
        {
            increaseDifficulty.interactable = true;
        }
        // The description is hidden when the caller did not ask for it or when the level sets
        // dontShowDescription.
        if (showDifficultyDescription && diff.dontShowDescription == false)
        {
            difficultyTextTitle.text = meta.managerLocalization.GetString(diff.GetLocID()).ToUpper() + "";
            difficultyText.text = meta.managerLocalization.GetString(diff.GetDescriptionLocID()) + "";
            difficultyShadow.gameObject.SetActive(true);
        }
        else
        {
            difficultyTextTitle.text = "";
            difficultyText.text = "";
            difficultyShadow.gameObject.SetActive(false);
        }

        // The new-game label always shows the selected level's name, whatever the description
        // branch did.
        newGameText.text = (meta.managerLocalization.GetString(diff.GetLocID())).ToUpper() + "";
    }

    public void HideMenu()
    {
        mainMenu.SetActive(true);
        title.SetActive(true);
        controllerTitleScreenMenu.newGameButton.SetInteractable(true);
        chooseChampionObj.SetActive(false);
    }

    public void ChooseChampion(ControllerButtonChooseChampion championButton, CSChampion _champion, CSEquipment _relic)
    {
        // Every button's animations are reset before the new choice is applied, so at most one
        // button stays marked as selected.
        foreach (ControllerButtonChooseChampion button in buttons)
        {
            button.animations.SetSelected(false);
            button.animations.SetInteractable(true);
        }
        
        // Any null argument only clears the selection and greys out the confirm label, leaving the
        // stored champion and relic unchanged.
        if (championButton == null || _champion == null || _relic == null)
        {
            confirmChoice.interactable = false;
            newGameText.color = Color.grey;
            return;
        }

        championButton.button.interactable = false;
        championButton.animations.SetSelected(true);
        champion = _champion;
        relic = _relic;
        meta.managerSound.PlayClick();

        newGameText.color = Color.white;
        confirmChoice.interactable = true;
    }

    public void ConfirmChampionChoice(CSChampion _champion, CSEquipment _relic)
    {
        champion = _champion;
        relic = _relic;
        ConfirmChampionChoice();
    }

    /// <summary>
    /// Does nothing until a champion is stored. Confirm and every choice button are disabled before
    /// the game starts, so a second press cannot start another game.
    /// </summary>
    public void ConfirmChampionChoice()
    {
        if(champion == null)
        {
            return;
        }
        confirmChoice.interactable = false;
        foreach (ControllerButtonChooseChampion button in buttons)
        {
            button.DisableButton();
        }

        List<CSEquipment> startingRelics = new List<CSEquipment>();
        // The relic is optional, and a null relic gives an empty starting list.
        if (relic != null)
        {
            startingRelics.Add(relic);
        }
        // The null argument and false mark this as a normal run rather than a daily run.
        meta.managerTitleScreen.StartNewGame(champion, startingRelics, null, false);
    }
}
