/*
 * Builds a per-tile preview of an attack's effect across the grid of the current room.
 * GetDamageGrid first fills every cell with a default CCDamage naming the source: the spell's
 * localisation ID for spells, otherwise the attacker's name ID. It then picks cells by the
 * attack's AOE shape and runs GetDamagePerTile on each chosen cell. That method sets damage,
 * healing and armor gain from three helpers, and copies the summon, status and tile effects from
 * the attack. Of the three amounts, only damage depends on the unit standing on the tile, and
 * armor gain may scale with a count of units on the board.
 */
using UnityEngine;
using UnityEngine.UI;

public class CalculateDamage
{

  public static CCDamage[,] GetDamageGrid(ControllerTile targetTile, ControllerUnit attackingUnit, CCAttack attack, bool isPositionBasedAttack, MetaManagerBattleScene data)
  {
    // A missing target tile or attacker yields null rather than a grid, while attack and data are
    // used without a check.
    if(attackingUnit == null || targetTile == null)
    {
      return null;
    }
    // The grid size comes from the current room but cells are read from data.tiles, so data.tiles
    // must be at least this large in both dimensions.
    int[] gridSize = data.managerAreas.GetCurrentEntity().GetRoomSize().gridSize;
    CCDamage[,] damageGrid = new CCDamage[gridSize[0], gridSize[1]];
    for (int x = 0; x < damageGrid.GetLength(0); x++)
    {
      for (int y = 0; y < damageGrid.GetLength(1); y++)
      {
        string damageSource = null;
        switch (attack.attackType)
        {
          case CSAttack.AttackType.Spell:
            damageSource =  attack.GetLocID();
            break;
          default:
            if(attackingUnit != null)
            {
              damageSource =  attackingUnit.unit.GetNameID();
            }
            break;
        }
        // Every cell gets a default entry, so cells outside the AOE still hold a source name in
        // the returned grid.
        damageGrid[x, y] = new CCDamage(data.tiles[x, y], attackingUnit, damageSource);
      }
    }

    for (int x = 0; x < damageGrid.GetLength(0); x++)
    {
      for (int y = 0; y < damageGrid.GetLength(1); y++)
      {
        // Each case decides whether cell (x, y) is hit, and only cells that are hit go through
        // GetDamagePerTile, which sets damageDone on valid positions.
        switch (attack.aoe)
        {
          case CSAttack.AOE.SingleTarget:
            if (GridLocation.GridDistance(targetTile.position, new int[2] { x, y }) == 0)
              damageGrid[x, y] = GetDamagePerTile(data.tiles[x, y], damageGrid[x, y], attackingUnit, attack, isPositionBasedAttack, data);
            break;
          case CSAttack.AOE.ColumnAOE:
            // Matches the target's first coordinate, so the whole column through the target is
            // hit.
            if (ColumnAOE(targetTile, data.tiles[x, y]))
              damageGrid[x, y] = GetDamagePerTile(data.tiles[x, y], damageGrid[x, y], attackingUnit, attack, isPositionBasedAttack, data);
            break;
          case CSAttack.AOE.RowAOE:
            // Passing true skips the deploy-area filter in RowAOE, so every cell sharing the
            // target's second coordinate is hit.
            if (RowAOE(targetTile, data.tiles[x, y], true))
              damageGrid[x, y] = GetDamagePerTile(data.tiles[x, y], damageGrid[x, y], attackingUnit, attack, isPositionBasedAttack, data);
            break;
          case CSAttack.AOE.AllTiles:
              damageGrid[x, y] = GetDamagePerTile(data.tiles[x, y], damageGrid[x, y], attackingUnit, attack, isPositionBasedAttack, data);
            break;
          case CSAttack.AOE.ColumnOrRow:
            // The attacker's last occupied tile is the origin of the line, which runs from the
            // caster toward the target's side.
            if (IsPositionInRowColumnAOE(targetTile.position, attackingUnit.GetLastTileOccupied(data).position, new int[2] { x, y }))
            damageGrid[x, y] = GetDamagePerTile(data.tiles[x, y], damageGrid[x, y], attackingUnit, attack, isPositionBasedAttack, data);
            break;
          case CSAttack.AOE.Push:
            if (IsInPushAOE(targetTile.position, attackingUnit.GetLastTileOccupied(data).position, new int[2] { x, y }, data))
            damageGrid[x, y] = GetDamagePerTile(data.tiles[x, y], damageGrid[x, y], attackingUnit, attack, isPositionBasedAttack, data);
          break;
          case CSAttack.AOE.SmallAOEExcludeSelf:
            // Cells at grid distance exactly 1 from the target are hit, and the target cell itself
            // is left out.
            if (GridLocation.GridDistance(targetTile.position, new int[2] { x, y }) == 1)
            damageGrid[x, y] = GetDamagePerTile(data.tiles[x, y], damageGrid[x, y], attackingUnit, attack, isPositionBasedAttack, data);
          break;
          case CSAttack.AOE.AllValidUnits:
            // Each cell is tried as its own attack target and is kept only if ValidateAttack
            // accepts it.
            CCAttacking attacking = new CCAttacking("", data.tiles[x, y], attackingUnit.GetLastTileOccupied(data), attackingUnit, attack);
            if(ValidateAttack.Validate(attacking, data))
              damageGrid[x, y] = GetDamagePerTile(data.tiles[x, y], damageGrid[x, y], attackingUnit, attack, isPositionBasedAttack, data);
              break;
          default:
            // An unhandled AOE value is logged, and the cell keeps its default entry.
            ManagerDebug.RecordError($"AOE type {attack.aoe} is not handled");
            break;
        }
      }
    }
    return damageGrid;
  }

