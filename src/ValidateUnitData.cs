/*
 * Runs a fixed series of checks on one unit's data and gathers every failure into a single
 * CCValidateReason instead of stopping at the first. Each failed check sets isValid to false and
 * appends a colored reason line; only a null unit returns early. The checks look up the unit
 * through ManagerAssets, its name through ManagerLocalization, and its attacks through Resources
 * under Data/Attacks, so all of these must be reachable when Validate runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ValidateUnitData : MonoBehaviour
{
	public static CCValidateReason Validate(CSUnitData unitData, ManagerLocalization managerLocalization)
	{
		CCValidateReason result = new CCValidateReason();

		if (unitData == null)
		{
			result.isValid = false;
			result.AddReason(String.Format("<color=red> - </color> Missing unit data!"));
			return result;
		}

		if (unitData.GetLocID() == "UnitName")
		{
			result.isValid = false;
			result.AddReason(String.Format("<color=red> - </color> The unit has default loc ID ({0})!", unitData.GetLocID()));
		}

		// Needs a ManagerAssets in the loaded scene, and the asset registered under this loc ID
		// must be this very object.
		if (FindObjectOfType<ManagerAssets>().GetUnitDatas(unitData.GetLocID()) != unitData)
		{
			result.isValid = false;
			result.AddReason(String.Format("<color=red> - </color> Filename / loc ID mismatch ({0})!", unitData.GetLocID()));
		}

		if (unitData.GetMainSprite() == null || unitData.GetSecondaySprite() == null)
		{
			result.isValid = false;
			result.AddReason(String.Format("<color=red> - </color> The unit is missing sprites ({0})!", unitData.GetLocID()));
		}

		// A lookup that returns the key itself counts as an untranslated name; it is recorded as
		// missing but does not make the unit invalid.
		if (managerLocalization.GetString(unitData.GetNameID()) == unitData.GetNameID())
		{
			result.AddMissingString(unitData.GetNameID());
		}

		// The length is measured on the localized text, or on the key itself when no translation
		// exists.
		if (managerLocalization.GetString(unitData.GetNameID()).Length > 22)
		{
			result.isValid = false;
			result.AddReason(String.Format("<color=red> - </color> Unit name should be 22 characters or elss ({0})!", unitData.GetLocID()));
		}

		// Units that can level up must have an XP cap of exactly 3.
		if (unitData.GetLeveldUpVersion() != null && unitData.GetXPMax() != 3)
		{
			result.isValid = false;
			result.AddReason(String.Format("<color=red> - </color> The unit has incorrect XP cap ({0})!", unitData.GetLocID()));
		}

		// Inn levels 1 and 2 require an upgraded version; units at other levels may lack one.
		if (unitData.GetInnLevel() == 1 || unitData.GetInnLevel() == 2)
		{
			if (unitData.GetLeveldUpVersion() == null)
			{
				result.isValid = false;
				result.AddReason(String.Format("<color=red> - </color> The unit is missing its upgraded version ({0})!", unitData.GetLocID()));
			}
		}

		// The HP of both versions is compared at level 1 only.
		if (unitData.GetLeveldUpVersion() != null && unitData.GetLeveldUpVersion().GetMaxHP(1) < unitData.GetMaxHP(1))
		{
			result.isValid = false;
			result.AddReason(String.Format("<color=red> - </color> Upgraded unit has less HP!", unitData.GetLocID()));
		}

		if (unitData.GetAttackLocation() == CSUnitData.AttackLocation.None)
		{
			result.isValid = false;
			result.AddReason(String.Format("<color=red> - </color> The unit has no attack location ({0})!", unitData.GetLocID()));
		}

		if (unitData.GetAttackLocation() == CSUnitData.AttackLocation.Back && unitData.GetClassType() != CSUnitData.ClassType.Hero)
		{
			result.isValid = false;
			result.AddReason(String.Format("<color=red> - </color> Only heroes should attack from back ({0})!", unitData.GetLocID()));
		}

		// The main attack and every attack cast through a CastSpecialAttack trigger share the
		// checks below. A null main attack is reported inside the loop.
		List<CSAttack> attacks = new List<CSAttack>();

		attacks.Add(unitData.GetAttack());

		foreach (CCBattleTrigger trigger in unitData.GetBattleTriggers())
		{
			if (trigger.GetEffectType() == CCBattleTrigger.EffectType.CastSpecialAttack)
			{
				// A null cast attack is reported here and kept out of the list, so it is not
				// reported a second time below.
				if (trigger.GetCastAttack() == null)
				{
					result.isValid = false;
					result.AddReason(String.Format("<color=red> - </color> Unit ({0}) is missing an attack in a battle trigger!", unitData.GetLocID()));
					continue;
				}

				attacks.Add(trigger.GetCastAttack());
			}
		}

		foreach (var attack in attacks)
		{
			if (attack == null)
			{
				result.isValid = false;
				result.AddReason(String.Format("<color=red> - </color> Unit ({0}) is missing an attack!", unitData.GetLocID()));
				continue;
			}

			// The else-if chain reports only the first failing check for each attack, so clearing
			// it can expose the next one on a later run.
			if (attack.attackActionSequence == null)
			{
				result.isValid = false;
				result.AddReason(String.Format("<color=red> - </color> Attack ({0}) is missing a action sequence!", attack.GetLocID()));
			}
			else if (attack.GetLocID() == "Attack_AttackLocID" || attack.GetLocID() == "")
			{
				result.isValid = false;
				result.AddReason(String.Format("<color=red> - </color> Unit ({0}) has an attack with default loc ID!", unitData.GetLocID()));
			}
			else if (attack.GetLocID() == "_PassTurn" && !unitData.NeverAttacks())
			{
				result.isValid = false;
				result.AddReason(String.Format("<color=red> - </color> Unit ({0}) should have never attacks toggled!", unitData.GetLocID()));
			}
			else if (attack.attackPreference == CSAttack.AttackPreference.OtherTileSameColumn && !attack.canAttackOtherRows)
			{
				result.isValid = false;
				result.AddReason(String.Format("<color=red> - </color> Unit ({0}, {1}) OtherTileSameColumn should always be able to attack other rows!", unitData.GetLocID(), attack.GetLocID()));
			}
			else if (attack.attackPreferenceAlliance == CSAttack.AttackPreferenceAlliance.Ally && attack.attackPreference != CSAttack.AttackPreference.NotSelf && attack.attackPreference != CSAttack.AttackPreference.Self &&
				attack.aoe != CSAttack.AOE.AllValidUnits && attack.attackPreference != CSAttack.AttackPreference.Furthest && attack.attackPreference != CSAttack.AttackPreference.OtherTileSameColumn)
			{
				// Ally-targeted attacks pass when the preference is Self, NotSelf, Furthest or
				// OtherTileSameColumn, or when the area of effect is AllValidUnits.
				result.isValid = false;
				result.AddReason(String.Format("<color=red> - </color> Unit ({0}, {1}); ally-focused attacks should always use Self or NotSelf!", unitData.GetLocID(), attack.GetLocID()));
			}
			else if (attack.outDated)
			{
				result.isValid = false;
				result.AddReason(String.Format("<color=red> - </color> Unit ({0}, {1}); attack is outdated!", unitData.GetLocID(), attack.GetLocID()));
			}
			else
			{
				// This is reached only when every earlier check passed; the attack's loc ID must
				// also be its asset file name under Resources.
				string attackResourcePath = "Data/Attacks/" + attack.GetLocID();

				if (Resources.Load(attackResourcePath) == null)
				{
					result.isValid = false;
					result.AddReason(String.Format("<color=red> - </color> Unit ({0}) attack could not be loaded ({1})!", unitData.GetLocID(), attackResourcePath));
				}
				else if (Resources.Load(attackResourcePath) != attack)
				{
					// An asset exists at that path, but it is a different object from this attack.
					result.isValid = false;
					result.AddReason(String.Format("<color=red> - </color> Filename / loc ID mismatch ({0}, {1})!", unitData.GetLocID(), attackResourcePath));
				}
			}
		}

		return result;
	}
}
