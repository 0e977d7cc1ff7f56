/*
 * Computes an attack's damage as a CCStat whose reasons explain each change. GetDamageStat starts
 * from the base value and, for regular attacks only, adds in order the unit's equipment and
 * relics, its Damage and Charge status effects, each of the attack's specials and the auras of
 * every unit on the board, then clamps the result at zero. Specials and auras go through two
 * switches to small helpers; each helper takes the stat, adds a bonus when its condition holds and
 * returns the stat. Enum values with no case record an error and leave the stat as it was.
 */
using UnityEngine;

public class CalculateDamageStat
{
    public static CCStat GetDamageStat(int damage, ControllerTile tile, CCUnit unit, CCAttack attack, bool isRegularAttack, MetaManagerBattleScene data)
    {
        // Example: base 3, an item at +1, a Damage status effect with stack size 2, and one
        // adjacent goblin reported for Gains1DamagePerAdjacentGoblin give 3+1+2+1 = 7.
        int baseDamage = damage;
        CCStat damageStat = new CCStat(baseDamage);

        // A null tile is replaced by the unit's own tile, so unit must be non-null here, even for
        // non-regular attacks.
        if (tile == null)
        {
            tile = unit.GetTile(data.tiles);
        }

        // Non-regular attacks keep exactly the base damage: no equipment, effects, specials or
        // auras apply.
        if(!isRegularAttack)
        {
            return damageStat;
        }

        foreach (CCEquipment itemEquipped in unit.GetEquipmentAndRelics())
        {
            // Items with a damage change of zero are skipped, so they add no reason entry.
            if(itemEquipped.GetEquipmentData().GetDamageChange() != 0)
            {
                int amount = itemEquipped.GetEquipmentData().GetDamageChange();
                // Each bonus raises the value and logs a reason whose flags follow the sign; for
                // example, -2 from an item gives AddReason(-2, id, false, true).
                damageStat.value += amount;
                damageStat.AddReason(amount, itemEquipped.GetEquipmentData().GetLocID(), amount > 0, amount < 0);
            }
        }

        // Each step only adds to the value, so the sum before the clamp doesn't depend on the
        // order of these loops.
        foreach (CCStatusEffect statusEffectOnSelf in unit.statusEffects)
        {
            damageStat = UpdateStatWithStatusEffect(damageStat, statusEffectOnSelf, data);
        }

        if (attack != null)
        {
            // attack.attackSpecials is iterated directly, so any attack passed here needs a
            // non-null specials array.
            foreach (CSAttack.AttackSpecial attackSpecial in attack.attackSpecials)
            {
                damageStat = UpdateAttackSpecial(attackSpecial, attack, damageStat, tile, unit, data);
            }
        }

        // Auras come from every occupied tile, on both sides and including the attacker. Each aura
        // on each unit applies separately, so two units with the same aura add twice.
        for (int i = 0; i < data.tiles.GetLength(0); i++)
        {
            for (int j = 0; j < data.tiles.GetLength(1); j++)
            {
                ControllerTile currentTile = data.tiles[i, j];
                if (currentTile.unitController == null)
                {
                    continue;
                }
                foreach(CSUnitData.UnitAura aura in currentTile.unitController.unit.GetUnitAuras())
                {
                    damageStat = UpdateAttackAura(aura, damageStat, tile, currentTile, data);
                }
            }
        }

        // Negative totals clamp to zero: base 1 with an item at -3 gives -2, which is reported as
        // 0.
        damageStat.value = Mathf.Max(0, damageStat.value);
        damageStat.CheckValueAgainstBase(baseDamage);

        return damageStat;
    }

