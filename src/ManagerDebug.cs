/*
 * Collects debugging state for a battle and mirrors it to an on-screen Text in the editor. The
 * setters for phase, action, sound, deploying unit and unit list each store a string field and
 * call UpdateDebugText. UpdateDebugText rebuilds the whole text from all those fields, and outside
 * the editor it blanks the text instead. Static helpers log missing localization strings and map
 * grids. RecordError sends errors to the console in the editor and to ManagerAnalytics.ReportError
 * in builds.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ManagerDebug : MonoBehaviour
{
    /// <summary>
    /// AddMissingLoc keeps this list free of duplicates, while DebugMissingLoc reads the list on
    /// the battle scene data instead.
    /// </summary>
    List<string> missingLoc = new List<string>();

    public bool verboseActionMessages;

    string phase;
    string action;
    string unitString;
    string deployString;
    string soundString;
    Text debugText;

    public void SetDebugText(Text _debugText)
    {
        debugText = _debugText;
    }

    public void SetPhase(string _phase)
    {
        Debug.Log($"[<color=blue>TURN</color>] === Phase {_phase} ===\n(ending phase {phase})");
        phase = _phase;
        UpdateDebugText();
        UpdateDebugText();
    }
    public void SetSoundString(string s)
    {
        soundString = s;
        UpdateDebugText();
    }

    public void QueueAction(string _actionSequence)
    {
        if (!verboseActionMessages) { return; }
        Debug.Log($"[<color=purple>ACTION</color>] === Queueing action sequence {_actionSequence} === ");
    }

    public void SetAction(string _actionSequence, string _action)
    {
        // When verbose messages are off, SetAction returns before storing the action, so the
        // on-screen action text keeps its old value.
        if (!verboseActionMessages) { return; }
        Debug.Log($"[<color=purple>ACTION</color>] {_action.ToUpper()}: Action {_actionSequence} has begun");
        action = _action;
        UpdateDebugText();
    }

    public void Deploy(ControllerTile deployingUnitTile)
    {
        deployString = "";
        // A null tile and a tile without a unit controller both show "none".
        if (deployingUnitTile == null)
        {
            deployString = $"DEPLOYING UNIT: {"none"}";
        }
        else if (deployingUnitTile.unitController == null)
        {
            deployString = $"DEPLOYING UNIT: {"none"}";
        }
        else
        {
            deployString = $"DEPLOYING UNIT: {deployingUnitTile.unitController.unit.GetNameID()}";
        }

        UpdateDebugText();
    }

    public void UnitList(List<ControllerUnit> allUnits, ControllerUnit attackingUnit)
    {
        unitString = "";
        foreach (ControllerUnit unit in allUnits)
        {
            if (unit == null)
            {
                unitString += "  NULL UNIT";
            }
            else
            {
                string faction = unit.unit.enemy ? "enemy" : "friend";

                // The attacking unit is marked with ">" and bold text, and priority is shown to
                // two decimals, so 1.5 appears as 1.50.
                if (unit == attackingUnit)
                    unitString += $"> <b>{unit.unit.GetNameID()} ({unit.unit.hp}, {faction}, {unit.unit.GetTruePriority():0.00})</b>\n";
                else
                    unitString += $"  {unit.unit.GetNameID()} ({unit.unit.hp}, {faction}, {unit.unit.GetTruePriority():0.00})\n";
            }

        }

        UpdateDebugText();
    }

    public void AddMissingLoc(List<string> missingLocStrings)
    {
        foreach (string missingLocString in missingLocStrings)
        {
            AddMissingLoc(missingLocString);
        }
    }

    public void AddMissingLoc(string missingLocString)
    {
        // A string that is already recorded is ignored, so repeated reports add nothing.
        if (missingLoc.Contains(missingLocString))
        {
            return;
        }
        missingLoc.Add(missingLocString);
    }

    public static void DebugMissingLoc(MetaManagerBattleScene data)
    {
        if (data.missingLoc.Count == 0)
        {
            Debug.Log($"[<color=green>LOC</color>] No missing localization strings!");
            return;
        }

        string missingText = "";
        foreach (string missing in data.missingLoc)
        {
            missingText += missing + "\n";
        }

        Debug.LogError($"[<color=red>MISSING STRINGS</color>] Missing localization strings:\n{missingText}");
    }

    public static void DebugMapData(string[,] mapData)
    {
        string mapString = "[<color=green>LOAD</color>]Map Loaded:\n";
        // Each output line holds one value of the second index, with the first index running
        // across it. A 3-by-2 array prints 2 lines of 3 cells, and empty cells show as "-".
        for (int j = 0; j < mapData.GetLength(1); j++)
        {
            for (int k = 0; k < mapData.GetLength(0); k++)
            {
                if (mapData[k, j] != "")
                {
                    mapString += mapData[k, j];
                }
                else
                {
                    mapString += "-";
                }

                if (k == mapData.GetLength(0) - 1)
                {
                    mapString += "\n";
                }
                else
                {
                    mapString += " ";
                }
            }
        }
        Debug.Log($"{mapString}");
    }

    void UpdateDebugText()
    {
        // Without an assigned Text, the state is still stored but nothing is drawn.
        if (debugText == null)
        {
            return;
        }

        if (!Application.isEditor)
        {
            // In builds, the on-screen text is cleared on every update.
            debugText.text = "";
            return;
        }

        
        string textString = $"MUSIC: {soundString}\nCURRENT PHASE: {phase}\nCURRENTACTION: {action}\n{deployString}\n{unitString}";

        //Add a hint if the testing data is being used
        if (FindObjectOfType<ManagerSave>().s.accountData.useTestingData)
        {
            textString = $"<color=red>TESTING DATA IN USE</color>\n" + textString;
        }

        debugText.text = textString;
    }

    public static void RecordError(string errorMessage)
    {
        // Errors reach analytics only in builds; in the editor they go to the console alone.
        if (Application.isEditor)
        {
            Debug.LogError($"[<color=red>EDITOR ERROR</color>] {errorMessage}");
        }
        else
        {
            ManagerAnalytics.ReportError(errorMessage);
        }
    }
}
