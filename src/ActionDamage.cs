/*
 * Resolves an attack stored in an action sequence's damage grid: damage or healing, shields and
 * armor, status and tile effects, unit deaths, and the triggers, achievements and bonus objectives
 * that follow. TargetsTakesDamageOrHealing is called repeatedly and applies one numbered substep
 * to every hit unit per call. It pauses whenever valueFloat is positive, which the death
 * animations set. ChangeHealth and ChangeArmor do the arithmetic, KillUnit takes a unit off the
 * board, and CastOnDeath then fires death triggers on the units left standing. The other public
 * methods remove units directly, without the damage substeps.
 */
using System.Collections.Generic;
using UnityEngine;

public class ActionDamage : MonoBehaviour
{
    public static bool TargetsTakesDamageOrHealing(CCActionSequence actionSequence, bool isHealing,
        MetaManagerBattleScene data)
    {
        // A missing grid is logged and reported as finished, so the sequence moves on instead of
        // waiting.
        if (actionSequence.damageGrid == null)
        {
            ManagerDebug.RecordError("Missing a damage grid!");
            return true;
        }
        //Small delay before we start damaging  targets
        if (actionSequence.valueFloat > 0f)
        {
            // valueFloat counts down by frame time, and each call returns false until it reaches
            // zero; death animations in substep 3 set it to 0.1 or 0.5 seconds, which delays the
            // next substep by that long.
            actionSequence.valueFloat -= Time.deltaTime;
            return false;
        }
        //Apply self status effect
        if (actionSequence.actingUnit != null && actionSequence.attack != null && actionSequence.substep == 0)
        {
            // Runs only while substep is 0, so the attacker's self status effect is applied once
            // per sequence, after any initial delay has elapsed.
            ActionStatusEffect.ApplyStatusEffectToTile(actionSequence.actingUnit,
                actionSequence.attack.GetStatusEffectAppliedToSelf(), "", null, data);
        }
        // Each call walks the whole grid and applies the current substep to every damaged unit
        // before the substep advances, so all targets flash together, then all take damage, and so
        // on.
        for (var i = 0; i < actionSequence.damageGrid.GetLength(0); i++)
        {
            for (var j = 0; j < actionSequence.damageGrid.GetLength(1); j++)
            {
                var targetDamage = actionSequence.damageGrid[i, j];
                if (targetDamage != null && targetDamage.damageDone)
                {
                    if (targetDamage.damagedUnit == null)
                    {
                        // Cells that were hit but hold no unit only receive the tile effect and
                        // skip the unit substeps.
                        ApplyTileEffect(i, j, actionSequence);
                        continue;
                    }
                    //Get some basic variables
                    var controllerUnit = targetDamage.damagedUnit;
                    // The position is captured before the switch because substep 3 passes it to
                    // DeathAnimation and KillUnit, and KillUnit clears the tile's unit reference.
                    var unitPos = controllerUnit.GetLastTileOccupied(data).position;
                    //Substeps
                    switch (actionSequence.substep)
                    {
                        //Flash the damaged unit
                        case 0:
                            // Substep 0 turns the damage flash on; substep 5 turns it off.
                            FlashOn(controllerUnit, true, data);
                            break;
                        //Apply damage or healing
                        case 1:
                            //Apply damage
                            var damage = isHealing ?
                                -1 * targetDamage.healingAmount
                                : targetDamage.damageAmount;
                            // Healing is turned into negative damage (healingAmount 4 becomes -4),
                            // so later checks treat damage > 0 as harm and damage < 0 as healing.
                            if (damage > 0)
                            {
                                var shieldRemoved = false;
                                // Check for shield
                                if (controllerUnit.unit.UnitHasStatusEffect(CSStatusEffect.Effect.Shield))
                                {
                                    // A shield absorbs the whole hit, whatever its size. Effects
                                    // lasting until the unit would take damage are still removed,
                                    // and the LosesShield trigger fires after that removal.
                                    damage = 0;
                                    shieldRemoved = true;
                                }
                                //Remove hidden
                                controllerUnit.RemoveAllStatusEffectsWithDuration(CSStatusEffect.Duration
                                    .WouldTakeDamage, data);
                                //Lost shield trigger
                                if (shieldRemoved)
                                {
                                    LostShieldTrigger(controllerUnit, data);
                                }
                            }
                            // Checked again after the shield, so effects that last until damage is
                            // taken are only removed when some damage remains.
                            if (damage > 0)
                            {
                                controllerUnit.RemoveAllStatusEffectsWithDuration(CSStatusEffect.Duration
                                    .TookDamage, data);
                            }
                            // hp is sampled before ChangeHealth and RemoveStatusEffects, so the
                            // triggers below follow the real change after shield, aura, armor and
                            // max-HP clamping: a 5-point hit fully soaked by armor fires no
                            // AfterTakingDamage.
                            var hpBefore = controllerUnit.unit.hp;

                            //Change health
                            ChangeHealth(
                                controllerUnit,
                                actionSequence.actingUnit,
                                damage,
                                targetDamage.dontShowDamageAmount,
                                data);

                            //Remove status effects
                            RemoveStatusEffects(
                                controllerUnit,
                                targetDamage.statusEffectsToRemove,
                                data);

                            if (hpBefore > controllerUnit.unit.hp)
                            {
                                ManagerBattleTriggers.CheckTriggers(controllerUnit,
                                    CCBattleTrigger.Trigger.AfterTakingDamage, data);
                            }
                            if (hpBefore < controllerUnit.unit.hp)
                            {
                                HealthWasRecoveredTrigger(controllerUnit, data);
                            }

                            break;
                        //Apply status effects and tile effects
                        case 2:
                            // Status and tile effects land after the health change, so a status
                            // effect applied by this attack is not removed by the WouldTakeDamage
                            // or TookDamage clean-up in substep 1.
                            var reasonID = targetDamage.reasonID;
                            //Apply status effect
                            ActionStatusEffect.ApplyStatusEffectToTile(
                                controllerUnit,
                                targetDamage.statusEffect,
                                reasonID, null, data);
                            //Apply tile effect
                            ApplyTileEffect(i, j, actionSequence);
                            break;
                        //Check if target died
                        case 3:
                            // Death is checked in its own later substep, so every target's damage,
                            // status and tile effects are already applied before any unit is
                            // removed.
                            if (controllerUnit.unit.hp <= 0)
                            {
                                //Did the player lose?
                                if (controllerUnit.unit.IsChampion() && !controllerUnit.unit.enemy)
                                {
                                    // Only a non-enemy champion reaching 0 hp loses the battle;
                                    // that unit is not killed or removed by this branch.
                                    ManagerBattleSceneActions.CameraShake(0.3f, data);
                                    LoseBattle(controllerUnit, data);
                                }
                                //Not the player, we're killing a unit
                                else
                                {
                                    //Check Steam achievement
                                    if (controllerUnit.unit.IsChampion() && controllerUnit.unit.enemy)
                                    {
                                        // Enemy champions are reported to the boss-defeat
                                        // achievement.
                                        SteamAchievments.DefeatedBoss(controllerUnit.unit, data);
                                    }
                                    //Record that this unit was defeated
                                    if (controllerUnit.unit.enemy)
                                    {
                                        // Summoned enemies are left out of the run's defeated-unit
                                        // list.
                                        if (!controllerUnit.unit.isSummonedUnit)
                                        {
                                            data.managerSave.s.runData.defeatedUnits.Add(controllerUnit.unit);
                                        }
                                    }
                                    // Order matters here. The animation reads the unit's position
                                    // and sets valueFloat before KillUnit deactivates the unit.
                                    // KillUnit then snapshots statusEffectsAtDeath and clears the
                                    // tile before CastOnDeath checks poison at death and walks the
                                    // board, so the dead unit receives none of the board-wide
                                    // triggers.
                                    DeathAnimation(unitPos, controllerUnit, actionSequence, data);
                                    KillUnit(unitPos, controllerUnit, true, data);
                                    RecordThatActingUnitGotKill(actionSequence.actingUnit, data);
                                    CastOnDeath(controllerUnit, actionSequence.actingUnit, data);
                                }
                            }
                            break;
                        case 4:
                            //Gain armor
                            var armorAmount = actionSequence.damageGrid[i, j].armorGainAmount;
                            // An armorGainAmount of 0 skips ChangeArmor entirely, so no trigger or
                            // text appears; any non-zero value, negative included, is passed on.
                            if (armorAmount != 0)
                            {
                                ChangeArmor(controllerUnit, armorAmount, actionSequence.actingUnit, data);
                            }
                            break;
                        case 5:
                            //Flash off
                            FlashOn(controllerUnit, false, data);
                            break;
                        // Substeps from 6 onward return true as soon as a damaged unit is reached,
                        // ending the sequence without advancing the counter.
                        default:
                            return true;
                    }
                }
            }
        }
        //Advance the substep so that the damage effects are applied in order
        actionSequence.substep++;
        // When the grid has no damaged unit the switch is never reached, and the sequence ends
        // only once the counter passes 10, on the eleventh call after the delay.
        if (actionSequence.substep > 10)
        {
            return true;
        }
        return false;
    }

