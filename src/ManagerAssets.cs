/*
 * Holds the inspector-assigned list of unit data assets and answers lookups over it: by ID, by
 * unlock state and inn level, and for the bestiary. Unlock filtering reads each unit's account
 * data from the save through the meta manager given to SetData, so SetData must come before those
 * calls. ValidateUnitDatas reports invalid entries through ManagerDebug.RecordError and then, in
 * the editor only, writes a CSV summary of the valid units.
 */
using System.Collections.Generic;
using UnityEngine;

public class ManagerAssets : MonoBehaviour
{
    /// <summary>
    /// Entries may be null; the lookup, filter and bestiary loops skip null entries.
    /// </summary>
    [SerializeField]
    List<CSUnitData> units;

    MetaManagerAllScenes data;

    public void SetData(MetaManagerAllScenes _data)
    {
        data = _data;
    }

    public void ValidateUnitDatas()
    {
        foreach (CSUnitData unitData in units)
        {
            // The localization manager is found in the scene here. The CSV export at the end reads
            // data.managerLocalization, though, so SetData is still needed first when running in
            // the editor.
            CCValidateReason validation = ValidateUnitData.Validate(unitData, FindObjectOfType<ManagerLocalization>());
            if (!validation.isValid)
            {
                // The null check comes after validation, so a null entry is still reported, only
                // with a generic message.
                if (unitData == null)
                {
                    ManagerDebug.RecordError($"Missing unit data in manager assets!");
                    continue;
                }
                ManagerDebug.RecordError($"Unit {unitData.GetLocID()} is invalid:\n{validation.GetReasons()}");
            }                
        }
        SaveUnitDataToCSV();
    }

    public CSUnitData GetUnitDatas(string unitID)
    {
        foreach (CSUnitData unitData in units)
        {
            if (unitData == null)
                continue;
            if (unitID == unitData.GetLocID())
                return unitData;
        }

        ManagerDebug.RecordError($"Unit {unitID} does not exist in ManagerAssets");
        // An unknown ID logs an error and falls back to the first asset in the list instead of
        // returning null.
        return units[0];
    }

#region GET UNIT INFO
    public List<CSUnitData> GetAllUnlockedUnits()
    {
        // The level argument 0 has no effect because ignoreLevel is true.
        return GetUnits(0, true);
    }

    public List<CSUnitData> GetAllUnlockedUnitsOfLevel(int level)
    {
        return GetUnits(level, false);
    }

    List<CSUnitData> GetUnits(int level, bool ignoreLevel)
    {
        List<CSUnitData> unlockedUnitDatas = new List<CSUnitData>();

        List<string> unlockedUnitNames = new List<string>();

        foreach (CSUnitData unitData in units)
        {
            if (unitData == null)
                continue;
            bool isUnlocked = this.data.managerSave.s.GetUnitAccountData(unitData.GetLocID()).isUnlocked;
            // The inn level must match exactly; level 2 returns only units whose inn level is 2,
            // not lower ones.
            bool isHighEnough = unitData.GetInnLevel() == level;

            bool showAtCampfire = !unitData.DontShowAtCampfires();

            // A unit is included only when it is unlocked and not hidden at campfires, and when
            // its level matches or the level is ignored.
            if (isUnlocked && showAtCampfire && (isHighEnough || ignoreLevel))
            {
                unlockedUnitNames.Add(unitData.GetLocID());
                unlockedUnitDatas.Add(unitData);
            }
        }

        string parsedUnits = string.Join(", ", unlockedUnitNames);
        Debug.Log($"[<color=green>UNLOCKED UNITS</color>] Returning {unlockedUnitDatas.Count} unlocked units: {parsedUnits} (innLevel = {level}, ignoreLevel = {ignoreLevel})");

        return unlockedUnitDatas;
    }

    public List<CSUnitData> GetAllBestiaryUnits()
    {
        List<CSUnitData> bestiaryUnitDatas = new List<CSUnitData>();
        
        foreach (CSUnitData unitData in units)
        {
            if (unitData != null && unitData.ShowInBestiary())
            {
                bestiaryUnitDatas.Add(unitData);
            }
        }

        return bestiaryUnitDatas;
    }
#endregion

    /// <summary>
    /// Rewrites the file with the header, then appends one row for each unit that passes
    /// validation.
    /// </summary>
    void SaveUnitDataToCSV()
    {
        //save to csv
        if (!Application.isEditor) { return; }

        string headString = "ID,NAME,CLASS,TYPE,MAXHP,SPEED,DAMAGE,ATTACKSFROM,SPECIAL,INNLEVEL,HP0,HP1,HP2,HP3,HP4,HP5,\n";
        HandleTextFile.OverwriteFile("unitData.csv", headString);
        foreach (CSUnitData unit in units)
        {
            if (ValidateUnitData.Validate(unit, data.managerLocalization).isValid)
            {
                // A temporary CCUnit is built only to read its special tags for the SPECIAL
                // column.
                CCUnit ccUnit = new CCUnit(unit.GetLocID(), 0, 0, false, 1);
                List<string> stringsList = new List<string>();
                stringsList.Add(unit.GetLocID());
                // Commas are stripped from the localized text so they cannot split a CSV cell.
                string name = data.managerLocalization.GetString(unit.GetNameID()).Replace(",", "");
                stringsList.Add(name.ToUpper());
                stringsList.Add(unit.GetClassType().ToString());
                stringsList.Add(unit.GetUnitType().ToString());
                stringsList.Add(unit.GetMaxHP(1).ToString());
                // The SPEED column is filled from GetPriority, and MAXHP above repeats the HP1
                // value from GetMaxHP(1).
                stringsList.Add(unit.GetPriority().ToString());
                stringsList.Add(unit.GetAttack().GetDamage().ToString());
                stringsList.Add(unit.GetAttackLocation().ToString());

                List<string> locs = new List<string>();
                foreach (CCStat stat in ccUnit.GetSpecialTags())
                {
                    locs.Add(data.managerLocalization.GetString(stat.valueString).Replace(",", ""));
                }
                stringsList.Add(string.Join("/", locs));

                string removedMark = unit.DontShowAtCampfires() ? " (removed)" : "";
                stringsList.Add(unit.GetInnLevel().ToString() + removedMark);
                stringsList.Add(unit.GetMaxHP(0).ToString());
                stringsList.Add(unit.GetMaxHP(1).ToString());
                stringsList.Add(unit.GetMaxHP(2).ToString());
                stringsList.Add(unit.GetMaxHP(3).ToString());
                stringsList.Add(unit.GetMaxHP(4).ToString());
                stringsList.Add(unit.GetMaxHP(5).ToString());
                // The trailing empty entry makes each row end in a comma, matching the header's
                // trailing comma.
                stringsList.Add("");

                string unitInfo = string.Join(",", stringsList);
                HandleTextFile.AppendFile("unitData.csv", unitInfo);
            }
        }
    }
}
