/*
 * Refers to one dialogue by unit ID and index, and looks it up through ManagerAssets on every
 * call.
 */
using UnityEngine;


[System.Serializable]
public class CCDialogue
{
    string dataID;
    int dialogueNumber;
    public bool dialogueAlreadyShow;
    public CCDialogue(string _locID, int _dialogueNumber)
    {
        dataID = _locID;
        dialogueNumber = _dialogueNumber;
    }
    public UnitDialogueData GetDialogueData()
    {
        return Object.FindObjectOfType<ManagerAssets>().GetUnitDatas(dataID).GetDialogues()[dialogueNumber];
    }

}