    #region ATTAK SPECIALS
    /// <summary>
    /// Maps one attack special to its helper. A special whose case returns the stat directly adds
    /// nothing to damage here.
    /// </summary>
    static CCStat UpdateAttackSpecial(CSAttack.AttackSpecial attackSpecial, CCAttack attack, CCStat stat, ControllerTile tile, CCUnit unit, MetaManagerBattleScene data)
    {
        switch (attackSpecial)
        {
            case CSAttack.AttackSpecial.Gains1DamagePerAdjacentGoblin:
                return Gains1DamagePerAdjacentGoblin(stat, tile, unit, data);
            case CSAttack.AttackSpecial.Gains1DamagePerAdjacentHuman:
                return Gains1DamagePerAdjacentHuman(stat, tile, unit, data);
            case CSAttack.AttackSpecial.BonusDamageAgainstUndead:
                return stat;
            case CSAttack.AttackSpecial.AddArmorToAttack:
                return AddArmorToAttack(stat, unit);
            case CSAttack.AttackSpecial.Gains1DamageAtMaxHP:
                // The Gains-N variants share one helper and differ only in the amount passed; for
                // example, Gains2DamageAtMaxHP adds 2.
                return GainsDamageAtMaxHP(1, stat, unit);
            case CSAttack.AttackSpecial.Gains2DamageAtMaxHP:
                return GainsDamageAtMaxHP(2, stat, unit);
            case CSAttack.AttackSpecial.Gains3DamageAtMaxHP:
                return GainsDamageAtMaxHP(3, stat, unit);
            case CSAttack.AttackSpecial.Gains1DamageWhilePartyIsntFull:
                return GainsDamageWhilePartyIsntFull(1, stat, data);
            case CSAttack.AttackSpecial.Gains2DamageWhilePartyIsntFull:
                return GainsDamageWhilePartyIsntFull(2, stat, data);
            case CSAttack.AttackSpecial.Gains3DamageWhilePartyIsntFull:
                return GainsDamageWhilePartyIsntFull(3, stat, data);
            case CSAttack.AttackSpecial.GainsDamagePerSpecificUnit:
                return GainsDamagePerSpecificUnit(attack.GetSpecialUnit(data), stat, data);
            case CSAttack.AttackSpecial.Gains1DamagePerAlly:
                // Gains1DamagePerAlly and Gains1DamagePerEnemy share GainsDamagePerAlly, with the
                // bool choosing which side is counted.
                return GainsDamagePerAlly(unit, stat, true, data);
            case CSAttack.AttackSpecial.Gains1DamagePerEnemy:
                return GainsDamagePerAlly(unit, stat, false, data);
            case CSAttack.AttackSpecial.Gains1DamagePerAlliedBeast:
                return GainsDamagerPerUnitType(CSUnitData.UnitType.Beast, stat, unit, true, data);
            case CSAttack.AttackSpecial.Gains1DamagePerAlliedLizardfolk:
                return GainsDamagerPerUnitType(CSUnitData.UnitType.Lizardfolk, stat, unit, true, data);
            case CSAttack.AttackSpecial.DoubleDamageToPoisonedUnits:
                return stat;
        }

        // Reached only for a special with no case above; the error is logged and damage is left as
        // it was.
        ManagerDebug.RecordError(string.Format("Attack special {0} hasn't been integrated!", attackSpecial));
        return stat;
    }

    /// <summary>
    /// Adds the number of adjacent Goblins that ManagerBoardInfo reports for the unit's own
    /// controller and the given tile. A null tile or unit, or a unit not on the board, leaves the
    /// stat unchanged.
    /// </summary>
    static CCStat Gains1DamagePerAdjacentGoblin(CCStat stat, ControllerTile tile, CCUnit unit, MetaManagerBattleScene data)
    {
        if (tile == null)
        {
            return stat;
        }

        if (unit == null)
        {
            return stat;
        }

        if(unit.GetTile(data.tiles) == null)
        {
            return stat;
        }

        int adjacentGoblins = ManagerBoardInfo.GetNumberOfAdjacentUnitsWithType(CSUnitData.UnitType.Goblin, unit.GetTile(data.tiles).unitController, tile, data);
        if (adjacentGoblins != 0)
        {
            stat.value += adjacentGoblins;
            stat.AddReason(adjacentGoblins, "Special_ExtraDamageFromAdjacentGoblins_Explanation", adjacentGoblins > 0, adjacentGoblins < 0);
        }

        return stat;
    }