  /// <summary>
  /// True for cells on the caster's row or column that lie past the caster on the target's side,
  /// and never for the caster's own cell. With the caster at (2,3) and the target at (2,5), cells
  /// (2,4) and (2,7) pass because 3 &lt; 5 and 3 &lt; pos[1]. Cell (2,1) fails. Cell (4,3) also
  /// fails, since the caster's 2 is neither below nor above the target's 2.
  /// </summary>
  static bool IsPositionInRowColumnAOE(int[] targetPos, int[] castingPos, int[] pos)
  {
    if (castingPos[0] == pos[0] && castingPos[1] == pos[1])
    {
      return false;
    }
    if (castingPos[0] == pos[0])
    {
      if (castingPos[1] < targetPos[1] && castingPos[1] < pos[1])
      {
        return true;
      }
      else if (castingPos[1] > targetPos[1] && castingPos[1] > pos[1])
      {
        return true;
      }
      return false;
    }
    if (castingPos[1] == pos[1])
    {
      if (castingPos[0] < targetPos[0] && castingPos[0] < pos[0])
      {
        return true;
      }
      else if (castingPos[0] > targetPos[0] && castingPos[0] > pos[0])
      {
        return true;
      }
      return false;
    }
    return false;
  }

  /// <summary>
  /// Compares only the first coordinate, so every tile in the target's column counts, including any
  /// tile the attacker stands on.
  /// </summary>
  static bool ColumnAOE(ControllerTile targetTile, ControllerTile tileToEvaluate)
  {
    if (tileToEvaluate.position[0] != targetTile.position[0])
    {
      return false;
    }
    return true;
  }

