/*
 * Serializable limits on required units, party size (default 1 to 10) and gems from the previous
 * run (default 0 to 99).
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class CCWorldRequirements
{
    public List<CSUnitData> requiredUnits = new List<CSUnitData>();
    public int minGemsOnPreviousRun;
    public int minPartyMembers = 1;

    public int maxPartyMemebers = 10;
    public int maxGemsOnPreviousRun = 99;

}
