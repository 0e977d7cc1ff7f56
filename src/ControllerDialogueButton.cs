/*
 * Drives one dialogue choice button. SetButton stores the option, dialogue, acting unit and scene
 * manager and shows the option's localized text, so it has to run before a click.
 * ButtonActionIsChosen then queues the option's action sequence, then shows a follow-up dialogue
 * and fires a UnityEvent when the option has them.
 */
using UnityEngine.UI;
using UnityEngine;
using TMPro;

public class ControllerDialogueButton : MonoBehaviour {

    public Button button;
    public TextMeshProUGUI text;

    [HideInInspector]
    public CSActionSequence actionSequence;
    [HideInInspector]
    public DialogueOption dialogueOption;
    [HideInInspector]
    public DialogueData dialogueData;
    [HideInInspector]
    public ControllerUnit actingUnit;

    [HideInInspector]
    public MetaManagerBattleScene data;

    public void SetButton(DialogueData _dialogueData, DialogueOption _dialogueOption, ControllerUnit _actingUnit, MetaManagerBattleScene _data, bool option1) {
        dialogueOption = _dialogueOption;
        dialogueData = _dialogueData;
        actingUnit = _actingUnit;

        // When the option has no sequence, a click skips the queue, the click sound and the button
        // hiding, and goes straight to the follow-up and event steps.
        actionSequence = _dialogueOption.optionActionSequence;
        data = _data;

        string optionText = data.managerLocalization.GetString(_dialogueOption.optionLocID);

        text.text = string.Format("{0}",optionText);

    }

    public void ButtonActionIsChosen() {

        if(actionSequence != null) {
            CCActionSequence simpleActionSequence = new CCActionSequence(actionSequence, "Button Action");
            simpleActionSequence.actingUnit = actingUnit;
            // The acting unit is both actor and target of the queued sequence.
            simpleActionSequence.targetUnit = actingUnit;
            simpleActionSequence.dialogueData = dialogueData;
            simpleActionSequence.dialogueOption = dialogueOption;
            simpleActionSequence.unlockedSpell = dialogueOption.spellUnlocked;
            simpleActionSequence.objectOfInterestID = dialogueOption.objectOfInterestID;
            GameObject.FindObjectOfType<MetaManagerBattleScene>().managerSound.PlayClick();
            // The reveal flag is cleared and every dialogue button is hidden before queuing, so no
            // second choice can be clicked.
            data.managerUI.controllerDialogue.textIsBeingShown = false;
            data.managerUI.controllerDialogue.DisableButtons();
            data.managerActionQueue.AddActionSequence(simpleActionSequence, true);

        }



        // The follow-up is shown whether or not a sequence was queued.
        if (dialogueOption.dialogueFollowUp != null) {
            data.managerBattleSceneActions.ShowDialogue(dialogueOption.dialogueFollowUp.dialogueData, null, false);
        }

        if(dialogueOption.useUnityEvent && dialogueOption.unityEvent != null) {
            dialogueOption.unityEvent.Invoke();
        }

    }
}
