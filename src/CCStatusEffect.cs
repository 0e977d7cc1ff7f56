/*
 * Refers to a status effect asset by loc ID, with a reason string and an attack flag. The asset is
 * loaded from Resources once and then cached.
 */
using UnityEngine;

[System.Serializable]
public class CCStatusEffect
{
    public string locID;
    [System.NonSerialized] private CSStatusEffect statusEffecData;
    public bool hasAttacked = false;
    public string reason;

    public CCStatusEffect(CSStatusEffect statusEffectData, string _reason)
    {
        locID = statusEffectData.GetLocID();
        reason = _reason;
    }

    public CSStatusEffect GetData()
    {
        // The cache is excluded from serialization and reloaded by locID after a save is loaded. A
        // failed load records an error and returns null.
        if (statusEffecData != null)
        {
            return statusEffecData;

        }
        string loadPath = "Data/StatusEffect/" + locID;
        CSStatusEffect loadedResource = Resources.Load(loadPath) as CSStatusEffect;
        if (loadedResource == null)
        {
            ManagerDebug.RecordError(string.Format("Could not load status effect at {0}!", loadPath));
        }
        statusEffecData = loadedResource;
        return statusEffecData;
    }


}
