using UnityEngine;

/// <summary>
/// Dialogue actions are for the tutorial conversations that appear throughout the game.
/// ChangeSpeaker:  Changes who is talking (the character's name and picture will change between conversations)
/// ShowDialogue: Adds text to a character's conversation and waits for the player to press a button
/// OpenDialogueBox: This allows the conversation panel to appear in game
/// CloseDialogueBox: Causes the conversation panel to close
/// TriggerObjectOfInterest: Causes an object in the scene to have an animation or awaken
/// </summary>
public class ActionDialogue
{
    public static bool OpenDialogueBox(CCActionSequence actionSequence, MetaManagerBattleScene data)
    {
        if (actionSequence.dialogueData == null)
        {
            ManagerDebug.RecordError("Dialogue is missing (OpenDialogueBox)!");
            // Errors still return true so a broken step is skipped instead of stalling the action
            // sequence.
            return true;
        }
        else if (data.managerDialogue.speakerData == null)
        {
            ManagerDebug.RecordError("Speaker was not set (OpenDialogueBox)!");
            return true;
        }
        // The scene borders are shown before the panel is filled, so both appear together.
        data.managerUI.controllerSceneBorders.ShowPanel();
        data.managerUI.controllerDialogue.SetPanel(data.managerDialogue.speakerData, actionSequence.dialogueData, data);

        return true;
    }

    public static bool CloseDialogueBox(CCActionSequence actionSequence, MetaManagerBattleScene data)
    {
        // With no dialogue option the panel always closes; with an option it closes only when no
        // follow-up dialogue exists.
        if (actionSequence.dialogueOption == null)
        {
            data.managerUI.controllerDialogue.ClosePanel(data);
            data.managerTutorial.CheckForTutorials(ManagerTutorial.TutorialSpecialCase.DialogueClosed);           
        }
        else
        {
            // if there if a follow up dialogue then we skip this step and instead move directly to the next dialogue
            if (actionSequence.dialogueOption.dialogueFollowUp == null)
            {
                // Here the tutorial check runs before the panel closes, the reverse of the branch
                // above.
                data.managerTutorial.CheckForTutorials(ManagerTutorial.TutorialSpecialCase.DialogueClosed);
                data.managerUI.controllerDialogue.ClosePanel(data);
            }
        }
        return true;
    }

    public static bool ChangeSpeaker(CCActionSequence actionSequence, MetaManagerBattleScene data)
    {
        if (actionSequence.speaker == null)
        {
            // A missing speaker is logged, not recorded as an error, and the current speaker stays
            // in place.
            Debug.Log("[<color=green>SKIPPING SPEAKER CHANGE</color>] Speaker is missing (ChangeSpeaker)!");
            return true;
        }
        data.managerDialogue.SetSpeaker(actionSequence.speaker);
        return true;
    }

    public static bool ShowDialogue(CCActionSequence actionSequence, MetaManagerBattleScene data)
    {
        if (actionSequence.dialogueData == null)
        {
            ManagerDebug.RecordError("Dialogue is missing (ShowDialogue)!");
            return true;
        }
        else if (data.managerDialogue.speakerData == null)
        {
            ManagerDebug.RecordError("Speaker was not set (ShowDialogue)!");
            return true;
        }

        data.managerUI.controllerDialogue.AdvanceDialogue(actionSequence.actingUnit, data.managerDialogue.speakerData, 
            actionSequence.dialogueData, data);

        // Returning false keeps this step running each frame until the dialogue controller reports
        // its text has finished showing.
        return !data.managerUI.controllerDialogue.textIsBeingShown;
    }

    public static bool TriggerObjectOfInterest(CCActionSequence actionSequence, MetaManagerBattleScene data)
    {
        ControllerObjectOfInterest[] objectsOfInterest =  Object.FindObjectsOfType<ControllerObjectOfInterest>();
        // Both an empty scene and an unmatched ID record the same error and skip the step.
        if (objectsOfInterest.Length == 0)
        {
            ManagerDebug.RecordError("Missing a objectOfInterest (TriggerObjectOfInterest)!");
            return true;
        }
        ControllerObjectOfInterest objectOfInterest = null;
        // The first object whose idNumber matches is used; any later duplicates with the same ID
        // are ignored.
        foreach(ControllerObjectOfInterest o in objectsOfInterest)
        {
            if(o.idNumber == actionSequence.objectOfInterestID)
            {
                objectOfInterest = o;
                break;
            }
        }

        if (objectOfInterest == null)
        {
            ManagerDebug.RecordError("Missing a objectOfInterest (TriggerObjectOfInterest)!");
            return true;
        }
        objectOfInterest.TriggerObject(actionSequence, data);
        return true;
    }

    public static bool ShowTutorial(CCActionSequence actionSequence, MetaManagerBattleScene data)
    {
        // The sound plays even when the tutorial text is empty.
        data.managerSound.PlayTutorial();
        data.managerUI.controllerTutorialTextPanel.AddTutorialText(actionSequence.valueString,data);

        return true;
    }

}
