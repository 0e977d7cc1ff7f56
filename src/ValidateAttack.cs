/*
 * Decides whether a unit's chosen attack may land on a chosen tile. Validate first rejects missing
 * inputs, then builds a candidate list by scanning the whole grid through every per-preference
 * filter. It narrows that list to the attacker's row unless the attack may cross rows, and may
 * fall back to the opposing champion's tile when nothing is left. The target must be in that final
 * list and also satisfy the attack's main preference, where nearest, furthest, health and speed
 * compare the target against that same list.
 */
using UnityEngine;
using System.Collections.Generic;

public class ValidateAttack : MonoBehaviour
{
	/// <summary>
	/// Lets the full validator compute the candidate tiles itself from the whole grid.
	/// </summary>
	public static bool Validate(CCAttacking attacking, MetaManagerBattleScene data)
	{
		return Validate(attacking, data, null);
	}

	/// <summary>
	/// A caller may pass a precomputed candidate list to skip the grid scan. That list is only
	/// read, because the row filter copies the survivors into a new list before anything is added
	/// to it. Returns true only when every stage passes.
	/// </summary>
	public static bool Validate(CCAttacking attacking, MetaManagerBattleScene data, List<ControllerTile> suitableTiles)
	{
		ControllerTile targetTile = attacking.targettedTile;
		ControllerTile attackerTile = attacking.attackingTile;
		ControllerUnit attackingUnit = attacking.attackingUnit;
		CCAttack attackData = attacking.attackData;

		// Bail out before any later stage dereferences the target, unit or attack data.
		if(!ValidateBasics(targetTile, attackingUnit, attackData, data))
		{
			return false;
		}

		if(suitableTiles == null)
		{
			suitableTiles = FindAllTilesWithCorrectTypeAndAlliance(attackerTile, attackingUnit, attackData, data);
		}

		// Row filtering also applies to a caller-supplied list. Rows are position[1], so an
		// attacker at (2,1) keeps a target at (5,1) but drops one at (5,0) unless the attack may
		// hit other rows.
		suitableTiles = FindAllTilesInSameRow(suitableTiles, attackerTile, attackingUnit, attackData, data);
		
		// The champion fallback must come after row filtering, since it only fires when the
		// filtered list is empty, and the tile it adds never goes through the row check.
		suitableTiles = ConsiderHeroTile(suitableTiles, attackerTile, attackingUnit, attackData, data);

		// The fallback may have added a tile other than the chosen target, so list membership is
		// the real gate.
		if(!suitableTiles.Contains(targetTile))
		{
			return false;
		}

		// The preference check receives the narrowed list, so nearest, furthest, health and speed
		// comparisons only weigh tiles that passed every earlier filter.
		if(!ValidateAttackPreference(targetTile, attackerTile, attackingUnit, attackData, suitableTiles , data))
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// All three null cases are logged before any is rejected, so one call reports every missing
	/// object rather than just the first.
	/// </summary>
	public static bool ValidateBasics(ControllerTile targetTile, ControllerUnit attackingUnit, CCAttack attackData, MetaManagerBattleScene data)
	{
		// Checks if the various objects are valid, return false if any are incorrect
		if(targetTile == null)
		{
			Debug.Log("no target tile");
		}

		if(attackingUnit == null)
		{
			Debug.Log("no attackingUnit");
		}

		if(attackData == null)
		{
			Debug.Log("no attackData ");
		}

		if(targetTile == null)
		{
			return false;
		}

		if(attackingUnit == null)
		{
			return false;
		}

		if(attackData == null)
		{
			return false;
		}

		return true;

	}

	/// <summary>
	/// Keeps each tile that passes every filter in turn; the first failing filter skips the tile.
	/// Empty tiles get through the alliance, type and class filters, so whether empty tiles survive
	/// is decided mainly by the entity preference, which rejects every tile when it is None.
	/// </summary>
	public static List<ControllerTile> FindAllTilesWithCorrectTypeAndAlliance(ControllerTile attackerTile, ControllerUnit attackingUnit, CCAttack attack, MetaManagerBattleScene data)
	{
		List<ControllerTile> tilesContainingUnitsWithCorrectTypeAndAlliance = new List<ControllerTile>();
		ControllerTile[,] tiles = data.tiles;

		// Loops run inclusively between the array's own lower and upper bounds, so each tile of
		// the two-dimensional grid is visited once.
		int maxIndexX = tiles.GetUpperBound(0);
		int maxIndexZ = tiles.GetUpperBound(1);
		for (int i = tiles.GetLowerBound(0); i <= maxIndexX; i++) 
		{
			for (int j = tiles.GetLowerBound(1); j <= maxIndexZ; j++) 
			{
				ControllerTile targetTile = tiles[i, j];

				if(!ValidateAttackPreferenceAlliance(targetTile, attackerTile, attackingUnit, attack, data))
				{
					continue;
				}

				if(!ValidateAttackPreferenceType(targetTile, attackerTile, attackingUnit, attack, data))
				{
					continue;
				}

				if(!ValidateAttackPreferenceClass(targetTile, attackerTile, attackingUnit, attack, data))
				{
					continue;
				}

				if(!ValidateAttackPreferenceDamaged(targetTile, attackerTile, attackingUnit, attack, data))
				{
					continue;
				}

				if(!ValidateAttackPreferenceTileEffect(targetTile, attackerTile, attackingUnit, attack, data))
				{
					continue;
				}

				if(!ValidateAttackPreferenceEntity(targetTile, attackerTile, attackingUnit, attack, data))
				{
					continue;
				}

				if(!ValidateAttackPreferenceStatusEffect(targetTile, attackerTile, attackingUnit, attack, data))
				{
					continue;
				}

				// Separate from the tile-effect preference: this drops a tile carrying any effect
				// at all, whatever its kind.
				if(attack.excludeTilesWithEffects)
				{
					if(targetTile.GetTileEffect() != null)
					{
						continue;
					}
				}

				// A unit flagged as untargetable can still be hit by its own attack, since the
				// skip only applies when the attacker is a different unit.
				if(targetTile.unitController != null)
				{
					if(targetTile.unitController.unit.CantBeTargetedByOtherUnits())
					{
						if(attackingUnit != targetTile.unitController)
						{
							continue;
						}
					}
				}

				// if the attack can only be used on anyone else apart from champions
				if(targetTile.unitController != null)
				{
					// Champions are skipped here only when the attack opts out of them; the next
					// two checks add side-based champion exclusions.
					if(targetTile.unitController.unit.IsChampion())
					{
						if(attack.attackPrefernceExcludeChampion)
						{
							continue;
						}
					}
				}

				// enemy units can't attack the player's champion
				if(targetTile.unitController != null)
				{
					if(targetTile.unitController.unit.IsChampion())
					{
						if(!targetTile.unitController.unit.enemy)
						{
							if(attackingUnit.unit.enemy)
							{
								continue;
							}
						}
					}
				}

				// player units can't attack the enemy champion
				if(targetTile.unitController != null)
				{
					if(targetTile.unitController.unit.IsChampion())
					{
						if(targetTile.unitController.unit.enemy)
						{
							if(!attackingUnit.unit.enemy)
							{
								continue;
							}
						}
					}
				}

				tilesContainingUnitsWithCorrectTypeAndAlliance.Add(targetTile);
			}
		}

		return tilesContainingUnitsWithCorrectTypeAndAlliance;
	}

	/// <summary>
	/// Keeps the input order and returns a new list; with canAttackOtherRows set every tile passes,
	/// so the result is a plain copy.
	/// </summary>
	public static List<ControllerTile> FindAllTilesInSameRow(List<ControllerTile> suitableTiles, ControllerTile attackerTile, ControllerUnit attackingUnit, CCAttack attack, MetaManagerBattleScene data)
	{
		List<ControllerTile> tilesInSameRow = new List<ControllerTile>();

		foreach(ControllerTile targetTile in suitableTiles)
		{
			int rowNumberTarget = targetTile.position[1];
			int rowNumberAttacker = attackerTile.position[1];

			if(rowNumberTarget == rowNumberAttacker || attack.canAttackOtherRows)
			{
				tilesInSameRow.Add(targetTile);
			}
		}

		return tilesInSameRow;
	}

	/// <summary>
	/// Picks the champion opposite the attacker: an enemy attacker looks up the player's champion,
	/// a player attacker the enemy's. The list comes back untouched unless the attack has no entity
	/// preference, is not ally-only, any required status effect is on that champion, and the list
	/// is empty; only then is the champion's last occupied tile appended. Because the entity filter
	/// rejects every tile when its preference is None, a grid scan for such an attack yields an
	/// empty list, so this fallback is how those attacks find a target.
	/// </summary>
	public static List<ControllerTile> ConsiderHeroTile(List<ControllerTile> suitableTiles, ControllerTile attackerTile, ControllerUnit attackingUnit, CCAttack attack, MetaManagerBattleScene data)
	{
		// Without an attacker there is no side to resolve, so nothing is added.
		if(attackingUnit == null)
		{
			return suitableTiles;
		}

		ControllerUnit enemyChampion;

		if(attackingUnit.unit.enemy)
		{
			enemyChampion = ManagerBoardInfo.GetChampionUnit(data);
		}
		else
		{
			enemyChampion = ManagerBoardInfo.GetEnemyChampionUnit(data);
		}

		if(enemyChampion == null)
		{
			return suitableTiles;
		}

		if(attack.attackPreferenceEntity != CSAttack.AttackPreferenceEntity.None)
		{
			return suitableTiles;
		}

		if(attack.attackPreferenceAlliance == CSAttack.AttackPreferenceAlliance.Ally)
		{
			return suitableTiles;
		}

		if(attack.attackPreferenceStatusEffect != CSStatusEffect.Effect.None)
		{
			if(!enemyChampion.unit.UnitHasStatusEffect(attack.attackPreferenceStatusEffect))
			{
				return suitableTiles;
			}
		}

		// Any surviving candidate takes priority over the champion fallback.
		if(suitableTiles.Count > 0)
		{
			return suitableTiles;
		}

		if(enemyChampion != null)
		{
			// Might be invalid, so needs to be checked higher up
			suitableTiles.Add(enemyChampion.GetLastTileOccupied(data));
		}
		
		return suitableTiles;
	}

	// SINGLE VALIDATORS

		public static bool ValidateAttackPreferenceAlliance(ControllerTile targetTile, ControllerTile attackerTile, ControllerUnit attackingUnit, CCAttack attack, MetaManagerBattleScene data)
		{
			// Starts false so an unhandled preference value is rejected after the error is
			// recorded. Empty tiles pass both Enemy and Ally, since the helper only compares sides
			// when a unit is present.
			bool valid = false;

			switch(attack.attackPreferenceAlliance)
			{
				case CSAttack.AttackPreferenceAlliance.Any:
				{
					valid = true;
					break;
				}

				case CSAttack.AttackPreferenceAlliance.Enemy:
				{
					valid = AttackPreferenceAlliance(targetTile, attackingUnit, true);
					break;
				}

				case CSAttack.AttackPreferenceAlliance.Ally:
				{
					valid = AttackPreferenceAlliance(targetTile, attackingUnit, false);
					break;
				}

				default:
				{
					ManagerDebug.RecordError("Attack range hasn't been integrated!");
					break;
				}
			}

			return valid;
		}

		/// <summary>
		/// None means no restriction; otherwise an occupied tile must hold a unit of exactly that
		/// type, while an empty tile passes.
		/// </summary>
		public static bool ValidateAttackPreferenceType(ControllerTile targetTile, ControllerTile attackerTile, ControllerUnit attackingUnit, CCAttack attack, MetaManagerBattleScene data)
		{
			bool valid = false;

			CSUnitData.UnitType type = attack.attackPreferenceUnitType;

			if(type == CSUnitData.UnitType.None)
			{
				valid = true;
			}
			else
			{
				valid = AttackPreferenceUnitType(targetTile, attackingUnit, attack.attackPreferenceUnitType);
			}

			return valid;
		}


		/// <summary>
		/// Any means no restriction. A unit whose own class is Any matches every requested class,
		/// and empty tiles also pass.
		/// </summary>
		public static bool ValidateAttackPreferenceClass(ControllerTile targetTile, ControllerTile attackerTile, ControllerUnit attackingUnit, CCAttack attack, MetaManagerBattleScene data)
		{
			bool valid = false;

			CSUnitData.ClassType type = attack.attackPreferenceClass;

			if(type == CSUnitData.ClassType.Any)
			{
				valid = true;
			}
			else
			{
				valid = AttackPreferenceClass(targetTile, attackingUnit, attack.attackPreferenceClass);
			}

			return valid;
		}


		/// <summary>
		/// An empty tile counts as not damaged, so it passes NotDamaged and fails IsDamaged.
		/// </summary>
		public static bool ValidateAttackPreferenceDamaged(ControllerTile targetTile, ControllerTile attackerTile, ControllerUnit attackingUnit, CCAttack attack, MetaManagerBattleScene data)
		{
			bool valid = false;

			switch(attack.attackPreferenceDamaged)
			{
				case CSAttack.AttackPreferenceDamaged.Any:
				{
					valid = true;
					break;
				}

				case CSAttack.AttackPreferenceDamaged.IsDamaged:
				{
					if(TileContainsDamagedUnit(targetTile))
					{
						valid = true;
					}

					break;
				}

				case CSAttack.AttackPreferenceDamaged.NotDamaged:
				{
					if(!TileContainsDamagedUnit(targetTile))
					{
						valid = true;
					}

					break;
				}

				default:
				{
					ManagerDebug.RecordError("Hasn't been integrated!");
					break;
				}
			}

			return valid;
		}

		/// <summary>
		/// Only the effect's kind is compared; the tile passes whether or not it holds a unit, as
		/// long as its effect matches.
		/// </summary>
		public static bool ValidateAttackPreferenceTileEffect(ControllerTile targetTile, ControllerTile attackerTile, ControllerUnit attackingUnit, CCAttack attack, MetaManagerBattleScene data)
		{
			if(attack.attackPreferenceTileEffect == CSTileEffect.TileEffect.None)
			{
				// if the preference is none we don't need this check
				return true;
			}

			if(targetTile.GetTileEffect() != null)
			{
				if(targetTile.GetTileEffect().tileEffect == attack.attackPreferenceTileEffect)
				{
					return true;
				}
			}

			// if the effect can't be found but there is an expectation of sometime being there
			return false;
		}

		/// <summary>
		/// Unlike the other filters, None here rejects the tile, leaving an attack with no entity
		/// preference without candidates from the grid scan; ConsiderHeroTile relies on that empty
		/// list. EmptyTileInNonHeroicArea also requires the position to be a valid unit space.
		/// </summary>
		public static bool ValidateAttackPreferenceEntity(ControllerTile targetTile, ControllerTile attackerTile, ControllerUnit attackingUnit, CCAttack attack, MetaManagerBattleScene data)
		{
			bool valid = false;

			switch(attack.attackPreferenceEntity)
			{
				case CSAttack.AttackPreferenceEntity.None:
				{
					valid = false;
					break;
				}

				case CSAttack.AttackPreferenceEntity.EmptyTile:
				{
					if(targetTile.unitController == null)
					{
						valid = true;
					}

					break;
				}

				case CSAttack.AttackPreferenceEntity.EmptyTileInNonHeroicArea:
				{
					if(targetTile.unitController == null)
					{
						if(GridLocation.ValidUnitSpace(targetTile.position, data))
						{
							valid = true;
						}
					}

					break;
				}

				case CSAttack.AttackPreferenceEntity.Unit:
				{
					if(targetTile.unitController != null)
					{
						valid = true;
					}

					break;
				}

				case CSAttack.AttackPreferenceEntity.TileOrUnit:
				{
					valid = true;
					break;
				}

				default:
				{
					ManagerDebug.RecordError("Hasn't been integrated!");
					break;
				}
			}

			return valid;
		}
		
		/// <summary>
		/// Unlike the alliance, type and class filters, a set status-effect preference excludes
		/// empty tiles.
		/// </summary>
		public static bool ValidateAttackPreferenceStatusEffect(ControllerTile targetTile, ControllerTile attackerTile, ControllerUnit attackingUnit, CCAttack attack, MetaManagerBattleScene data)
		{
			if(attack.attackPreferenceStatusEffect == CSStatusEffect.Effect.None)
			{
				// none is always true
				return true;
			}

			if(targetTile == null)
			{
				return false; // there is no tile so false
			}

			if(targetTile.unitController == null)
			{
				return false; // the tile is empty so false
			}

			if(!targetTile.unitController.unit.UnitHasStatusEffect(attack.attackPreferenceStatusEffect))
			{
				return false; // the unit doesn't have the status effect
			}

			return true;
		}

		/// <summary>
		/// Dispatches on the attack's main preference. Comparison preferences take the candidate
		/// list, while Self, NotSelf and the same-side, other-side and same-column checks look only
		/// at the target and attacker. Random accepts any occupied tile, AnyTileOrUnit accepts
		/// everything, and None, like any unhandled value, rejects.
		/// </summary>
		public static bool ValidateAttackPreference(ControllerTile targetTile, ControllerTile attackerTile, ControllerUnit attackingUnit, CCAttack attack, List<ControllerTile> tilesContainingUnitsWithCorrectTypeAndAlliance, MetaManagerBattleScene data)
		{
			bool valid = false;

			switch(attack.attackPreference)
			{
				case CSAttack.AttackPreference.Random:
				{
					valid = AttackPreferenceRandom(targetTile, attackingUnit, data);
					break;
				}

				case CSAttack.AttackPreference.Nearest:
				{
					valid = AttackPreferenceNearest(targetTile, attackerTile, attackingUnit, tilesContainingUnitsWithCorrectTypeAndAlliance, data);
					break;
				}

				case CSAttack.AttackPreference.NearestSameSideIncludingSelf:
				{
					valid = AttackPreferenceNearestSameSideIncludingSelf(targetTile, attackerTile, attackingUnit, tilesContainingUnitsWithCorrectTypeAndAlliance, data);
					break;
				}

				case CSAttack.AttackPreference.Furthest:
				{
					valid = AttackPreferenceFurthest(targetTile, attackerTile, attackingUnit, tilesContainingUnitsWithCorrectTypeAndAlliance, data);
					break;
				}

				case CSAttack.AttackPreference.HighestHealth:
				{
					valid = AttackPreferenceHighestHealth(targetTile, attackerTile, attackingUnit, tilesContainingUnitsWithCorrectTypeAndAlliance, data);
					break;
				}

				case CSAttack.AttackPreference.LowestHealth:
				{
					valid = AttackPreferenceLowestHealth(targetTile, attackerTile, attackingUnit, tilesContainingUnitsWithCorrectTypeAndAlliance, data);
					break;
				}

				case CSAttack.AttackPreference.Self:
				{
					valid = AttackPrefenceSelf(targetTile, attackerTile, attackingUnit, data);
					break;
				}

				case CSAttack.AttackPreference.NotSelf:
				{
					valid = AttackPreferenceNotSelf(targetTile, attackerTile, attackingUnit, data);
					break;
				}

				case CSAttack.AttackPreference.OtherTileSameSide:
				{
					valid = AttackPreferenceTileSameSide(targetTile, attackerTile, attackingUnit, data);
					break;
				}

				case CSAttack.AttackPreference.OtherTileOtherSide:
				{
					valid = AttackPreferenceTileOtherSide(targetTile, attackerTile, attackingUnit, data);
					break;
				}

				case CSAttack.AttackPreference.OtherTileSameColumn:
				{
					valid = AttackPreferenceTileSameColumn(targetTile, attackerTile, attackingUnit, data);
					break;
				}

				case CSAttack.AttackPreference.SlowestUnit:
				{
					valid = AttackPreferenceLowestSpeed(targetTile, attackerTile, attackingUnit, tilesContainingUnitsWithCorrectTypeAndAlliance, data);
					break;
				}

				case CSAttack.AttackPreference.FastestUnit:
				{
					valid = AttackPreferenceHighestSpeed(targetTile, attackerTile, attackingUnit, tilesContainingUnitsWithCorrectTypeAndAlliance, data);
					break;
				}

				case CSAttack.AttackPreference.SpecificUnit:
				{
					valid = AttackPreferenceSpecificUnit(targetTile, attack, data);
					break;
				}

				case CSAttack.AttackPreference.AnyTileOrUnit:
				{
					valid = true;
					break;
				}

				case CSAttack.AttackPreference.None:
				{
					valid = false;
					break;
				}

				default:
				{
					ManagerDebug.RecordError("Attack range hasn't been integrated!");
					break;
				}
			}

			return valid;

			
		}

	// VALIDATION UTILITIES

		private static bool TileContainsDamagedUnit(ControllerTile targetTile)
		{
			// Damaged means current hp below max HP: hp 7 of 10 counts, hp 10 of 10 does not, and
			// an empty tile never counts.
			if(!CheckTileHasUnit(targetTile))
			{
				return false;
			}

			if(targetTile.unitController.unit.hp >= targetTile.unitController.unit.GetMaxHP().value)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Validation only requires an occupied tile; no random value is drawn here.
		/// </summary>
		private static bool AttackPreferenceRandom(ControllerTile targetTile, ControllerUnit attackingUnit, MetaManagerBattleScene data)
		{
			if(!CheckTileHasUnit(targetTile))
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Excludes the attacker's own tile, then compares column distance only, since
		/// actualDistance is passed as false.
		/// </summary>
		private static bool AttackPreferenceNearest(ControllerTile targetTile, ControllerTile attackerTile, ControllerUnit attackingUnit, List<ControllerTile> tilesContainingUnitsWithCorrectTypeAndAlliance, MetaManagerBattleScene data)
		{
			if(targetTile == attackerTile)
			{
				return false; 
			}

			// is the nearest tile?

			if(!IsOneOfNearestOrFarthestUnits(targetTile, attackerTile, attackingUnit, tilesContainingUnitsWithCorrectTypeAndAlliance, data, true, false))
			{
				return false;
			}


			return true;
		}

		/// <summary>
		/// The target must lie in the attacker's own deploy area, and nearness uses full grid
		/// distance. The attacker's own tile is not excluded here, unlike in the plain nearest
		/// check.
		/// </summary>
		private static bool AttackPreferenceNearestSameSideIncludingSelf(ControllerTile targetTile, ControllerTile attackerTile, ControllerUnit attackingUnit, List<ControllerTile> tilesContainingUnitsWithCorrectTypeAndAlliance, MetaManagerBattleScene data)
		{
			if(attackingUnit.unit.enemy)
			{
				if(!GridLocation.ValidDeploySpaceEnemy(targetTile.position, data))
				{
					return false;
				}
			}
			else
			{
				if(!GridLocation.ValidDeploySpace(targetTile.position, data))
				{
					return false;
				}
			}

			// is the nearest tile?

			if(!IsOneOfNearestOrFarthestUnits(targetTile, attackerTile, attackingUnit, tilesContainingUnitsWithCorrectTypeAndAlliance, data, true, true))
			{
				return false;
			}

			return true;
		}


		/// <summary>
		/// Same as nearest, but keeps tiles at the maximum column distance.
		/// </summary>
		private static bool AttackPreferenceFurthest(ControllerTile targetTile, ControllerTile attackerTile, ControllerUnit attackingUnit, List<ControllerTile> tilesContainingUnitsWithCorrectTypeAndAlliance, MetaManagerBattleScene data)
		{
			if(targetTile == attackerTile)
			{
				return false; 
			}

			// is the furthest tile?
			if(!IsOneOfNearestOrFarthestUnits(targetTile, attackerTile, attackingUnit, tilesContainingUnitsWithCorrectTypeAndAlliance, data, false, false))
			{
				return false;
			}

			return true;
		}


		/// <summary>
		/// Requires a unit, then keeps it only if no other living candidate has lower hp; tied
		/// units all pass.
		/// </summary>
		private static bool AttackPreferenceLowestHealth(ControllerTile targetTile, ControllerTile attackerTile, ControllerUnit attackingUnit, List<ControllerTile> tilesContainingUnitsWithCorrectTypeAndAlliance, MetaManagerBattleScene data)
		{
			if(!CheckTileHasUnit(targetTile))
			{
				return false;
			}

			if(!IsOneOfHighestHPOrLowestHP(targetTile, attackerTile, attackingUnit, tilesContainingUnitsWithCorrectTypeAndAlliance, data, true))
			{
				return false;
			}

			return true;
		}
		
		/// <summary>
		/// Mirror of the lowest-health check using the maximum.
		/// </summary>
		private static bool AttackPreferenceHighestHealth(ControllerTile targetTile, ControllerTile attackerTile, ControllerUnit attackingUnit, List<ControllerTile> tilesContainingUnitsWithCorrectTypeAndAlliance, MetaManagerBattleScene data)
		{
			if(!CheckTileHasUnit(targetTile))
			{
				return false;
			}

			if(!IsOneOfHighestHPOrLowestHP(targetTile, attackerTile, attackingUnit, tilesContainingUnitsWithCorrectTypeAndAlliance, data, false))
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Slowness is judged by the unit's cached priority: the slowest is the smallest value
		/// among living candidates other than the attacker.
		/// </summary>
		private static bool AttackPreferenceLowestSpeed(ControllerTile targetTile, ControllerTile attackerTile, ControllerUnit attackingUnit, List<ControllerTile> tilesContainingUnitsWithCorrectTypeAndAlliance, MetaManagerBattleScene data)
		{
			if(!CheckTileHasUnit(targetTile))
			{
				return false;
			}

			if(!IsOneOfTheFastestOrSlowestUnits(targetTile, attackerTile, attackingUnit, tilesContainingUnitsWithCorrectTypeAndAlliance, data, true))
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Fastest is the largest cached priority among the same candidates.
		/// </summary>
		private static bool AttackPreferenceHighestSpeed(ControllerTile targetTile, ControllerTile attackerTile, ControllerUnit attackingUnit, List<ControllerTile> tilesContainingUnitsWithCorrectTypeAndAlliance, MetaManagerBattleScene data)
		{
			if(!CheckTileHasUnit(targetTile))
			{
				return false;
			}

			if(!IsOneOfTheFastestOrSlowestUnits(targetTile, attackerTile, attackingUnit, tilesContainingUnitsWithCorrectTypeAndAlliance, data, false))
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Matches by localization ID, so any unit sharing the special unit's ID qualifies.
		/// </summary>
		private static bool AttackPreferenceSpecificUnit(ControllerTile targetTile, CCAttack attack, MetaManagerBattleScene data)
		{
			if(!CheckTileHasUnit(targetTile))
			{
				return false;
			}

			if(targetTile.unitController.unit.GetLocID() != attack.GetSpecialUnit(data).GetLocID())
			{
				return false;
			}

			return true;
		}	

		/// <summary>
		/// Compares with the tile the attacking unit last occupied, not with the attackerTile
		/// argument.
		/// </summary>
		private static bool AttackPrefenceSelf(ControllerTile targetTile, ControllerTile attackerTile, ControllerUnit attackingUnit, MetaManagerBattleScene data)
		{
			if(targetTile != attackingUnit.GetLastTileOccupied(data))
			{
				return false;
			}

			return true;
		}	

		/// <summary>
		/// Requires an occupied tile, and the comparison with the attacker is by controller rather
		/// than by tile.
		/// </summary>
		private static bool AttackPreferenceNotSelf(ControllerTile targetTile, ControllerTile attackerTile, ControllerUnit attackingUnit, MetaManagerBattleScene data)
		{
			if(!CheckTileHasUnit(targetTile))
			{
				return false;
			}

			// the target that the unit is targeting is the attack so that stops non-healers from healing themselves
			if(targetTile.unitController == attackingUnit)
			{
				return false;
			}

			return true;
		}	

		/// <summary>
		/// The side follows the attacker's allegiance: enemy units use the enemy deploy area,
		/// player units the player's deploy area.
		/// </summary>
		private static bool AttackPreferenceTileSameSide(ControllerTile targetTile, ControllerTile attackerTile, ControllerUnit attackingUnit, MetaManagerBattleScene data)
		{
			// must not be itself
			if(targetTile == attackerTile)
			{
				return false; 
			}

			if(attackingUnit.unit.enemy)
			{
				if(!GridLocation.ValidDeploySpaceEnemy(targetTile.position, data))
				{
					return false;
				}
			}
			else
			{
				if(!GridLocation.ValidDeploySpace(targetTile.position, data))
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// The reverse of the same-side check: a player attacker needs a tile in the enemy deploy
		/// area and an enemy attacker one in the player's.
		/// </summary>
		private static bool AttackPreferenceTileOtherSide(ControllerTile targetTile, ControllerTile attackerTile, ControllerUnit attackingUnit, MetaManagerBattleScene data)
		{
			// must not be itself
			if(targetTile == attackerTile)
			{
				return false; 
			}

			if(!attackingUnit.unit.enemy)
			{
				if(!GridLocation.ValidDeploySpaceEnemy(targetTile.position, data))
				{
					return false;
				}
			}
			else
			{
				if(!GridLocation.ValidDeploySpace(targetTile.position, data))
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Columns are position[0]. Any tile in the attacker's column other than its own qualifies
		/// if it is a unit space or either hero deploy area; occupancy is not checked.
		/// </summary>
		private static bool AttackPreferenceTileSameColumn(ControllerTile targetTile, ControllerTile attackerTile, ControllerUnit attackingUnit, MetaManagerBattleScene data)
		{
			// must not be itself
			if(targetTile == attackerTile)
			{
				return false; 
			}

			// must be in the same column
			if(attackerTile.position[0] != targetTile.position[0])
			{
				return false;
			}

			// must be able to place on it
			if(!targetTile.IsValidUnitSpace() && !targetTile.IsEnemyHeroDeployArea() && !targetTile.IsFriendlyHeroDeployArea())
			{
				return false;
			}

			return true;
		}

	// VALIDATOR SPECIAL CONDITION UTILITIES

		private static bool AttackPreferenceAlliance(ControllerTile targetTile, ControllerUnit attackingUnit, bool enemy)
		{
			// An empty tile has no side, so it passes. With enemy true the target must be on the
			// opposite side from the attacker; with false, on the same side.
			if(!CheckTileHasUnit(targetTile))
			{
				return true;
			}

			if(enemy)
			{
				if(targetTile.unitController.unit.enemy == attackingUnit.unit.enemy)
				{
					return false;
				}
			}
			else
			{
				if(targetTile.unitController.unit.enemy != attackingUnit.unit.enemy)
				{
					return false;
				}
			}

			return true;
		}	

		private static bool AttackPreferenceUnitType(ControllerTile targetTile, ControllerUnit attackingUnit, CSUnitData.UnitType type)
		{
			if(!CheckTileHasUnit(targetTile))
			{
				return true;
			}

			if(targetTile.unitController.unit.GetUnitType() != type)
			{
				return false;
			}

			return true;
		}

		private static bool AttackPreferenceClass(ControllerTile targetTile, ControllerUnit attackingUnit, CSUnitData.ClassType type)
		{
			if(!CheckTileHasUnit(targetTile))
			{
				return true;
			}

			if(targetTile.unitController.unit.GetClassType() != type && targetTile.unitController.unit.GetClassType() != CSUnitData.ClassType.Any)
			{
				return false;
			}

			return true;
		}

	// MISC UTILITIES

		private static bool CheckTileHasUnit(ControllerTile tile)
		{
			// is there still a controller on it?
			if(tile.unitController == null)
			{
				return false;
			}

			// A controller with no unit data is treated as an empty tile.
			if(tile.unitController.unit == null)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Keeps a running minimum (nearest) or maximum (furthest) that starts at the target's
		/// distance; once any candidate moves it, a closer or farther tile exists and the target is
		/// rejected. Ties leave it unchanged, so every tile sharing the best distance passes.
		/// Example with column distance: attacker at x 2, candidates at x 3 and x 5, target at x 5.
		/// The target's distance is 3 and the x 3 candidate gives min 1, so it fails for nearest
		/// but passes for furthest.
		/// </summary>
		private static bool IsOneOfNearestOrFarthestUnits(ControllerTile targetTile, ControllerTile attackerTile, ControllerUnit attackingUnit, List<ControllerTile> tilesContainingUnitsWithCorrectTypeAndAlliance, MetaManagerBattleScene data, bool nearest, bool actualDistance)
		{
			int originalDistanceToTarget;

			if(actualDistance)
			{
				originalDistanceToTarget = GridLocation.GridDistance(targetTile, attackerTile);
			}
			else
			{
				originalDistanceToTarget = Mathf.Abs(targetTile.position[0] - attackerTile.position[0]);
			}
			
			int comparisonDistanceToTarget = originalDistanceToTarget;

			foreach(ControllerTile compareTile in tilesContainingUnitsWithCorrectTypeAndAlliance)
			{
				// unit can never hit itself no matter what
				if(compareTile == attackerTile)
				{
					continue;
				}

				int compareDistance;

				if(actualDistance)
				{
					compareDistance = GridLocation.GridDistance(compareTile, attackerTile);
				}
				else
				{
					compareDistance = Mathf.Abs(compareTile.position[0]  - attackerTile.position[0]);
				}

				comparisonDistanceToTarget = nearest 
				? Mathf.Min(comparisonDistanceToTarget, compareDistance) 
				: Mathf.Max(comparisonDistanceToTarget, compareDistance);

				// The target is normally in the list too, and comparing against its own distance
				// never changes the running value.
				if(comparisonDistanceToTarget != originalDistanceToTarget)					
				{
					return false;
				}
			}

			return true;
		}


		/// <summary>
		/// Same running min/max scheme as the distance check, on current hp. Empty and dead
		/// candidates and the attacker's own unit are skipped, so the attacker never disqualifies a
		/// target. Example for lowest: target hp 4, candidates hp 6 and 3; the minimum drops to 3,
		/// so the target fails.
		/// </summary>
		private static bool IsOneOfHighestHPOrLowestHP(ControllerTile targetTile, ControllerTile attackerTile, ControllerUnit attackingUnit, List<ControllerTile> tilesContainingUnitsWithCorrectTypeAndAlliance, MetaManagerBattleScene data, bool lowest)
		{
			if(targetTile.unitController == null)
			{
				return false;
			}

			int originalHP = targetTile.unitController.unit.hp;
			int comparison = originalHP;

			// don't target dead units
			if(originalHP <= 0)
			{
				// The target counts as dead by hp at or below zero, while candidates are skipped
				// by their isDead flag.
				return false;
			}

			foreach(ControllerTile compareTile in tilesContainingUnitsWithCorrectTypeAndAlliance)
			{
				if(compareTile.unitController == null)
				{
					continue;
				}

				if(compareTile.unitController.unit.isDead)
				{
					continue;
				}

				// unit can never hit itself no matter what
				if(compareTile.unitController == attackingUnit)
				{
					continue;
				}

				int compareHP = compareTile.unitController.unit.hp;

				comparison = lowest 
					? Mathf.Min(comparison, compareHP) 
					: Mathf.Max(comparison, compareHP);

				if(comparison != originalHP)					
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Same scheme over cached priority, where slowest takes the minimum. Here the target is
		/// rejected by its isDead flag rather than by its hp.
		/// </summary>
		private static bool IsOneOfTheFastestOrSlowestUnits(ControllerTile targetTile, ControllerTile attackerTile, ControllerUnit attackingUnit, List<ControllerTile> tilesContainingUnitsWithCorrectTypeAndAlliance, MetaManagerBattleScene data, bool slowest)
		{
			if(targetTile.unitController == null)
			{
				return false;
			}

			int originalPriority = targetTile.unitController.unit.GetCachedPriority();
			int comparison = originalPriority;

			// don't target dead units
			if(targetTile.unitController.unit.isDead)
			{
				return false;
			}

			foreach(ControllerTile compareTile in tilesContainingUnitsWithCorrectTypeAndAlliance)
			{
				if(compareTile.unitController == null)
				{
					continue;
				}

				if(compareTile.unitController.unit.isDead)
				{
					continue;
				}

				// unit can never hit itself no matter what
				if(compareTile.unitController == attackingUnit)
				{
					continue;
				}

				int comparePriority = compareTile.unitController.unit.GetCachedPriority();

				comparison = slowest 
					? Mathf.Min(comparison, comparePriority) 
					: Mathf.Max(comparison, comparePriority);

				if(comparison != originalPriority)					
				{
					return false;
				}
			}

			return true;
		}

}