    /// <summary>
    /// Same steps as the Goblin helper, but counting Humans.
    /// </summary>
    static CCStat Gains1DamagePerAdjacentHuman(CCStat stat, ControllerTile tile, CCUnit unit, MetaManagerBattleScene data)
    {
        if (tile == null)
        {
            return stat;
        }

        if (unit == null)
        {
            return stat;
        }

        // Returns early when the unit is not on the board, because the next line reads the unit's
        // tile controller.
        if(unit.GetTile(data.tiles) == null)
        {
            return stat;
        }

        int adjacentHumans = ManagerBoardInfo.GetNumberOfAdjacentUnitsWithType(CSUnitData.UnitType.Human, unit.GetTile(data.tiles).unitController, tile, data);
        if (adjacentHumans != 0)
        {
            stat.value += adjacentHumans;
            stat.AddReason(adjacentHumans, "Special_ExtraDamageFromAdjacentHumans_Explanation", adjacentHumans > 0, adjacentHumans < 0);
        }

        return stat;
    }

    /// <summary>
    /// Adds the unit's current armor to damage: 3 armor turns a base of 2 into 5, and a negative
    /// armor value would lower it.
    /// </summary>
    static CCStat AddArmorToAttack(CCStat stat, CCUnit unit)
    {
        if (unit == null)
        {
            return stat;
        }

        int armor = unit.armor;
        if (armor != 0)
        {
            stat.value += armor;
            stat.AddReason(armor, "Armor", armor > 0, armor < 0);
        }

        return stat;
    }

    static CCStat GainsDamageAtMaxHP(int amount, CCStat stat, CCUnit unit)
    {
        if (unit == null)
        {
            return stat;
        }

        // The bonus applies only at or above max HP: hp 5 with max 5 gains the amount, while hp 4
        // with max 5 gains nothing.
        if(unit.hp < unit.GetMaxHP().value)
        {
            return stat;
        }

        if (amount != 0)
        {
            stat.value += amount;
            stat.AddReason(amount, "MaxHP", amount > 0, amount < 0);
        }

        return stat;
    }

    /// <summary>
    /// Adds one damage per unit of unitType on the board, counting either the attacker's side or
    /// the other side depending on ally. The reason is logged under the attacker's name ID.
    /// </summary>
    static CCStat GainsDamagerPerUnitType(CSUnitData.UnitType unitType, CCStat stat, CCUnit attackingUnit, bool ally, MetaManagerBattleScene data)
    {
        int count = 0;
        for (int i = 0; i < data.tiles.GetLength(0); i++)
        {
            for (int j = 0; j < data.tiles.GetLength(1); j++)
            {
                ControllerTile currentTile = data.tiles[i, j];
                if (currentTile.unitController != null && currentTile.unitController.unit.GetUnitType() == unitType)
                {
                    // With ally true, other-side units are skipped here and every same-side unit
                    // passes the next check, including the attacker if it has that type. With ally
                    // false, nothing is skipped here and only other-side units pass the next
                    // check.
                    if (currentTile.unitController.unit.enemy != attackingUnit.enemy && ally)
                    {
                        continue;
                    }
                    
                    if(currentTile.unitController.unit.enemy != attackingUnit.enemy || ally)
                    {
                        count++;
                    }
                }
            }
        }

        if (count != 0)
        {
            stat.value += count;
            stat.AddReason(count, attackingUnit.GetNameID(), count > 0, count < 0);
        }

        return stat;
    }

    /// <summary>
    /// Adds the amount unless ManagerResources reports the party as full.
    /// </summary>
    static CCStat GainsDamageWhilePartyIsntFull(int amount, CCStat stat, MetaManagerBattleScene data)
    {
        if (data.managerResources.PartyIsFull(data))
        {
            return stat;
        }
            
        if (amount != 0)
        {
            stat.value += amount;
            stat.AddReason(amount, "PartyNotFull", amount > 0, amount < 0);
        }

        return stat;
    }

    /// <summary>
    /// Adds one per unit on the board whose loc ID equals the given unit data's, counting both
    /// sides and the attacker itself. unit must be non-null, because its loc ID is read for every
    /// occupied tile.
    /// </summary>
    static CCStat GainsDamagePerSpecificUnit(CSUnitData unit, CCStat stat, MetaManagerBattleScene data)
    {
        int count = 0;
        for (int i = 0; i < data.tiles.GetLength(0); i++)
        {
            for (int j = 0; j < data.tiles.GetLength(1); j++)
            {
                ControllerTile currentTile = data.tiles[i, j];
                if (currentTile.unitController != null)
                {
                    if (currentTile.unitController.unit.GetLocID() != unit.GetLocID())
                    {
                        continue;
                    }

                    count++;
                }
            }
        }

        if (count != 0)
        {
            stat.value += count;
            stat.AddReason(count, unit.GetNameID(), count > 0, count < 0);
        }

        return stat;
    }

