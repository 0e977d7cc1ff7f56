/*
 * Loads one table of localization entries and turns IDs into display text, filling `{kw-...}`
 * placeholders with the text of keyword entries from the same table. All lookups go through the
 * private `GetString` overload: `ReplaceStaticSubstrings` does the substitution, and
 * `GetToolTipLocIDsFromString` reads the raw text so it can still see the placeholders. The
 * remaining methods map game enum values to localization IDs, returning an empty string for values
 * that have no text and recording an error for unhandled values. `LoadLoc` must run before any
 * lookup; until then the table is empty and every lookup logs a missing-ID error.
 */
using System.Collections.Generic;
using UnityEngine;

public class ManagerLocalization : MonoBehaviour {
    /// <summary>
    /// Starts as an empty dictionary, so a lookup made before `LoadLoc` logs an error instead of
    /// throwing a null reference. `LoadLoc` replaces the whole object rather than merging into it.
    /// </summary>
    public Dictionary<string, string> loc = new Dictionary<string, string>();
    public void LoadLoc()
    {
        // Replaces the table with whatever the loader returns for the fixed path and arguments
        // shown, so any earlier entries are dropped.
        loc = LoadLocalization.LoadLoc("Localization/Localization_Main", "eng");
    }

    /// <summary>
    /// Public lookups always get keyword substitution; only this class can ask for the raw text.
    /// </summary>
    public string GetString(string locID)
    {
        return GetString(locID, true);
    }
	/// <summary>
	/// Null, empty and single-space IDs are returned as they are, with no lookup and no error. An
	/// ID missing from the table logs an error and is itself returned, so the UI shows the raw key.
	/// For example, an unknown "Foo" displays as "Foo".
	/// </summary>
	private string GetString(string locID, bool replaceKeyWords){
        if (locID == null)
        {
            return locID;
        }
		if (locID == ""){
			return locID;
		}
		if (locID == " "){
			return locID;
		}
        // The null check above has to come first, because `Dictionary.ContainsKey` throws on a
        // null key.
        if (!loc.ContainsKey(locID))
        {
            Debug.LogError(string.Format("[<color=red>LOC</color>] Localization ID '{0}' does not exist!", locID));
            return locID;
        }
        string localizationString = loc[locID];
        // `GetToolTipLocIDsFromString` passes false here so the `{kw-...}` markers survive for it
        // to scan.
        if (replaceKeyWords)
        {
            localizationString = this.ReplaceStaticSubstrings(localizationString);
        }
        return localizationString;
	}

