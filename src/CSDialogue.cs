using UnityEngine;

[CreateAssetMenu(fileName = "NewDialogue", menuName = "Custom/Dialouge", order = 700)]
public class CSDialogue : ScriptableObject
{
    public DialogueData dialogueData;
}
