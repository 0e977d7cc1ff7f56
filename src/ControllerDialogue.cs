/*
 * Runs a typewriter-style dialogue panel. SetPanel loads the localized line, resets the reveal
 * position and destroys choice buttons left in the scene. AdvanceDialogue reads Time.deltaTime and
 * mouse input on each call, reveals one character per step with timed pauses and a talk sound, and
 * once the text is fully shown builds the choice buttons a single time. DisableButtons and
 * ClosePanel act on every ControllerDialogueButton found in the scene, not only those under this
 * panel, and the panel's own active state serves as the open flag.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using TMPro;

public class ControllerDialogue : MonoBehaviour {
    public Image unitImage;
    public TextMeshProUGUI speakerNameText;
    public TextMeshProUGUI dialogueText;

    public Image unitImageBackground;

    List<ControllerDialogueButton> options;
    public RectTransform dialougeChoicesPanel;
    public bool textIsBeingShown;
    bool buttonsAreShown;
    /// <summary>
    /// Position of the next character of dString to reveal.
    /// </summary>
    int index;
    string dString;
    /// <summary>
    /// Seconds left in the current pause; while it is zero or more, a call only counts it down.
    /// </summary>
    float timer;
    public void SetPanel(SpeakerData speaker, DialogueData dialogueData, MetaManagerBattleScene data) {
        unitImage.sprite = speaker.GetSprite();

        // The added space follows any final punctuation, so the half-second end-of-sentence pause
        // still runs before the buttons appear.
        dString = data.managerLocalization.GetString(dialogueData.dialogueLocID) + " ";
        // Everything starts in the transparent part and nothing in the visible part.
        UpdateText(speaker.GetSpeakerName(), speaker.GetColor(), dString, "", data);

        unitImageBackground.color = GetBackgroundColor(speaker.GetColor());

        textIsBeingShown = true;

        buttonsAreShown = false;
        index = 0;

        foreach (ControllerDialogueButton controller in GameObject.FindObjectsOfType<ControllerDialogueButton>()) {
            Destroy(controller.gameObject);
        }

        options = new List<ControllerDialogueButton>();

        gameObject.SetActive(true);
    }

    /// <summary>
    /// Darkens the speaker colour by a quarter and keeps its alpha, e.g. (1, 0.8, 0.4) becomes
    /// (0.75, 0.6, 0.3).
    /// </summary>
    private Color GetBackgroundColor(Color speakerColor) {
        Color newColor = speakerColor;
        newColor.r *= .75f;
        newColor.g *= .75f;
        newColor.b *= .75f;

        return newColor;
    }

    public void ClosePanel(MetaManagerBattleScene data) {
        foreach (ControllerDialogueButton controller in GameObject.FindObjectsOfType<ControllerDialogueButton>()) {
            Destroy(controller.gameObject);
        }
        DisablePanel();
        data.managerBattleSceneActions.RemoveSceneBorders();

    }
    private void DisablePanel() {
        gameObject.SetActive(false);
    }
    public bool PanelIsOpen() {
        return gameObject.activeSelf;
    }
    public void AdvanceDialogue(ControllerUnit controllerUnit, SpeakerData speaker, DialogueData dialogueData, MetaManagerBattleScene data) {
        //if text is fully shown then show buttons
        if (index >= dString.Length) {
            // Buttons are built once; later calls after the full reveal do nothing.
            if (!buttonsAreShown) {
                ShowButtons(dialogueData, controllerUnit, data);
            }
            return;
        }

        //shows all text
        if (Input.GetMouseButtonDown(0)) {
            // A click jumps to the last character and clears the pause so this same call shows
            // everything; e.g. with 20 characters index becomes 19, all 20 go to shown, then index
            // reaches 20 and the next call shows the buttons.
            timer = -1;
            index = dString.Length - 1;
        }

        //handle pauses
        if (timer >= 0) {
            timer -= Time.deltaTime;
            return;
        }


        string clear = "";
        string shown = "";

        // Characters up to and including index are shown, the rest stay transparent; for "Hi. " at
        // index 1, shown is "Hi" and clear is ". ".
        for (int i = 0; i < dString.Length; i++) {
            if (i <= index) {
                shown += dString[i].ToString();
            }
            else {
                clear += dString[i].ToString();
            }
        }

        UpdateText(speaker.GetSpeakerName(), speaker.GetColor(), clear, shown, data);

        //play voice sound
        if (dString[index] != ' ' && dString[index] != '.' && dString[index] != '!' && dString[index] != '?') {
            // Spaces and sentence punctuation stay silent; the call gets 0.8 and 1.2 times the
            // speaker's voice frequency.
            data.managerSound.PlayTalk(.8f * speaker.GetVoiceFreq(), 1.2f * speaker.GetVoiceFreq());
        }

        //determine pause
        if(index < dString.Length) {

            //if it is the first letter, pause just a little
            if(index == 0) {
                timer = .01f;
            }
            //if last character was the end of a sentence then pause
            else if(dString[index - 1] == '.' || dString[index - 1] == '!' || dString[index - 1] == '?') {
                timer = .5f;
            }
            //return to full speed
            else {
                timer = .01f;
            }
        }

        index++;

    }
    private void ShowButtons(DialogueData dialogue, ControllerUnit actingUnit, MetaManagerBattleScene data) {

        buttonsAreShown = true;

        // Shuffling a copy leaves dialogue.otherOptions in its stored order.
        List<DialogueOption> otherOptions = new List<DialogueOption>();

        foreach (DialogueOption option in dialogue.otherOptions) {
            otherOptions.Add(option);
        }

        otherOptions.Shuffle();

        // The forced option comes first when its loc ID is set, followed by at most three shuffled
        // others, so at most four buttons appear.
        if (dialogue.forcedOption.optionLocID != null) {
            CreateChoiceButton(dialogue, dialogue.forcedOption, actingUnit, data);
        }

        for (int i = 0; i < otherOptions.Count && i < 3; i++) {
            CreateChoiceButton(dialogue, otherOptions[i], actingUnit, data);
        }


    }

    /// <summary>
    /// Buttons are only disabled and hidden here; they are destroyed by the next SetPanel or
    /// ClosePanel.
    /// </summary>
    public void DisableButtons() {
        foreach (ControllerDialogueButton controller in GameObject.FindObjectsOfType<ControllerDialogueButton>()) {
            controller.button.interactable = false;
            controller.gameObject.SetActive(false);
        }
    }
    private void CreateChoiceButton(DialogueData dialogue, DialogueOption dialogueOption, ControllerUnit actingUnit, MetaManagerBattleScene data) {
        GameObject go = Instantiate((GameObject)Resources.Load("Prefabs/UI/DialogueChoiceButton"));
        go.transform.SetParent(dialougeChoicesPanel.transform, false);

        // Rebuilding at once makes the panel layout take each new button into account straight
        // away.
        LayoutRebuilder.ForceRebuildLayoutImmediate(dialougeChoicesPanel);

        go.GetComponent<ControllerDialogueButton>().gameObject.SetActive(true);
        go.GetComponent<ControllerDialogueButton>().SetButton(dialogue, dialogueOption, actingUnit, data, true);

    }

    void UpdateText(string speakerName, Color color, string clear, string shown, MetaManagerBattleScene data) {

        speakerNameText.text = string.Format("<color=#{1}>{0}</color>",
            data.managerLocalization.GetString(speakerName).ToUpper(),
            ColorUtility.ToHtmlStringRGB(color));

        // With more than one character shown, the newest one is drawn bold, grey and at size 6
        // after the earlier ones; for shown "Hel", "He" is plain and "l" is highlighted.
        if(shown.Length > 1) {
            dialogueText.text = string.Format("{1}<b><color=#969696><size=6>{2}</size></color></b><color=#00000000>{0}</color>",
                clear,
                shown.Substring(0, shown.Length - 1),
                shown[shown.Length - 1]);
        }
        else {
            dialogueText.text = string.Format("{1}</size><color=#00000000>{0}</color>",
                clear,
                shown);
        }
    }


}