  /// <summary>
  /// The target tile always counts. When targetEntireLane is false, a target inside an enemy deploy
  /// area limits the row to enemy deploy tiles, and a target inside a friendly deploy area limits
  /// it to friendly ones.
  /// </summary>
  static bool RowAOE(ControllerTile targetTile, ControllerTile tileToEvaluate, bool targetEntireLane)
  {
    if (targetTile == tileToEvaluate)
    {
      return true;
    }

    if (tileToEvaluate.position[1] != targetTile.position[1])
    {
      return false;
    }

    if(!targetEntireLane)
    {
      if (targetTile.IsEnemyDeployArea() || targetTile.IsEnemyHeroDeployArea())
      {
        if (!tileToEvaluate.IsEnemyDeployArea() && !tileToEvaluate.IsEnemyHeroDeployArea())
        {
          return false;
        }
      }

      if (targetTile.IsFriendlyDeployArea() || targetTile.IsFriendlyHeroDeployArea())
      {
        if (!tileToEvaluate.IsFriendlyDeployArea() && !tileToEvaluate.IsFriendlyHeroDeployArea())
        {
          return false;
        }
      }
    }
    return true;
  }

  /// <summary>
  /// Selects the target cell and the tile that ActionMove.CalculatePushTargetTile returns for the
  /// attacker and target positions.
  /// </summary>
  static bool IsInPushAOE(int[] targetPos, int[] attackerPos, int[] pos, MetaManagerBattleScene data)
  {
    ControllerTile targetTile = ActionMove.CalculatePushTargetTile(attackerPos, targetPos, data);
    if (pos[0] == targetPos[0] && pos[1] == targetPos[1])
    {
      return true;
    }
    if (pos[0] == targetTile.position[0] && pos[1] == targetTile.position[1])
    {
      return true;
    }
    return false;
  }

/// <summary>
/// A cell whose position fails ValidGridSpace is returned untouched, so damageDone stays false. All
/// three amounts are computed even on empty tiles, where damage is the attack's base value with no
/// target modifiers. The result is written into the given damage object, which is also returned.
/// </summary>
public static CCDamage GetDamagePerTile(ControllerTile targetTile, CCDamage damage, ControllerUnit attackingUnit, CCAttack attack, bool isPositionBasedAttack, MetaManagerBattleScene data)
  {
    if (!GridLocation.ValidGridSpace(targetTile.position, data))
    {
      return damage;
    }
    damage.dontShowDamageAmount = attack.dontShowDamageAmount;
    damage.damageDone = true;
    int scaledDamageAmount = AdjustedDamage(targetTile, damage, attackingUnit, attack, isPositionBasedAttack, data);
    int scaledHealingAmount = AdjustedHealing(targetTile, damage, attackingUnit, attack, data);
    // The attacker's enemy flag tells the armor count which side is the ally side.
    int scaledArmorAmount = AdjustedArmor(attackingUnit.unit.enemy, targetTile, damage, attackingUnit, attack, data);

    if (targetTile.unitController != null)
    {
      damage.damageAmount = scaledDamageAmount;
      damage.healingAmount = scaledHealingAmount;
      damage.armorGainAmount = scaledArmorAmount;
    }
    else
    {
      damage.damageAmount = scaledDamageAmount;
      damage.healingAmount = scaledHealingAmount;
      damage.armorGainAmount = scaledArmorAmount;
    }

    damage.unitSummoned = attack.GetUnitSummoned();
    damage.statusEffect = attack.GetStatusEffect();
    damage.statusEffectAppliedToSelf = attack.GetStatusEffectAppliedToSelf();
    damage.tileEffect = attack.GetTileEffect();
    return damage;
  }

/// <summary>
/// Starts from attack.GetDamage for the attacker, with the caller's isPositionBasedAttack passed as
/// isRegularAttack. On an occupied tile it adds the type bonus and the target's damage-type bonus,
/// doubles for Weakened, and doubles again for Poisoned when the attack has
/// DoubleDamageToPoisonedUnits. For example, base 3 plus type bonus 2 plus damage-type bonus 1, on
/// a weakened and poisoned target, gives (3+2+1)*2*2 = 24.
/// </summary>
static int AdjustedDamage(ControllerTile targetTile, CCDamage damage, ControllerUnit attackingUnit, CCAttack attack, bool isRegularAttack, MetaManagerBattleScene data)
  {
    var damageAmount = attack.GetDamage(data, attackingUnit.unit, isRegularAttack, null, false);
    int adjustedDamage = damageAmount.value;

    if (targetTile.unitController == null)
    {
      return adjustedDamage;
    }

    if (targetTile.unitController.unit.GetUnitType() == attack.bonusDamageAgainstType)
    {
      adjustedDamage += attack.bonusDamage;
    }
    adjustedDamage += targetTile.unitController.unit.BonusDamageFromDamageType(attack.damageType);

    if (targetTile.unitController.unit.UnitHasStatusEffect(CSStatusEffect.Effect.Weakened))
    {
      adjustedDamage *= 2;
    }

    if (targetTile.unitController.unit.UnitHasStatusEffect(CSStatusEffect.Effect.Poisoned))
    {
      if (attack.attackSpecials.Contains(CSAttack.AttackSpecial.DoubleDamageToPoisonedUnits))
      {
        adjustedDamage *= 2;
      }

    }

    // Replaces every bonus above with hp + armor - 1, so a target with 5 hp and 2 armor gets 6.
    if(attack.setTargetHealthToOne)
      adjustedDamage = targetTile.unitController.unit.hp + targetTile.unitController.unit.armor - 1;

    return adjustedDamage;
  }

