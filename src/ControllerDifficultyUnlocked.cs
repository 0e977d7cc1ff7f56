/*
 * Shows an unlock notice for the next difficulty level, or hides the panel when the current level
 * is already the last.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ControllerDifficultyUnlocked : MonoBehaviour {
    public GameObject panelObj;
    public TextMeshProUGUI title;
    public TextMeshProUGUI description;
    public Image relicImage;


    public void SetPanel(MetaManagerBattleScene data) {
        // For example, with 5 levels a current difficulty of 4 gives 5, which hides the panel,
        // while 3 gives 4 and shows it.
        if(data.managerSave.s.runData.currentDifficulty + 1 >= ManagerDifficulty.GetNumberOfDifficultyLevels(data.metaManagerAllScenes)) {
            HidePanel();
            return;
        }
        CSDifficultyLevel difficulty = ManagerDifficulty.GetNextDifficultyLevel(data.metaManagerAllScenes);

        title.text = string.Format("{0} {1}",
            data.managerLocalization.GetString(difficulty.GetLocID()),
            data.managerLocalization.GetString("Unlocked"));

        relicImage.sprite = difficulty.showcaseSprite;

        description.text = data.managerLocalization.GetString("UnlockedNewDifficulty");

        data.managerSound.PlayClick();
        panelObj.SetActive(true);
    }
    public void HidePanel() {
        panelObj.SetActive(false);

    }
}
