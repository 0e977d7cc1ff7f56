/*
 * Sends Unity Analytics custom events for gameplay milestones: unit and equipment purchases, run
 * and daily-run starts, difficulty unlocks, run ends and errors. Each event method builds an event
 * name, often with an ID suffix, and a parameter dictionary, then passes both to ReportEvent.
 * ReportEvent submits the event and hands the result to DebugEventReport, which logs it only in
 * the editor. ReportError follows the same submit-then-log path directly, without ReportEvent.
 * Score has an empty body.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public class ManagerAnalytics : MonoBehaviour
{
    //EVENTS
    public static void UnitPurchase(CCUnit purchasedUnit, MetaManagerBattleScene data)
    {
        // The unit's loc ID is part of the event name, so each unit gets its own event; the
        // difficulty is prefixed with "D_", so level 3 is sent as "D_3".
        string eventType = ("unitbuy-" + purchasedUnit.GetLocID());
        Dictionary<string, object> parameters = new Dictionary<string, object>
        {
		    { "difficulty",      "D_" + data.managerSave.s.runData.currentDifficulty    }
        };

        ReportEvent(eventType, parameters, data.metaManagerAllScenes);
    }

    public static void EquipmentPurchase(CSEquipment purchasedEquipment, MetaManagerBattleScene data)
    {
        string eventType = ("equipmentbuy-" + purchasedEquipment.GetLocID());
        // The dictionary stays empty, so the equipment ID in the event name is the only detail
        // sent.
        Dictionary<string, object> parameters = new Dictionary<string, object>
        {
		};

        ReportEvent(eventType, parameters, data.metaManagerAllScenes);
    }

    public static void RunStarted(CSChampion champion, MetaManagerAllScenes metaManagerAllScenes)
    {
        string eventType = "runstarted";
        Dictionary<string, object> parameters = new Dictionary<string, object>
        {
			{ "champion_id", champion.GetDataID() }
        };

        ReportEvent(eventType, parameters, metaManagerAllScenes);
    }

    public static void DailyRunStarted(CSDailyRun dailyRun, MetaManagerAllScenes metaManagerAllScenes)
    {
        string eventType = "runstarted_dailyRun";
        Dictionary<string, object> parameters = new Dictionary<string, object>
        {
            { "dailyRun_ID", dailyRun.GetDataID() }
        };

        ReportEvent(eventType, parameters, metaManagerAllScenes);
    }

    public static void DifficultyUnlocked(int difficulty, MetaManagerBattleScene data)
    {
        string eventType = "difficultyunlocked";
        Dictionary<string, object> parameters = new Dictionary<string, object>
        {
            { "difficulty",      "D_" + difficulty    }
        };
        ReportEvent(eventType, parameters, data.metaManagerAllScenes);
    }

    public static void RunEnded(bool defeatedAbaddon, MetaManagerBattleScene data)
    {
        // Daily runs return before anything is sent, so neither the runended event nor the
        // per-unit events fire for them.
        if (data.managerSave.s.runData.IsDailyRun()) { return; }

        Dictionary<string, object> parameters = new Dictionary<string, object>
        {
		    { "difficulty",      "D_" + data.managerSave.s.runData.currentDifficulty    }
        };

        // The event name ends with the dataID of the current map entity from ManagerAreas, which
        // identifies the room where the run ended.
        string runEndPoint = string.Format("runended-{0}", data.managerAreas.GetCurrentEntity().dataID);
        ReportEvent(runEndPoint, parameters, data.metaManagerAllScenes);

        var outcome = defeatedAbaddon ? "won" : "def";
        // Each party unit gets one more event, and all of them reuse the same parameters
        // dictionary; a win with two party units sends three events in total.
        foreach (CCUnit unit in data.managerSave.s.runData.partyUnits)
        {
            string endEvent = string.Format("runendwithchar-{0}-{1}", outcome, unit.GetLocID());
            ReportEvent(endEvent, parameters, data.metaManagerAllScenes);
        }
    }

    public static void Score(int score, MetaManagerBattleScene data)
    {
    }

    //HELPERS
    static void ReportEvent(string eventName, Dictionary<string, object> parameters, MetaManagerAllScenes data)
    {
        AnalyticsResult result = AnalyticsEvent.Custom(eventName, parameters);
        DebugEventReport(result, eventName, parameters);
    }

    public static void ReportError(string errorMessage)
    {
        // Messages longer than 80 characters are cut to their first 80 before sending; shorter
        // ones pass through unchanged.
        if (errorMessage.Length > 80)
        {
            errorMessage = errorMessage.Substring(0, 80);
        }

        Dictionary<string, object> parameters = new Dictionary<string, object>
        {
			{ "message", errorMessage }
		};

        AnalyticsResult result = AnalyticsEvent.Custom("error", parameters);
        DebugEventReport(result, "error", parameters);
    }

    static void DebugEventReport(AnalyticsResult result, string eventName, Dictionary<string, object> parameters)
    {
        // Outside the editor the result is discarded and nothing is logged.
        if (!Application.isEditor) { return; }

        if (result != AnalyticsResult.Ok)
        {
            Debug.LogError($"[<color=red>EDITOR ONLY ERROR</color>] Analytics failed: {eventName}");
            return;
        }

        string parameterString = "";
        // numBytes is only an estimate: it adds the character counts of the event name, each key
        // and each value's ToString. For example, the pair "difficulty" and "D_2" adds 10 + 3 =
        // 13.
        int numBytes = eventName.Length;
        foreach (KeyValuePair<string, object> pair in parameters)
        {
            parameterString += $"\n   {pair.Key}: {pair.Value.ToString()}";
            numBytes += pair.Key.Length;
            numBytes += pair.Value.ToString().Length;
        }

        Debug.Log($"[<color=purple>ANALYTICS</color>] Analytics event (~{numBytes} bytes): {eventName}{parameterString}");
    }
}
