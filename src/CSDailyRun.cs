/*
 * Daily run asset: name and description localization IDs, a seed value, and the champions, party,
 * curses and artifacts that a run starts with.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "NewDailyRun", menuName = "Custom/Daily Run", order = 950)]
public class CSDailyRun : ScriptableObject
{
    [SerializeField]
    private string locID = "DailyRunName";

    [SerializeField]
    private string descriptionID = "DailyRunName_Description";

    [SerializeField]
    private int randSeed;

    [Header("STARTING CHAMPIONS")]
    public List<CSChampion> startingChampions;

    [Header("UNITS")]
    public List<InitialPartyMember> startingParty;

    [Header("CURSES")]
    public List<CSEquipment> startingCurses;

    [Header("ARTIFACTS")]
    public bool startWithAllListedArtifacts;
    public List<CSEquipment> startingArtifacts;

    /// <summary>
    /// Returns locID, so the run's data ID and its name localization ID are the same string.
    /// </summary>
    public string GetDataID()
    {
        return locID;
    }

    public string GetDescriptionID()
    {
        return descriptionID;
    }

    public int GetSeedOffset()
    {
        return randSeed;
    }
}