    private static void ApplyTileEffect(int i, int j, CCActionSequence actionSequence)
    {
        // Expects a non-null grid entry with a damagedTile; it is only called for cells already
        // found non-null and marked damageDone.
        actionSequence.damageGrid[i,j].damagedTile.AddTileEffect(actionSequence.damageGrid[i,j].tileEffect);
    }

    private static void LoseBattle(ControllerUnit unit, MetaManagerBattleScene data)
    {
        // Plays the loss effect for the fallen unit and sets battleIsLost.
        data.managerSound.PlayExplosion();
        data.managerLoss.controllerLossEffect.TriggerLossEffect(unit);
        //Disable gameplay and remove the board
        data.managerTurn.battleIsLost = true;
    }

    /// <summary>
    /// Removes every unit on a hit cell at once, with no damage, death animation, kill credit or
    /// death triggers; the resurrection check still runs because unitCanBeRezzed is passed as true.
    /// </summary>
    public static bool RemoveTargetActors(CCActionSequence actionSequence, MetaManagerBattleScene data)
    {
        if (actionSequence.damageGrid == null)
        {
            ManagerDebug.RecordError("Missing a damage grid!");
            return true;
        }
        for (var i = 0; i < actionSequence.damageGrid.GetLength(0); i++)
        {
            for (var j = 0; j < actionSequence.damageGrid.GetLength(1); j++)
            {
                if (actionSequence.damageGrid[i, j] != null && actionSequence.damageGrid[i, j].damageDone)
                {
                    if (actionSequence.damageGrid[i, j].damagedTile.unitController != null)
                    {
                        var unitController = actionSequence.damageGrid[i, j].damagedTile.unitController;
                        // Removing the tracked bonus-objective unit this way marks it as neither
                        // died nor survived.
                        if (unitController.unit.IsUnit(data.managerBonusObjectives.GetSpecificUnit()))
                        {
                            data.managerBonusObjectives.SpecificUnitDies(false);
                            data.managerBonusObjectives.SpecificUnitSurvives(false);
                        }
                        // The grid indices are used directly as board coordinates, so the damage
                        // grid must line up with data.tiles.
                        KillUnit(new int[] {i, j}, unitController, true, data);
                    }
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Removes every summoned unit and every enemy, with death animations but no resurrection check
    /// or death triggers; the magic sound plays once, however many units were removed.
    /// </summary>
    public static bool RemoveAllSummonedUnits(CCActionSequence actionSequence, MetaManagerBattleScene data)
    {
        var soundDeath = false;
        foreach (var tile in data.tiles)
        {
            if (tile.unitController != null)
            {
                if (tile.unitController.unit.isSummonedUnit || tile.unitController.unit.enemy)
                {
                    soundDeath = true;
                    //Remove unit without rez
                    DeathAnimation(tile.position, tile.unitController, actionSequence, data);
                    KillUnit(tile.position, tile.unitController, false, data);
                }
            }
        }
        if (soundDeath)
        {
            data.managerSound.PlayMagic();
        }
        return true;
    }

    public static bool RemoveActingActor(CCActionSequence actionSequence, MetaManagerBattleScene data)
    {
        // Kills the unit found on the acting unit's last tile, with a death animation and a
        // resurrection check but no death triggers.
        var tile = actionSequence.actingUnit.GetLastTileOccupied(data);
        DeathAnimation(tile.position, tile.unitController, actionSequence, data);
        KillUnit(tile.position, tile.unitController, true, data);
        return true;
    }

    private static void FlashOn(ControllerUnit unit, bool flashOn, MetaManagerBattleScene data)
    {
        unit.DamageEffect(flashOn, data);
    }

    /// <summary>
    /// A positive amount damages and a negative one heals. Armor soaks damage first and is worn
    /// down by the full amount: 7 damage against 3 armor costs 4 hp and leaves 0 armor, and 2
    /// damage against 5 armor costs no hp and leaves 3 armor. Healing ignores armor.
    /// </summary>
    public static void ChangeHealth(ControllerUnit controllerUnit, ControllerUnit actingUnit, int amount, bool dontShowDamageAmount, MetaManagerBattleScene data)
    {
        //Check Steam achievement
        if (controllerUnit.unit.enemy)
        {
            // Damage to an enemy counts toward the achievement when the source is a non-enemy unit
            // or there is no source; the raw amount is passed, before aura and armor.
            if (actingUnit != null)
            {
                if (!actingUnit.unit.enemy)
                {
                    SteamAchievments.DamageDone(amount, data);
                }
            }
            else
            {
                SteamAchievments.DamageDone(amount, data);
            }
        }
        //Check aura
        if (amount < 0)
        {
            // The NoUnitCanHeal aura turns healing into a zero change, which then shows as a
            // neutral 0 below.
            if (ManagerBoardInfo.AuraExists(CSUnitData.UnitAura.NoUnitCanHeal, data))
            {
                amount = 0;
            }
        }
        var healthChange = amount;
        //Modify damage with armor
        if (amount > 0)
        {
            healthChange = Mathf.Max(0, healthChange - controllerUnit.unit.armor);
            //Lower armor
            controllerUnit.unit.armor = Mathf.Max(0, controllerUnit.unit.armor - amount);
        }
        //Change health
        controllerUnit.unit.hp -= healthChange;
        // Clamping keeps hp within 0 and max HP: a unit at 8 of 10 hp healed by 5 ends at 10.
        controllerUnit.unit.hp = Mathf.Clamp(controllerUnit.unit.hp, 0, controllerUnit.unit.GetMaxHP().value);
        //Show hp
        controllerUnit.ShowHitPoints(false, data);
        //Boss checks
        if (controllerUnit.unit.updateBossHealthWhenDamaged && healthChange != 0)
        {
            // The boss bar is refreshed only when hp actually changed.
            data.managerUI.controllerBossHealthBar.UpdateBossHP(controllerUnit);
        }
        //Take damage
        if (amount > 0)
        {
            // Tests amount rather than healthChange, so a hit fully absorbed by armor still counts
            // as taking damage.
            controllerUnit.unit.timesTakenDamage += 1;
        }
        //Bonus objective
        if (amount > 0 && controllerUnit.unit.IsChampion() && !controllerUnit.unit.enemy)
        {
            // Any positive hit on a player champion fails the no-hero-damage objective, even when
            // armor absorbed all of it.
            data.managerBonusObjectives.TakeNoHeroDamage(false);
        }
        //Spawn rising value
        var hoverTextCondition = ManagerBattleSceneActions.HoverTextCondition.Neutral;
        if (amount > 0)
            hoverTextCondition = ManagerBattleSceneActions.HoverTextCondition.Bad;
        else if (amount < 0)
            hoverTextCondition = ManagerBattleSceneActions.HoverTextCondition.Good;
        //Spawn healing marker
        if (amount < 0)
        {
            data.managerBattleSceneActions.SpawnHealMarker(controllerUnit);
        }
        if (!dontShowDamageAmount)
        {
            // The floating number shows the requested amount, not the hp actually lost after
            // armor.
            data.managerBattleSceneActions.SpawnRisingTextInt(
                controllerUnit.gameObject.transform.position,
                Mathf.Abs(amount),
                hoverTextCondition);
        }
    }

    /// <summary>
    /// The amount is first adjusted by the unit's extra-armor rule and then zeroed for positive
    /// gains under the NoUnitCanGainArmor aura. The ThisUnitGainedArmor trigger fires before the
    /// CantGainArmor check, so it can run while the armor value stays unchanged.
    /// </summary>
    private static void ChangeArmor(ControllerUnit controllerUnit, int amount, ControllerUnit attackingUnit, MetaManagerBattleScene data)
    {
        //Extra armor, if needed
        amount = controllerUnit.unit.GetExtraAmorWhenArmorIsGained(amount).value;
        
        //Aura
        if (amount > 0 && ManagerBoardInfo.AuraExists(CSUnitData.UnitAura.NoUnitCanGainArmor, data))
        {
            amount = 0;
        }
        
        //Trigger
        if (amount > 0)
        {
            ManagerBattleTriggers.CheckTriggers(
                controllerUnit,
                CCBattleTrigger.Trigger.ThisUnitGainedArmor, data); 
        }
        
        //Can't gain armor
        if (controllerUnit.unit.CantGainArmor())
        {
            return;
        }
        
        //Apply armor gain
        controllerUnit.unit.armor += amount;
        // Negative amounts lower armor but never below 0; the rising text still shows the adjusted
        // amount, not the change actually made.
        controllerUnit.unit.armor = Mathf.Max(controllerUnit.unit.armor, 0);
        controllerUnit.ShowHitPoints(false, data);
        
        //Spawn text
        var armorGainText = data.managerLocalization.GetString("ArmorGain");
        armorGainText = string.Format(armorGainText, (amount));
        data.managerBattleSceneActions.SpawnRisingTextString(
            controllerUnit.gameObject.transform.position,
            armorGainText,
            ManagerBattleSceneActions.HoverTextCondition.Good);
        
        //Check Steam achievement
        if (!controllerUnit.unit.enemy)
        {
            // The achievement receives the unit's armor total after the gain, and only for
            // non-enemy units.
            SteamAchievments.TotalArmor(controllerUnit.unit.armor, data);
        }
    }

    private static void RemoveStatusEffects(ControllerUnit controllerUnit, List<CCStatusEffect> statusEffects, MetaManagerBattleScene data)
    {
        // Each listed effect is removed through the unit controller; a null list would throw in
        // the foreach.
        foreach (var statusEffect in statusEffects)
        {
            controllerUnit.RemoveStatusEffect(statusEffect, data);
        }
    }

    private static void DeathAnimation(int[] damagedUnitPos, ControllerUnit unitController,
        CCActionSequence actionSequence,
        MetaManagerBattleScene data)
    {
        // Chooses the death visuals by the unit's death animation kind; an unknown kind is logged
        // and shows nothing.
        switch (unitController.unit.GetDeathAnimation())
        {
            case CSUnitData.DeathAnimation.Normal:
                UnitDeathAnimation(unitController, actionSequence, data);
                break;
            case CSUnitData.DeathAnimation.Boss:
                BossDeathAnimation(unitController, actionSequence, data);
                break;
            case CSUnitData.DeathAnimation.Abaddon:
                AbaddonDeathAnimation(unitController, actionSequence, data);
                break;
            default:
                ManagerDebug.RecordError($"Trigger {unitController.unit.GetDeathAnimation()} hasn't been integrated!");
                break;
        }
    }

    private static void BossDeathAnimation(ControllerUnit unitController, CCActionSequence actionSequence,
        MetaManagerBattleScene data)
    {
        //Boss death effect
        data.managerUI.controllerBossDeathEffect.SetBossDeathEffect(
            unitController.unit,
            unitController.transform.position,
            data);
        //Disable fast forward button (don't want to skip through boss losing)
        data.managerResources.controllerFastForward.DisableButton();
        //Create prefabs
        var prefab = Resources.Load("Prefabs/Animations/Smoke") as GameObject;
        Instantiate(prefab, unitController.transform.position, Quaternion.identity);
        prefab = Resources.Load("Prefabs/Animations/ParticlesBloodBig") as GameObject;
        Instantiate(prefab, unitController.transform.position, Quaternion.identity);
        ManagerBattleSceneActions.CameraShake(1f, data);
        // Half a second of valueFloat delays the damage sequence's next substep, longer than the
        // 0.1 used for ordinary deaths.
        actionSequence.valueFloat = 0.5f;
    }

    private static void AbaddonDeathAnimation(ControllerUnit unitController, CCActionSequence actionSequence,
        MetaManagerBattleScene data)
    {
        //Disable fast forward button (don't want to skip through boss losing)
        data.managerResources.controllerFastForward.DisableButton();
        //Create prefabs
        var prefab = Resources.Load("Prefabs/Animations/Smoke") as GameObject;
        Instantiate(prefab, unitController.transform.position, Quaternion.identity);
        prefab = Resources.Load("Prefabs/Animations/ParticlesBloodBig") as GameObject;
        Instantiate(prefab, unitController.transform.position, Quaternion.identity);
        ManagerBattleSceneActions.CameraShake(1f, data);
        actionSequence.valueFloat = 0.5f;
        //Combat phase
        prefab = Resources.Load("Prefabs/Animations/AbaddonDeath") as GameObject;
        // Also spawns a dedicated death effect object and passes it the battle data; unlike
        // BossDeathAnimation it does not call SetBossDeathEffect.
        var ani = Instantiate(prefab);
        var aniComponent = ani.GetComponent<AbaddonDeathEffect>();
        aniComponent.SetDeathEffect(data);
    }

    private static void UnitDeathAnimation(ControllerUnit unitController, CCActionSequence actionSequence,
        MetaManagerBattleScene data)
    {
        //Smoke is always played
        var prefab = Resources.Load("Prefabs/Animations/Smoke") as GameObject;
        Instantiate(prefab, unitController.transform.position, Quaternion.identity);
        //Choose the right blood
        var prefabBlood = Resources.Load("Prefabs/Animations/ParticlesBlood") as GameObject;
        var prefabSpirit = Resources.Load("Prefabs/Animations/ParticlesSmoke") as GameObject;
        // Human, Beast, Dwarf, Gnome, Lizardfolk, Elf, Goblin and Monster get blood particles;
        // Undead, Constructed and Plant get smoke particles; Elemental and None get none. The
        // smoke puff above plays in every case.
        switch (unitController.unit.GetUnitType())
        {
            case CSUnitData.UnitType.Human:
                Instantiate(prefabBlood, unitController.transform.position, Quaternion.identity);
                break;
            case CSUnitData.UnitType.Beast:
                Instantiate(prefabBlood, unitController.transform.position, Quaternion.identity);
                break;
            case CSUnitData.UnitType.Dwarf:
                Instantiate(prefabBlood, unitController.transform.position, Quaternion.identity);
                break;
            case CSUnitData.UnitType.Gnome:
                Instantiate(prefabBlood, unitController.transform.position, Quaternion.identity);
                break;
            case CSUnitData.UnitType.Lizardfolk:
                Instantiate(prefabBlood, unitController.transform.position, Quaternion.identity);
                break;
            case CSUnitData.UnitType.Elf:
                Instantiate(prefabBlood, unitController.transform.position, Quaternion.identity);
                break;
            case CSUnitData.UnitType.Goblin:
                Instantiate(prefabBlood, unitController.transform.position, Quaternion.identity);
                break;
            case CSUnitData.UnitType.Monster:
                Instantiate(prefabBlood, unitController.transform.position, Quaternion.identity);
                break;
            case CSUnitData.UnitType.Undead:
                Instantiate(prefabSpirit, unitController.transform.position, Quaternion.identity);
                break;
            case CSUnitData.UnitType.Constructed:
                Instantiate(prefabSpirit, unitController.transform.position, Quaternion.identity);
                break;
            case CSUnitData.UnitType.Plant:
                Instantiate(prefabSpirit, unitController.transform.position, Quaternion.identity);
                break;
            //Currently elementals play nothing
            case CSUnitData.UnitType.Elemental:
                break;
            //Currently "none" play nothing
            case CSUnitData.UnitType.None:
                break;
            default:
                ManagerDebug.RecordError($"{unitController.unit.GetUnitType()} is not handled!");
                break;
        }
        //Add a random trinket where the unit died
        AddDeathTrinket(unitController, data);
        ManagerBattleSceneActions.CameraShake(0.15f, data);
        // A short delay before the damage sequence continues.
        actionSequence.valueFloat = 0.1f;
    }

    /// <summary>
    /// Puts one randomly chosen death sprite on the unit's last tile. It does nothing if the unit
    /// has no death sprites, has no last tile, or the tile already shows a trinket, so the first
    /// death on a tile keeps its sprite.
    /// </summary>
    private static void AddDeathTrinket(ControllerUnit unitController, MetaManagerBattleScene data)
    {
        if (unitController.unit.GetDeathSprites() == null)
        {
            return;
        }
        if (unitController.unit.GetDeathSprites().Count <= 0)
        {
            return;
        }
        if (unitController.GetLastTileOccupied(data) == null)
        {
            return;
        }
        //Already a trinket here
        if (unitController.GetLastTileOccupied(data).spriteTrinket.sprite != null)
        {
            return;
        }
        //Add the trinket
        unitController.GetLastTileOccupied(data).spriteTrinket.sprite = unitController.unit.GetDeathSprites()[data.managerRandom.Range(0, unitController.unit.GetDeathSprites().Count)];
    }

    /// <summary>
    /// A null controller is ignored. Otherwise the unit is flagged dead, moved under the dead-unit
    /// holder and deactivated rather than destroyed.
    /// </summary>
    public static void KillUnit(int[] damagedUnitPos, ControllerUnit unitController, bool unitCanBeRezzed,
        MetaManagerBattleScene data)
    {
        if (unitController == null)
        {
            return;
        }
        unitController.unit.isDead = true;
        unitController.transform.SetParent(
            data.managerGameScene.deadUnitHolder.transform);
        unitController.gameObject.SetActive(false);
        data.boardStats.ChangeNumberOfUnitsThatHaveDied(1);
        //Store status effects at time of death
        foreach (var effect in unitController.unit.statusEffects)
        {
            // Status effects are copied to statusEffectsAtDeath before the non-permanent ones are
            // removed, so on-death checks such as poison still see them.
            unitController.unit.statusEffectsAtDeath.Add(effect);
        }
        //Remove all but permanent status effects
        unitController.RemoveAllNonPermanentStatusEffects(data);
        //Check for summoning
        if (unitCanBeRezzed)
        {
            // The resummon check reads the unit from the tile, so it has to run before the tile's
            // reference is cleared below; it is skipped if the tile holds no unit.
            if (data.tiles[damagedUnitPos[0], damagedUnitPos[1]].unitController != null)
            {
                ManagerBoardInfo.DetermineIfUnitShouldBeResummoned(
                    data.tiles[damagedUnitPos[0], damagedUnitPos[1]].unitController.unit,
                    data);
            }
        }
        //Set controller to null
        if (GridLocation.ValidGridSpace(damagedUnitPos, data))
        {
            // Guarded by ValidGridSpace, so a position outside the board leaves the tiles
            // untouched here.
            data.tiles[damagedUnitPos[0], damagedUnitPos[1]].unitController = null;
        }
        //Remove tile effects on the tile
        if (GridLocation.ValidGridSpace(damagedUnitPos, data))
        {
            // Tile effects are shown again now that no unit stands on the tile.
            data.tiles[damagedUnitPos[0], damagedUnitPos[1]].ShowTileEffect();
        }
    }
    
    private static void RecordThatActingUnitGotKill(ControllerUnit actingUnit, MetaManagerBattleScene data)
    {
        if (actingUnit == null)
        {
            return;
        }
        // Only the player's champion earns the kill objective.
        if (actingUnit.unit.IsChampion() && !actingUnit.unit.enemy)
        {
            data.managerBonusObjectives.KillAnEnemyWithYourHero(true);
        }
    }
    
    //Checks for on death effects
    private static void CastOnDeath(ControllerUnit unitController, ControllerUnit actingUnitController,
        MetaManagerBattleScene data)
    {
        // The dead unit's own OnDeath trigger fires first, then the killer's AfterKill, and then
        // every living unit on the board is checked against this death.
        ManagerBattleTriggers.CheckTriggers(unitController, CCBattleTrigger.Trigger.OnDeath, data);
        //Bonus objective
        if (!unitController.unit.IsChampion() && !unitController.unit.isSummonedUnit && !unitController.unit.enemy)
        {
            // Only an ordinary party member (not the champion, not summoned, not an enemy) fails
            // the no-deaths objective.
            data.managerBonusObjectives.HaveNoPartyMembersDie(false);
        }
        //Bonus objective
        if (unitController.unit.IsUnit(data.managerBonusObjectives.GetSpecificUnit()))
        {
            data.managerBonusObjectives.SpecificUnitDies(true);
            data.managerBonusObjectives.SpecificUnitSurvives(false);
        }
        //Acting unit trigger (eg. gain armor)
        if (actingUnitController != null)
        {
            ManagerBattleTriggers.CheckTriggers(actingUnitController, CCBattleTrigger.Trigger.AfterKill, data);
        }
        //Cast for all friendly, enemy and neutral units
        foreach (var tile in data.tiles)
        {
            if (tile.unitController != null)
            {
                // Dead units still on tiles are skipped; the unit that just died has already been
                // removed from its tile by KillUnit.
                if (tile.unitController.unit.isDead)
                {
                    continue;
                }
                // Sides are judged relative to the dead unit. The opposite side gets
                // OnDeathAnyEnemyUnit, and the same side gets the friendly triggers plus the beast
                // or monster variant matching the dead unit's type. The poisoned and any-unit
                // triggers go to every living unit.
                if (tile.unitController.unit.enemy != unitController.unit.enemy)
                {
                    ManagerBattleTriggers.CheckTriggers(tile.unitController,
                        CCBattleTrigger.Trigger.OnDeathAnyEnemyUnit, data);
                }
                if (tile.unitController.unit.enemy == unitController.unit.enemy)
                {
                    ManagerBattleTriggers.CheckTriggers(tile.unitController,
                        CCBattleTrigger.Trigger.OnDeathAnyFriendlyUnit, data);
                }
                if (tile.unitController.unit.enemy == unitController.unit.enemy && 
                    unitController.unit.GetUnitType() == CSUnitData.UnitType.Beast)
                {
                    ManagerBattleTriggers.CheckTriggers(tile.unitController,
                        CCBattleTrigger.Trigger.OnDeathAnyFriendlyBeast, data);
                }
                if (tile.unitController.unit.enemy == unitController.unit.enemy && 
                    unitController.unit.GetUnitType() == CSUnitData.UnitType.Monster)
                {
                    ManagerBattleTriggers.CheckTriggers(tile.unitController,
                        CCBattleTrigger.Trigger.OnDeathAnyFriendlyMonster, data);
                }
                if (unitController.unit.UnitHasStatusEffectAtDeath(CSStatusEffect.Effect.Poisoned))
                {
                    ManagerBattleTriggers.CheckTriggers(tile.unitController,
                        CCBattleTrigger.Trigger.OnDeathAnyPoisonedUnit, data);
                }
                ManagerBattleTriggers.CheckTriggers(tile.unitController,
                    CCBattleTrigger.Trigger.OnDeathAnyUnit, data);
            }
        }
    }

    private static void LostShieldTrigger(ControllerUnit damagedUnit, MetaManagerBattleScene data)
    {
        if (damagedUnit == null)
        {
            return;
        }
        if (damagedUnit.unit.isDead)
        {
            return;
        }
        // Dead units do not react to losing a shield.
        ManagerBattleTriggers.CheckTriggers(damagedUnit, CCBattleTrigger.Trigger.LosesShield, data);
    }

    private static void HealthWasRecoveredTrigger(ControllerUnit damagedUnit, MetaManagerBattleScene data)
    {
        //End triggers if the player won or lost
        if (data.managerTurn.GetPhase() == ManagerTurn.Phase.Win || data.managerTurn.GetPhase() == ManagerTurn.Phase.Loss)
        {
            return;
        }
        foreach (var tile in data.tiles)
        {
            if (tile.unitController != null)
            {
                if (tile.unitController.unit.hp <= 0)
                {
                    continue;
                }
                // Every unit with hp above 0 on the healed unit's side, the healed unit included,
                // gets OnHealthRecovered.
                if (tile.unitController.unit.enemy == damagedUnit.unit.enemy)
                {
                    ManagerBattleTriggers.CheckTriggers(tile.unitController,
                        CCBattleTrigger.Trigger.OnHealthRecovered, data);
                }
            }
        }
    }
}
