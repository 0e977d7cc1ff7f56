using System.Collections.Generic;
using UnityEngine;

#region Main Script

/// <summary>
/// Unlock units based on the amount of XP the party has
/// </summary>
[CreateAssetMenu(fileName = "NewProgression", menuName = "Custom/Progression", order = 200)]
public class CSProgression : ScriptableObject
{
    public List<CSProgressionLevel> progressionLevels;
}


#endregion

#region Helper Scripts

[System.Serializable]
public class CSProgressionLevel
{
    public int xpToComplete;
    public UnlockType unlockType;
    public string campfireString;
    public List<CSUnitData> unlockedUnits;

    /// <summary>
    /// Unit is currently the only unlock kind, so unlockedUnits is the payload.
    /// </summary>
    public enum UnlockType
    {
        Unit,
    }
}
#endregion
