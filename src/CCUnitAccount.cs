/*
 * Pairs an ID string with an unlock flag that starts false.
 */
using UnityEngine;

[System.Serializable]
public class CCUnitAccount
{
    public string idString;
    public bool isUnlocked;

    public CCUnitAccount(string id) {
        idString = id;
    }
}
