/*
 * Asset holding an ordered list of daily run assets.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "NewDailyRun", menuName = "Custom/Daily Run Schedule", order = 951)]
public class CSDailyRunSchedule : ScriptableObject
{
    public List<CSDailyRun> schedule;
}
