/*
 * Picks and shows the dialogue that opens a room, then removes the scene borders if none was
 * shown. CheckDialogue chooses between two paths. A room's own dialogue list is used on the first
 * visit, and only if the list has entries. Otherwise each friendly unit on the board offers
 * dialogues matching the trigger, and each one gets a chance roll before one is drawn from those
 * that pass. Both paths end in ShowDialogueAndChangeSpeaker, with either a live unit or a fixed
 * speaker (null unit). SpeakerData holds a speaker whose getters read from the unit when one is
 * attached.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

/// <summary>
/// Describes a dialogue speaker. While unit is null, each getter returns the value stored by the
/// constructor; once a unit is attached, it reads the unit's current values instead, so a later
/// change to the unit shows up without rebuilding this object.
/// </summary>
public class SpeakerData
{
    ControllerUnit unit;
    Sprite sprite;
    Color color;
    float voiceFreq;
    string speakerName;

    public SpeakerData(ControllerUnit _unit, Sprite _sprite, Color _color, float _voiceFreq, string _speakerName)
    {
        unit = _unit;
        sprite = _sprite;
        color = _color;
        voiceFreq = _voiceFreq;
        speakerName = _speakerName;
    }

    public ControllerUnit GetUnitController()
    {
        return unit;
    }

    /// <summary>
    /// Passing null switches every getter back to the stored fallback values.
    /// </summary>
    public void ChangeUnitController(ControllerUnit newUnit)
    {
        unit = newUnit;
    }

    public Sprite GetSprite()
    {
        if (unit == null)
        {
            return sprite;
        }
        // Uses the first sprite, so an attached unit must have at least one sprite.
        return unit.unit.GetSprites()[0];
    }

    public Color GetColor()
    {
        if (unit == null)
        {
            return color;
        }
        return unit.unit.GetColor();
    }

    public float GetVoiceFreq()
    {
        if (unit == null)
        {
            return voiceFreq;
        }
        return unit.unit.GetVoiceFreq();
    }

    public string GetSpeakerName()
    {
        if (unit == null)
        {
            return speakerName;
        }
        return unit.unit.GetNameID();
    }
}

public class ManagerDialogue : MonoBehaviour
{
    public SpeakerData speakerData;
    public void SetSpeaker(SpeakerData _speaker)
    {
        speakerData = _speaker;
    }

    public static void CheckDialogue(UnitDialogueData.DialogueTrigger trigger, CCMapEntity mapEntity,  MetaManagerBattleScene data)
    {
        bool showDialogue = false;
        // Room dialogue is used only when the room has entries and has not been visited. A
        // revisited room, or one with an empty list, falls through to the unit triggers.
        if (data.managerAreas.GetCurrentEntity().GetEntityData().roomDialogueDatas.Count > 0 && !mapEntity.GetRoomVisited())
        {
            showDialogue = UseRoomDialogue(data.managerAreas.GetCurrentEntity().GetEntityData().roomDialogueDatas, data);
        }
        else
        {
            showDialogue = CheckDialogueTriggers(trigger, data);
        }
        // Either path returns false when nothing was queued, and only then are the borders removed
        // here.
        if (!showDialogue)
        {
            data.managerBattleSceneActions.RemoveSceneBorders();
        }
    }

    /// <summary>
    /// Gathers candidates from every tile's friendly unit. A dialogue qualifies if it matches the
    /// trigger, has not been shown yet and passes its world requirements. totalRolls counts the
    /// qualifying dialogues for the log; validOptions keeps those whose roll passed.
    /// </summary>
    public static bool CheckDialogueTriggers(UnitDialogueData.DialogueTrigger trigger, MetaManagerBattleScene data)
    {
        //choose one unit with a valid dialogue
        List<UnitAndDialogue> validOptions = new List<UnitAndDialogue>();
        int totalRolls = 0;
        foreach (ControllerTile tileController in data.tiles)
        {

            if (tileController.unitController != null && tileController.unitController.unit.enemy == false)
            {
                foreach (CCDialogue dialogue in tileController.unitController.unit.GetDialogue())
                {
                    UnitDialogueData unitDialogueData = dialogue.GetDialogueData();
                    if (unitDialogueData.dialogueTrigger == trigger && dialogue.dialogueAlreadyShow == false && ValidateWorldRequirements.Validate(unitDialogueData.worldRequirements, data.metaManagerAllScenes).isValid)
                    {

                        totalRolls++;
                        // The roll uses UnityEngine.Random, not the seeded managerRandom, and
                        // falls in 0 to 0.99. A chance of 0.3 passes on rolls up to 0.3, and a
                        // chance of 0.99 or more always passes.
                        if (UnityEngine.Random.Range(0f, 0.99f) <= unitDialogueData.chance)
                        {

                            validOptions.Add(new UnitAndDialogue(tileController.unitController, dialogue));
                        }
                    }
                }
            }
        }

        Debug.Log(string.Format("[<color=yellow>DIALOGUE</color>] {2}: Selected {0} dialogue options out of a max of {1}", validOptions.Count, totalRolls, trigger));

        if (validOptions.Count == 0)
        {
            return false;
        }

        // The final pick uses managerRandom with an exclusive upper bound. With 3 options it draws
        // index 0, 1 or 2.
        UnitAndDialogue chosenOption = validOptions[data.managerRandom.Range(0, validOptions.Count)];
        // Marking the dialogue as shown keeps the filter above from choosing it again later.
        chosenOption.dialogue.dialogueAlreadyShow = true;
        DialogueData dialogueData = chosenOption.dialogue.GetDialogueData().dialogueData;

        data.managerBattleSceneActions.ShowDialogueAndChangeSpeaker(dialogueData, chosenOption.unit.unit.GetColor(), chosenOption.unit.unit.GetSprites()[0], data.managerLocalization.GetString(chosenOption.unit.unit.GetNameID() ), chosenOption.unit.unit.GetVoiceFreq(), chosenOption.unit);
        return true;
    }

    /// <summary>
    /// Callers must pass a non-empty list, since an index is drawn from its count. Returns false
    /// only when the room needs a party member and none is eligible.
    /// </summary>
    public static bool UseRoomDialogue(List<RoomDialogueData> roomDialogues, MetaManagerBattleScene data)
    {
        Debug.Log(string.Format("[<color=orange>ROOM</color>] Using room dialogue"));

        RoomDialogueData room = roomDialogues[data.managerRandom.Range(0, roomDialogues.Count)];

        List<ControllerUnit> possibleUnits = new List<ControllerUnit>();
        foreach (ControllerTile tileController in data.tiles)
        {
            // Eligible speakers are friendly units that are neither summoned nor champions.
            if (tileController.unitController != null && tileController.unitController.unit.enemy == false && tileController.unitController.unit.isSummonedUnit == false && !(tileController.unitController.unit.IsChampion()))
            {
                if (room.possibleSpeakers.Count == 0)
                {
                    possibleUnits.Add(tileController.unitController);
                }
                else
                {
                    // A unit whose loc ID matches several listed speakers is added once per match,
                    // which raises its odds in the draw below.
                    foreach (CSUnitData speaker in room.possibleSpeakers)
                    {
                        if (tileController.unitController.unit.GetLocID() == speaker.GetLocID())
                        {
                            possibleUnits.Add(tileController.unitController);
                        }
                    }
                }
            }
            
        }

        ControllerUnit chosenOne = null;

        if (possibleUnits.Count > 0)
        {
            chosenOne = possibleUnits[data.managerRandom.Range(0, possibleUnits.Count)];
        }
        else if (room.useRandomPartyMember)
        {
            return false;
        }

        //room requires a party member to speak
        if (room.useRandomPartyMember)
        {
            if (chosenOne == null)
            {
                return false;
            }
            data.managerBattleSceneActions.ShowDialogueAndChangeSpeaker(room.dialogueData, chosenOne.unit.GetColor(), chosenOne.unit.GetSprites()[0], chosenOne.unit.GetNameID(), chosenOne.unit.GetVoiceFreq(), chosenOne);
        }
        else
        {
            // Uses the room's fixed speaker values, with no unit attached.
            data.managerBattleSceneActions.ShowDialogueAndChangeSpeaker(room.dialogueData, room.dialogueColor, room.dialogueSprite, room.speakerLocID, room.speakerVoiceFreq, null);
        }

        return true;
    }

    
}
/// <summary>
/// Pairs a candidate dialogue with the unit that owns it, so the chosen entry gives both the
/// speaker to show and the dialogue to mark as shown.
/// </summary>
class UnitAndDialogue
{
    public ControllerUnit unit;
    public CCDialogue dialogue;

    public UnitAndDialogue(ControllerUnit _unit, CCDialogue _dialogue)
    {
        unit = _unit;
        dialogue = _dialogue;
    }
}