    /// <summary>
    /// Like GainsDamagerPerUnitType but with no type filter, and the attacker is always left out:
    /// ally true counts the other same-side units, and ally false counts other-side units. Example:
    /// three allies besides the attacker and two enemies give +3 or +2.
    /// </summary>
    static CCStat GainsDamagePerAlly(CCUnit attackingUnit, CCStat stat, bool ally, MetaManagerBattleScene data)
    {
        int count = 0;
        for (int i = 0; i < data.tiles.GetLength(0); i++)
        {
            for (int j = 0; j < data.tiles.GetLength(1); j++)
            {
                ControllerTile currentTile = data.tiles[i, j];
                if (currentTile.unitController != null)
                {
                    // Compared by reference to the attacking CCUnit, so only the attacker's own
                    // entry is skipped.
                    if (currentTile.unitController.unit == attackingUnit)
                    {
                        continue;
                    }

                    if(currentTile.unitController.unit.enemy != attackingUnit.enemy && ally)
                    {
                        continue;
                    }

                    if (currentTile.unitController.unit.enemy != attackingUnit.enemy || ally)
                    {
                        count++;
                    }
                }
            }
        }

        if (count != 0)
        {
            stat.value += count;
            stat.AddReason(count, attackingUnit.GetNameID(), count > 0, count < 0);
        }

        return stat;
    }
    
    #endregion

    #region ATTACK AURAS

    /// <summary>
    /// Applies one aura held by the unit on auraTile to the damage of the unit on attackerTile. The
    /// last four auras listed don't affect damage and return the stat as it is.
    /// </summary>
    static CCStat UpdateAttackAura(CSUnitData.UnitAura aura, CCStat stat, ControllerTile attackerTile, ControllerTile auraTile, MetaManagerBattleScene data)
    {
        switch (aura)
        {
            case CSUnitData.UnitAura.AdjacentHumansGain1Damage:
                return AdjacentHumansGain1Damage(stat, attackerTile, auraTile, data);

            case CSUnitData.UnitAura.FriendlySummonedUnitsGain1Damage:
                return FriendlySummonedUnitsGainDamage(1, stat, attackerTile, auraTile, data);
            case CSUnitData.UnitAura.FriendlySummonedUnitsGain2Damage:
                return FriendlySummonedUnitsGainDamage(2, stat, attackerTile, auraTile, data);
            case CSUnitData.UnitAura.FriendlySummonedUnitsGain3Damage:
                return FriendlySummonedUnitsGainDamage(3, stat, attackerTile, auraTile, data);

            case CSUnitData.UnitAura.SpecificUnitGains2Damage:
                return SpecificUnitGainsDamage(2, stat, attackerTile, auraTile, data);
            case CSUnitData.UnitAura.SpecificTypeGains1Damage:
                return SpecificTypeGainsDamage(1, stat, attackerTile, auraTile, data);


            case CSUnitData.UnitAura.GainsDoubleArmor:
                return stat;
            case CSUnitData.UnitAura.NoUnitCanGainArmor:
                return stat;
            case CSUnitData.UnitAura.GainsDoubleCharge:
                return stat;
            case CSUnitData.UnitAura.NoUnitCanHeal:
                return stat;
        }

        ManagerDebug.RecordError(string.Format("Aura {0} hasn't been integrated!", aura));
        return stat;
    }

