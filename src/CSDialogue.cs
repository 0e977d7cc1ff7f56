/*
 * Dialogue data types: CSDialogue wraps one DialogueData, and UnitDialogueData adds a trigger
 * kind, world requirements and a chance. A DialogueData holds a text ID, one forced option and
 * further options, each able to run an action sequence, unlock a spell, reference an object of
 * interest, or link to another CSDialogue, which lets dialogues chain.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

[CreateAssetMenu(fileName = "NewDialogue", menuName = "Custom/Dialouge", order = 700)]
public class CSDialogue : ScriptableObject
{
    public DialogueData dialogueData;
}

#region Main Script
/// <summary>
/// try to trigger dialogue, check requirements and chances
/// data has world requirements
/// </summary>
[System.Serializable]
public class UnitDialogueData
{
    public DialogueTrigger dialogueTrigger;

    public CCWorldRequirements worldRequirements;
    public float chance;
    public DialogueData dialogueData;

    public enum DialogueTrigger
    {
        ItemRoom,
        Battle,
        RoomIsVisited,
        DialogueRoom,
        Inn,
        EmptyRoom,
    }
}

[System.Serializable]
public class DialogueData
{
    public string dialogueLocID;

    public DialogueOption forcedOption;
    public List<DialogueOption> otherOptions;
}

[System.Serializable]
public class DialogueOption
{
    public string optionLocID;
    public CSActionSequence optionActionSequence;
    public CSSpellData spellUnlocked;
    public int objectOfInterestID;
    public CSDialogue dialogueFollowUp;

    [Header("Unity Event")]
    public bool useUnityEvent;
    /// <summary>
    /// Stored next to the useUnityEvent flag; nothing in this file invokes it.
    /// </summary>
    public UnityEvent unityEvent;
}
#endregion