  /// <summary>
  /// Both paths return the attack's base healing, so the unit on the tile never changes it.
  /// </summary>
  static int AdjustedHealing(ControllerTile targetTile, CCDamage damage, ControllerUnit attackingUnit, CCAttack attack, MetaManagerBattleScene data)
  {
    var healAmount = attack.GetHealing();
    int adjustedHeal = healAmount.value;
    if (targetTile.unitController == null)
    {
      return adjustedHeal;
    }
    return adjustedHeal;
  }

  static int AdjustedArmor(bool attackingUnitIsEnemy, ControllerTile targetTile, CCDamage damage, ControllerUnit attackingUnit, CCAttack attack, MetaManagerBattleScene data)
  {
    var armorAmount = attack.GetArmorGain();
    int adjustedArmor = armorAmount.value;
    // Multiplies by a board count: 2 armor with three matching units gives 6, and with no matching
    // units it gives 0.
    if(attack.multiplyByUnitType)
    {
      adjustedArmor *= CountUnitsOfTypeAndAlliance(attackingUnitIsEnemy, attack.typeMultiplier, attack.allianceMultiplier, data);
    }
    if (targetTile.unitController == null)
    {
      return adjustedArmor;
    }
    return adjustedArmor;
  }

  /// <summary>
  /// Counts units of unitType on every tile, using the array's own bounds. Ally counts units whose
  /// enemy flag equals the attacker's, Enemy counts the other side, and any other alliance value
  /// counts nothing.
  /// </summary>
  static int CountUnitsOfTypeAndAlliance(bool attackingUnitIsEnemy, CSUnitData.UnitType unitType, CSAttack.AttackPreferenceAlliance alliance, MetaManagerBattleScene data)
  {
    int count = 0;
    ControllerTile[,] tiles = data.tiles;

    int upperX = tiles.GetUpperBound(0);
    int upperY = tiles.GetUpperBound(1);

    for (int x = tiles.GetLowerBound(0); x <= upperX; x++)
    {
      for (int y = tiles.GetLowerBound(1); y <= upperY; y++)
      {
        ControllerTile tile = tiles[x, y];
        if(tile.unitController == null)
          continue;

        if(tile.unitController.unit.GetUnitType() != unitType) continue;
        if(attackingUnitIsEnemy == tile.unitController.unit.enemy)//Unit is on the attacking unit's side
        {
          if(alliance == CSAttack.AttackPreferenceAlliance.Ally)//Multiplies by allied units of a specific type
          {
            count++;
          }
        }
        else if(alliance == CSAttack.AttackPreferenceAlliance.Enemy)//Or the unit is on the other side and opposing units are counted
        {
          count++;
        }
      }
    }
    return count;
  }

}