    /// <summary>
    /// Adds damage when the aura holder names a unit type other than None and the unit on
    /// attackerTile has that type; sides aren't compared.
    /// </summary>
    static CCStat SpecificTypeGainsDamage(int damage, CCStat stat, ControllerTile attackerTile, ControllerTile auraTile, MetaManagerBattleScene data)
    {
        if (attackerTile == null)
        {
            return stat;
        }

        if (attackerTile.unitController == null)
        {
            return stat;
        }

        if(auraTile.unitController == null)
        {
            return stat;
        }

        if(auraTile.unitController.unit.GetAuraType() == CSUnitData.UnitType.None)
        {
            return stat;
        }

        if (attackerTile.unitController.unit.GetUnitType() != auraTile.unitController.unit.GetAuraType())
        {
            return stat;
        }

        if (damage != 0)
        {
            stat.value += damage;
            stat.AddReason(damage, auraTile.unitController.unit.GetNameID(), damage > 0, damage < 0);
        }

        return stat;
    }

    /// <summary>
    /// Adds damage when the unit on attackerTile has the loc ID that the aura holder names as its
    /// aura unit; sides aren't compared.
    /// </summary>
    static CCStat SpecificUnitGainsDamage(int damage, CCStat stat, ControllerTile attackerTile, ControllerTile auraTile, MetaManagerBattleScene data)
    {
        if (attackerTile == null)
        {
            return stat;
        }

        if (attackerTile.unitController == null)
        {
            return stat;
        }

        if (auraTile.unitController == null)
        {
            return stat;
        }

        if (attackerTile.unitController.unit.GetLocID() != auraTile.unitController.unit.GetAuraUnitLocID())
        {
            return stat;
        }

        if (damage != 0)
        {
            stat.value += damage;
            stat.AddReason(damage, auraTile.unitController.unit.GetNameID(), damage > 0, damage < 0);
        }

        return stat;
    }

    /// <summary>
    /// Adds damage when the unit on attackerTile is a summoned unit on the same side as the aura
    /// holder, at any distance on the board.
    /// </summary>
    static CCStat FriendlySummonedUnitsGainDamage(int damage, CCStat stat, ControllerTile attackerTile, ControllerTile auraTile, MetaManagerBattleScene data)
    {
        if (attackerTile == null)
        {
            return stat;
        }

        if (attackerTile.unitController == null)
        {
            return stat;
        }

        if (auraTile.unitController == null)
        {
            return stat;
        }

        if (!attackerTile.unitController.unit.isSummonedUnit)
        {
            return stat;
        }

        if (attackerTile.unitController.unit.enemy != auraTile.unitController.unit.enemy)
        {
            return stat;
        }

        if (damage != 0)
        {
            stat.value += damage;
            stat.AddReason(damage, auraTile.unitController.unit.GetNameID(), damage > 0, damage < 0);
        }

        return stat;
    }

    /// <summary>
    /// Adds one damage when the unit on attackerTile is a Human at a grid distance of exactly 1
    /// from the aura holder; sides aren't compared.
    /// </summary>
    static CCStat AdjacentHumansGain1Damage(CCStat stat, ControllerTile attackerTile, ControllerTile auraTile, MetaManagerBattleScene data)
    {
        if (attackerTile == null || auraTile == null)
        {
            return stat;
        }

        if (attackerTile.unitController == null || auraTile.unitController == null)
        {
            return stat;
        }

        if(GridLocation.GridDistance(attackerTile, auraTile) != 1)
        {
            return stat;
        }

        if(attackerTile.unitController.unit.GetUnitType() != CSUnitData.UnitType.Human)
        {
            return stat;
        }

        int damage = 1;
        if (damage != 0)
        {
            stat.value += damage;
            stat.AddReason(damage, auraTile.unitController.unit.GetNameID(), damage > 0, damage < 0);
        }

        return stat;
    }
    #endregion

    #region STATUS EFFECTS
    /// <summary>
    /// Only Damage and Charge effects raise damage, each by the stack size from its data; a stack
    /// of 2 adds 2. The reason is always flagged as a gain, even for a negative stack size.
    /// </summary>
    static CCStat UpdateStatWithStatusEffect(CCStat stat, CCStatusEffect statusEffect, MetaManagerBattleScene data)
    {
        if(statusEffect.GetData().GetEffect() == CSStatusEffect.Effect.Damage || statusEffect.GetData().GetEffect() == CSStatusEffect.Effect.Charge)
        {
            int stackSize = statusEffect.GetData().GetStackSize();
            stat.value += stackSize; 
            stat.AddReason(stackSize, statusEffect.reason, true, false);
        }

        return stat;
    }
    #endregion
}
