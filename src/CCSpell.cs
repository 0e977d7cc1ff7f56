/*
 * Refers to a spell asset by ID and keeps its own CCAttack built from the asset's attack.
 * Localization keys are formed from the ID, and the asset is loaded from Resources on each call.
 */
using UnityEngine;

[System.Serializable]
public class CCSpell
{
    public string dataID;
    public CCAttack attack;

    public CCSpell(CSSpellData spellData)
    {
        dataID = spellData.GetDataID();
        // The attack is built once at construction, so later changes to the asset's attack do not
        // reach it.
        attack = new CCAttack(spellData.GetAttack());
    }

    public string GetNameLocID()
    {
        return dataID + "_Name";
    }

    public string GetDescriptionLocID()
    {
        return dataID + "_Description";
    }


    public CSSpellData GetSpellData()
    {
        string loadPath = "Data/Spells/" + dataID;
        CSSpellData loadedResource = Resources.Load(loadPath) as CSSpellData;
        if (loadedResource == null)
        {
            ManagerDebug.RecordError(string.Format("Could not load entity data at {0}!", loadPath));
        }
        return loadedResource;
    }
}
