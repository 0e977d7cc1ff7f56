/*
 * Collects a validation result: a validity flag plus two growing message lists, one for reasons
 * and one for missing localization strings, each readable as a newline-joined string or as the
 * list itself.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Stores is valid and also a list of reasons.
/// </summary>
public class CCValidateReason
{
    /// <summary>
    /// Starts true, and AddReason never changes it, so the caller sets it to false when a reason
    /// means the result is invalid.
    /// </summary>
    public bool isValid = true;

    private List<string> reasons = new List<string>();
    private List<string> missingLocStrings = new List<string>();

    public void AddReason(string reason)
    {
        reasons.Add(reason);
    }

    public string GetReasons()
    {
        string toReturn = "";
        // Every entry gets a trailing newline, so ["a", "b"] gives "a\nb\n" and an empty list
        // gives "".
        foreach(string reason in reasons)
        {
            toReturn += reason + "\n";
        }
        return toReturn;
    }

    public List<string> GetReasonList()
    {
        // Returns the internal list itself, not a copy, so a caller's edits show up in later
        // GetReasons output.
        return reasons;
    }

    public void AddMissingString(string missingLocString)
    {
        missingLocStrings.Add(missingLocString);
    }

    public string GetMissingStrings()
    {
        string toReturn = "";
        foreach (string reason in missingLocStrings)
        {
            toReturn += reason + "\n";
        }
        return toReturn;
    }

    public List<string> GetMissingStringsList()
    {
        return missingLocStrings;
    }
}
