/*
 * Pairs run data with account data and looks up per-unit account records by id, creating them on
 * demand.
 */
using UnityEngine;

[System.Serializable]
public class SavedData : SaveGame
{
    public RunData runData;
    public AccountData accountData;

    public CCUnitAccount GetUnitAccountData(string id)
    {
        foreach (CCUnitAccount account in accountData.unlockedUnits)
        {
            if (id == account.idString)
            {
                return account;
            }
        }

        // With no match, a new record is appended and returned, so this never returns null and
        // each unknown id grows unlockedUnits.
        return AddUnitAccountData(id);
    }
    public void UnlockUnit(string id)
    {
        CCUnitAccount account = GetUnitAccountData(id);
        account.isUnlocked = true;
    }
    private CCUnitAccount AddUnitAccountData(string id)
    {
        CCUnitAccount account = new CCUnitAccount(id);
        accountData.unlockedUnits.Add(account);
        return account;
    }
}
