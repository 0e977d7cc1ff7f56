/*
 * Controls the end-turn button's interactable and visible state. After DisableButton with
 * disableForever true, the button is hidden and EnableButton returns early until a later
 * DisableButton call passes false.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;


public class ControllerEndTurnButton : MonoBehaviour {
    public Button button;
    public TextMeshProUGUI text;
    bool permanentlyDisabled;

    public void EnableButton(MetaManagerBattleScene data) {

        if (permanentlyDisabled) {
            return;
        }
        button.interactable = true;
        text.text = data.managerLocalization.GetString("AttackButtonTextActive").ToUpper();
        text.color = Color.white;
    }
    public void DisableButton(bool disableForever, MetaManagerBattleScene data) {
        // The flag is overwritten on every call, so a non-forever disable lifts an earlier
        // permanent one.
        permanentlyDisabled = disableForever;
        text.color = Color.grey;

        button.interactable = false;

        if (disableForever) {

             HideButton();




        }
    }

    /// <summary>
    /// Reports only interactability, not whether the button is visible.
    /// </summary>
    public bool ButtonIsActive() {
        return button.interactable;
    }

    public void ShowButton(){
        button.gameObject.SetActive(true);
    }

    public void HideButton() {
        button.gameObject.SetActive(false);
    }
}