    /// <summary>
    /// Checks whether an ID exists without logging anything. Unlike `GetString`, empty and
    /// single-space IDs get no special case and are looked up like any other key.
    /// </summary>
    public bool StringExists(string locID)
    {
        if (locID == null)
        {
            return false;
        }
        if (!loc.ContainsKey(locID))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Runs in a fixed order: first the two-character sequence backslash-n becomes a real newline,
    /// then each caret becomes a comma, then each placeholder is replaced. Keyword text inserted in
    /// the last step is therefore not itself unescaped. Example: "Gain {kw-shield}^ twice", with
    /// "Shield_Name" mapped to "Shield", becomes "Gain Shield, twice".
    /// </summary>
    private string ReplaceStaticSubstrings(string locString)
    {
        locString = locString.Replace(@"\n", "\n");
        locString = locString.Replace(@"^", ",");
        // This list is rebuilt on every call. Each entry pairs a placeholder with the table ID
        // whose raw value replaces it; that value does not go through `GetString` again.
        List<ReplacementStrings> listOfReplacements = new List<ReplacementStrings>(){
            new ReplacementStrings("{kw-counter}", "Counter"),
            new ReplacementStrings("{kw-death}", "Death"),
            new ReplacementStrings("{kw-followup}", "FollowUp"),
            new ReplacementStrings("{kw-startofbattle}", "StartOfBattle"),
            new ReplacementStrings("{kw-otherunitdies}", "OnDeathAnyEnemyUnit"),
            new ReplacementStrings("{kw-healthisrecovered}", "OnHealthRecovered"),
            new ReplacementStrings("{kw-losesshield}", "LosesShield"),
            new ReplacementStrings("{kw-shield}", "Shield_Name"),
            new ReplacementStrings("{kw-charge}", "TempDamage1_Name"),
            new ReplacementStrings("{kw-endofround}", "EndOfRound"),
            new ReplacementStrings("{kw-poison}", "Poisoned_HoverText"),
            new ReplacementStrings("{kw-scheme}", "Scheme"),
        };
        foreach (ReplacementStrings replacementString in listOfReplacements)
        {
            // A missing target ID is logged on every call, whether or not the string contains that
            // placeholder, and the placeholder is left in the text.
            if (!loc.ContainsKey(replacementString.newStringID))
            {
                Debug.LogError(string.Format("[<color=red>LOC</color>] Localization ID {0} does not exist!", replacementString.newStringID));
            }
            else
            {
                // `string.Replace` substitutes every occurrence, so a keyword used twice is filled
                // in twice.
                locString = locString.Replace(replacementString.stringToReplace, loc[replacementString.newStringID]);
            }    
        }

        return locString;
    }
    /// <summary>
    /// Builds the list of tooltip IDs for the keywords that appear in an entry's unsubstituted
    /// text. Each placeholder is tested on its own, in the fixed order below, and adds at most one
    /// ID however many times it appears. A missing `locID` comes back from `GetString` as the ID
    /// itself and is scanned as text. `locID` must not be null, because the first `Contains` call
    /// would then run on null.
    /// </summary>
    public List<string> GetToolTipLocIDsFromString(string locID)
    {
        string locString = GetString(locID, replaceKeyWords: false);
        List<string> keyWords = new List<string>();
        if (locString.Contains("{kw-counter}"))
        {
            keyWords.Add("Counter_TT");
        }
        if (locString.Contains("{kw-death}"))
        {
            keyWords.Add("Death_TT");
        }
        if (locString.Contains("{kw-followup}"))
        {
            keyWords.Add("FollowUp_TT");
        }
        if (locString.Contains("{kw-startofbattle}"))
        {
            keyWords.Add("StartOfBattle_TT");
        }
        if (locString.Contains("{kw-otherunitdies}"))
        {
            keyWords.Add("OnDeathAnyEnemyUnit_TT");
        }
        if (locString.Contains("{kw-healthisrecovered}"))
        {
            keyWords.Add("OnHealthRecovered_TT");
        }
        if (locString.Contains("{kw-losesshield}"))
        {
            keyWords.Add("LosesShield_TT");
        }
        if (locString.Contains("{kw-shield}"))
        {
            keyWords.Add("Shield_TT");
        }
        // The charge keyword maps to "TempDamage_TT", the same tooltip ID that
        // `GetBattleTriggerToolTipLocID` returns for the charge-related triggers.
        if (locString.Contains("{kw-charge}"))
        {
            keyWords.Add("TempDamage_TT");
        }
        if (locString.Contains("{kw-endofround}"))
        {
            keyWords.Add("EndOfRound_TT");
        }
        if (locString.Contains("{kw-poison}"))
        {
            keyWords.Add("Poisoned_TT");
        }
        if (locString.Contains("{kw-scheme}"))
        {
            keyWords.Add("Scheme_TT");
        }
        return keyWords;
    }

    /// <summary>
    /// Maps a trigger to the ID of its label, and several triggers share one label. The poisoned,
    /// friendly, beast and monster death variants all use "OnDeathAnyUnit", the first-round and
    /// second-round ends use "EndOfRound", the three charge triggers use
    /// "OtherFriendlyUnitLosesCharge", and `AfterKill` reuses "Death". An empty result passes
    /// through `GetString` unchanged and without an error.
    /// </summary>
    public string GetBattleTriggerLocID(CCBattleTrigger.Trigger trigger)
    {
        switch (trigger)
        {
            case CCBattleTrigger.Trigger.AfterAttacking:
                return "FollowUp";
            case CCBattleTrigger.Trigger.AfterTakingDamage:
                return "Counter";
            case CCBattleTrigger.Trigger.OnDeath:
                return "Death";
            case CCBattleTrigger.Trigger.OnDeathAnyEnemyUnit:
                return "OnDeathAnyEnemyUnit";
            case CCBattleTrigger.Trigger.OnDeathAnyPoisonedUnit:
                return "OnDeathAnyUnit";
            case CCBattleTrigger.Trigger.OnDeathAnyFriendlyUnit:
                return "OnDeathAnyUnit";
            case CCBattleTrigger.Trigger.OnDeathAnyFriendlyBeast:
                return "OnDeathAnyUnit";
            case CCBattleTrigger.Trigger.OnDeathAnyFriendlyMonster:
                return "OnDeathAnyUnit";
            case CCBattleTrigger.Trigger.OnDeathAnyUnit:
                return "OnDeathAnyUnit";
            case CCBattleTrigger.Trigger.StartOfBattle:
                return "StartOfBattle";
            case CCBattleTrigger.Trigger.OnHealthRecovered:
                return "OnHealthRecovered";
            case CCBattleTrigger.Trigger.LosesShield:
                return "LosesShield";
            case CCBattleTrigger.Trigger.AllyIsSummoned:
                return "AllyIsSummoned";
            case CCBattleTrigger.Trigger.EndOfRound:
                return "EndOfRound";
            case CCBattleTrigger.Trigger.EndOfFirstRound:
                return "EndOfRound";
            case CCBattleTrigger.Trigger.EndOfSecondRound:
                return "EndOfRound";
            case CCBattleTrigger.Trigger.OtherFriendlyUnitLosesCharge:
                return "OtherFriendlyUnitLosesCharge";
            case CCBattleTrigger.Trigger.ThisUnitGainsCharge:
                return "OtherFriendlyUnitLosesCharge";
            case CCBattleTrigger.Trigger.OtherUnitGainsCharge:
                return "OtherFriendlyUnitLosesCharge";
            case CCBattleTrigger.Trigger.OtherUnitMoved:
                return "OtherUnitMoved";
            case CCBattleTrigger.Trigger.ThisUnitGainedArmor:
                return "";
            case CCBattleTrigger.Trigger.AfterKill:
                return "Death";
            case CCBattleTrigger.Trigger.BeforeBattle:
                return "";
            case CCBattleTrigger.Trigger.Environment:
                return "";
            case CCBattleTrigger.Trigger.DidNotAttack:
                return "";
            default:
                ManagerDebug.RecordError(string.Format("{0} hasn't been integrated!", trigger));
                return "";
        }
    }
    /// <summary>
    /// Parallels `GetBattleTriggerLocID`, but `OnDeathAnyPoisonedUnit`, `OtherUnitMoved`,
    /// `ThisUnitGainedArmor` and `DidNotAttack` have no case here. They reach the default branch,
    /// which records an error and returns an empty string.
    /// </summary>
    public string GetBattleTriggerToolTipLocID(CCBattleTrigger.Trigger trigger)
    {
        switch (trigger)
        {
            case CCBattleTrigger.Trigger.AfterAttacking:
                return "FollowUp_TT";
            case CCBattleTrigger.Trigger.AfterTakingDamage:
                return "Counter_TT";
            case CCBattleTrigger.Trigger.OnDeath:
                return "Death_TT";
            case CCBattleTrigger.Trigger.OnDeathAnyEnemyUnit:
                return "OnDeathAnyEnemyUnit_TT";
            case CCBattleTrigger.Trigger.StartOfBattle:
                return "StartOfBattle_TT";
            case CCBattleTrigger.Trigger.OnHealthRecovered:
                return "OnHealthRecovered_TT";
            case CCBattleTrigger.Trigger.LosesShield:
                return "LosesShield_TT";
            case CCBattleTrigger.Trigger.EndOfRound:
            case CCBattleTrigger.Trigger.EndOfFirstRound:
            case CCBattleTrigger.Trigger.EndOfSecondRound:
                return "EndOfRound_TT";
            case CCBattleTrigger.Trigger.OtherFriendlyUnitLosesCharge:
            case CCBattleTrigger.Trigger.ThisUnitGainsCharge:
            case CCBattleTrigger.Trigger.OtherUnitGainsCharge:
                return "TempDamage_TT";
            // These don't need a TT loc ID. We don't need additional dialogue for these:
            case CCBattleTrigger.Trigger.AllyIsSummoned:
            case CCBattleTrigger.Trigger.OnDeathAnyUnit:
            case CCBattleTrigger.Trigger.OnDeathAnyFriendlyBeast:
            case CCBattleTrigger.Trigger.OnDeathAnyFriendlyMonster:
            case CCBattleTrigger.Trigger.OnDeathAnyFriendlyUnit:
            case CCBattleTrigger.Trigger.BeforeBattle:
            case CCBattleTrigger.Trigger.Environment:
            case CCBattleTrigger.Trigger.AfterKill:
                return "";
            default:
                ManagerDebug.RecordError(string.Format("{0} hasn't been integrated!", trigger));
                return "";
        }
    }

    /// <summary>
    /// `Any` maps to the combined "EnemyOrAlly" ID rather than to either single side.
    /// </summary>
    public string GetAllianceLocID(CSAttack.AttackPreferenceAlliance alliance)
    {
        switch (alliance)
        {
            case CSAttack.AttackPreferenceAlliance.Ally:
                return "Ally";
            case CSAttack.AttackPreferenceAlliance.Enemy:
                return "Enemy";
            case CSAttack.AttackPreferenceAlliance.Any:
                return "EnemyOrAlly";
            default:
                ManagerDebug.RecordError(string.Format("{0} hasn't been integrated!", alliance));
                return "";
        }
    }

    /// <summary>
    /// `NotSelf` maps to "AttackPreference_AnyOtherUnit". All three other-tile preferences share
    /// "AttackPreference_EmptyTile", so they read the same in the UI.
    /// </summary>
    public string GetAttackPreferenceLocID(CSAttack.AttackPreference attackPreference)
    {
        switch (attackPreference)
        {
            case CSAttack.AttackPreference.Random:
                return "AttackPreference_Random";
            case CSAttack.AttackPreference.Nearest:
                return "AttackPreference_Nearest";
            case CSAttack.AttackPreference.Furthest:
                return "AttackPreference_Furthest";
            case CSAttack.AttackPreference.HighestHealth:
                return "AttackPreference_HighestHealth";
            case CSAttack.AttackPreference.LowestHealth:
                return "AttackPreference_LowestHealth";
            case CSAttack.AttackPreference.Self:
                return "AttackPreference_Self";
            case CSAttack.AttackPreference.NotSelf:
                return "AttackPreference_AnyOtherUnit";
            case CSAttack.AttackPreference.OtherTileSameSide:
                return "AttackPreference_EmptyTile";
            case CSAttack.AttackPreference.OtherTileOtherSide:
                return "AttackPreference_EmptyTile";
            case CSAttack.AttackPreference.OtherTileSameColumn:
                return "AttackPreference_EmptyTile";
            case CSAttack.AttackPreference.None:
                return "";
            default:
                ManagerDebug.RecordError(string.Format("{0} hasn't been integrated!", attackPreference));
                return "";
        }
    }

    /// <summary>
    /// `None` deliberately yields an empty ID. Any enum value added later needs its own case, or
    /// the default branch records an error.
    /// </summary>
    public string GetUnitTypeLocID(CSUnitData.UnitType type)
    {
        switch (type)
        {
            case CSUnitData.UnitType.Human:
                return "Human_Type";
            case CSUnitData.UnitType.Beast:
                return "Beast_Type";
            case CSUnitData.UnitType.Dwarf:
                return "Dwarf_Type";
            case CSUnitData.UnitType.Elemental:
                return "Elemental_Type";
            case CSUnitData.UnitType.Elf:
                return "Elf_Type";
            case CSUnitData.UnitType.Goblin:
                return "Goblin_Type";
            case CSUnitData.UnitType.Monster:
                return "Monster_Type";
            case CSUnitData.UnitType.Undead:
                return "Undead_Type";
            case CSUnitData.UnitType.Constructed:
                return "Constructed_Type";
            case CSUnitData.UnitType.Plant:
                return "Plant_Type";
            case CSUnitData.UnitType.Gnome:
                return "Gnome_Type";
            case CSUnitData.UnitType.God:
                return "God_Type";
            case CSUnitData.UnitType.Lizardfolk:
                return "Lizardfolk_Type";
            case CSUnitData.UnitType.None:
                return "";
            default:
                ManagerDebug.RecordError(string.Format("{0} hasn't been integrated!", type));
                return "";
        }
    }

    /// <summary>
    /// `Any` maps to "Class_Multi", and `None` gives an empty ID.
    /// </summary>
    public string GetClassTypeLocID(CSUnitData.ClassType classType)
    {
        switch (classType)
        {
            case CSUnitData.ClassType.None:
                return "";
            case CSUnitData.ClassType.Fighter:
                return "Class_Fighter";
            case CSUnitData.ClassType.Archer:
                return "Class_Archer";
            case CSUnitData.ClassType.Mage:
                return "Class_Mage";
            case CSUnitData.ClassType.Hero:
                return "Class_Hero";
            case CSUnitData.ClassType.Any:
                return "Class_Multi";
            default:
                ManagerDebug.RecordError(string.Format("{0} hasn't been integrated!", classType));
                return "";
        }
    }
    
    /// <summary>
    /// This method is static, unlike the other mappers, so it can be called without a scene
    /// instance. It does not read the table.
    /// </summary>
    public static string GetAttackLocationLocID(CSUnitData.AttackLocation attackLocation)
    {
        switch (attackLocation)
        {
            case CSUnitData.AttackLocation.None:
                return "";
            case CSUnitData.AttackLocation.Front:
                return "AttackLocation_Front";
            case CSUnitData.AttackLocation.Middle:
                return "AttackLocation_Middle";
            case CSUnitData.AttackLocation.Anywhere:
                return "AttackLocation_Anywhere";
            case CSUnitData.AttackLocation.Back:
                return "AttackLocation_Back";
            default:
                ManagerDebug.RecordError(string.Format("{0} hasn't been integrated!", attackLocation));
                return "";
        }
    }
}
