using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads localization files csv
/// </summary>
public class LoadLocalization : MonoBehaviour
{
    //-------------------------------------------------------------------------------------//
    public static Dictionary<string, string> LoadLoc(string pathToFile, string locID)
    {
        Dictionary<string, string> dictionary = new Dictionary<string, string>();
        // A quoted value containing a comma would be split across columns.
        string[] lines = (Resources.Load(pathToFile) as TextAsset).text.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);
        string[] headers = lines[0].Split(',');
        int blankCounter = 0;

        if (Array.IndexOf(headers, locID) < 0) { 
            // if the index is -1, the header doesn't exist
            ManagerDebug.RecordError($"Localization ID '{locID}' was not found in {pathToFile}");
            // Callers get null, not an empty dictionary, when the language column is missing.
            return null;
        }

        for (int i = 1; i < lines.Length; i++)
        {
            string[] values = lines[i].Split(','); // Split value lines by commas
            // Rows shorter than the ID or language column are skipped silently rather than
            // reported.
            if (Array.IndexOf(headers, "ID") < values.Length && Array.IndexOf(headers, locID) < values.Length) // If we have a header value (always "ID")
            {
                string key = values[Array.IndexOf(headers, "ID")];
                string locValue = values[Array.IndexOf(headers, locID)];
                if (key != "")
                {
                    // Blank translations are still stored under their key, so they are counted
                    // here but never treated as missing.
                    if(locValue == "")
                    {
                        blankCounter++;
                    }
                    // The first occurrence of a duplicated ID wins; later rows are reported and
                    // dropped.
                    if (dictionary.ContainsKey(key)) 
                    {
                        // If the ID is already present, report it as duplicated
                        ManagerDebug.RecordError($"Localization ID '{key}' is duplicated!");
                    }
                    else
                    {
                        dictionary.Add(key, locValue);
                    }
                }
            }
        }
        Debug.Log($"[<color=blue>LOCALIZATION</color>] Localization '{locID}' loaded with {dictionary.Count} entries ({blankCounter} are blank)");
        return dictionary;
    }
}
