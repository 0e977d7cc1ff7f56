/*
 * Builds display strings for signed amounts, stat lists, durations and class error ids.
 * FormatStatList calls FormatStat on each stat. FormatStat localizes the stat's slash-separated
 * text, formats the number with FormatAmount and wraps the result in a color tag that ColorStrings
 * picks from the starting data's good or bad hex colors.
 */
using System.Collections.Generic;
using UnityEngine;

public class FormatText : MonoBehaviour
{
    /// <summary>
    /// Adds a plus sign only to positive values: 5 gives "+5", -3 gives "-3" (the minus comes from
    /// ToString) and 0 gives "0".
    /// </summary>
    public static string FormatAmount(int amount)
    {
        string text = "0";
        if (amount > 0)
        {
            text = "+" + amount;
        }
        else if (amount < 0)
        {
            text = amount.ToString();
        }
        return text;
    }


    public static string FormatStatList(List<CCStat> statList, string delimiter, MetaManagerAllScenes data)
    {
        string text = "";
        // A stat that formats to an empty string is skipped and gets no delimiter; the delimiter
        // follows each kept stat except the one at the last index.
        for (int i = 0; i < statList.Count; i++)
        {
            string stat = FormatStat(statList[i], false, data);
            if (stat != "")
            {
                text += stat;
                if (i < statList.Count - 1)
                {
                    text += delimiter;
                }
            }
        }
        return text;
    }

    public static string FormatStat(CCStat stat, bool skipAmountFormat, MetaManagerAllScenes data)
    {
        string valueText = "";
        if (stat.valueString != null)
        {
            // Each slash-separated part is looked up as its own localization id, and the results
            // are joined with single spaces, so "A/B" becomes two localized words.
            string[] idStrings = stat.valueString.Split('/');
            List<string> words = new List<string>();
            foreach (string idString in idStrings)
            {
                string locString = data.managerLocalization.GetString(idString);
                words.Add(data.managerLocalization.GetString(idString));
            }
            valueText = string.Join(" ", words);
        }
        string before = ColorStrings(stat, false, data);
        string after = ColorStrings(stat, true, data);

        // With value 3 and text the output is "+3 text"; with value 0 only the text is shown; with
        // no text only the number is shown, so a zero stat without text still yields "0".
        // skipAmountFormat drops the plus sign.
        if (stat.value != 0 && valueText != "")
        {
            return $"{before}{(skipAmountFormat ? stat.value.ToString() : FormatAmount(stat.value))} {valueText}{after}";
        }
        else if (stat.value == 0 && valueText != "")
        {
            return $"{before}{valueText}{after}";
        }
        return $"{before}{(skipAmountFormat ? stat.value.ToString() : FormatAmount(stat.value))}{after}";
    }

    private static string ReplaceSubstring(CCStat stat, string stringToParse, string oldSubString, string newSubString)
    {
        string before = ""; 
        string after = "";

        stringToParse = stringToParse.Replace(oldSubString, $"{before}{newSubString}{after}");
        return stringToParse;
    }

    private static string ColorStrings(CCStat stat, bool end, MetaManagerAllScenes data)
    {
        string before = "";
        string after = "";
        if (stat.isBad)
        {
            before = $"<color={data.GetStartingData().colorBadHex}>";
            after = "</color>";
        }
        // This is checked after isBad, so a stat flagged both good and bad gets the good color.
        if (stat.isGood)
        {
            before = $"<color={data.GetStartingData().colorGoodHex}>";
            after = "</color>";
        }
        if (end)
        {
            return after;
        }
        return before;
    }

    public static string FormatAttackString(CCAttack attack, string attackString)
    {
        return attackString;
    }

    /// <summary>
    /// Example: 3725 seconds gives 1 hour, 62 % 60 = 2 minutes and 5 seconds, shown as "1h 02m
    /// 05s"; hours are not zero-padded.
    /// </summary>
    public static string SecondsToTimeDisplay(int totalSeconds)
    {
        int hour = totalSeconds / 3600;
        int min = (totalSeconds / 60) % 60;
        int sec = totalSeconds % 60;

        return $"{hour.ToString()}h {min.ToString("00")}m {sec.ToString("00")}s";
    }

    public static string GetEquipmentErrorLocID(CSUnitData.ClassType classType)
    {
        switch (classType)
        {
            case CSUnitData.ClassType.None:
                {
                    return "No_Class_Error";
                }
            case CSUnitData.ClassType.Fighter:
                {
                    return "Class_Fighter_Error";
                }
            case CSUnitData.ClassType.Archer:
                {
                    return "Class_Archer_Error";
                }
            case CSUnitData.ClassType.Mage:
                {
                    return "Class_Mage_Error";
                }
            case CSUnitData.ClassType.Hero:
                {
                    return "Class_Hero_Error";
                }
            // An enum value without a case is logged, and an empty id is returned.
            default:
                {
                    ManagerDebug.RecordError($"{classType} hasn't been integrated!");
                    break;
                }
        }
        return "";
    }
}
