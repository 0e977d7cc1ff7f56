/*
 * Drives the on-board view of one battle unit: it holds the CCUnit it shows and keeps sprites,
 * materials, stat boxes, XP pips and status-effect objects in step with that unit's data. Status
 * effects and equipment are changed through this class, and each such change ends in
 * ShowStatusEffects, which refreshes the effect objects, picks the material and redraws hit points
 * and damage through ResetStats. The battle tile grid on the scene manager is read to find the
 * unit's own tile from its stored position and to fire charge triggers on other units. SetSprites
 * and SetStats expect unit to be assigned first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

#region classes

public class ControllerUnit : MonoBehaviour
{
    public CCUnit unit;
    public CCMapEntity mapEntity;

    public GameObject unitObj;
    public bool mouseIsOver = false;
    public SpriteRenderer unitSpriteRenderer;
    public SpriteOutline spriteOutline;
    public TextMeshPro hitPointsText;
    public GameObject hitPointBox;
    public TextMeshPro costText;
    public GameObject costBox;
    public TextMeshPro armorText;
    public GameObject armorTextBox;
    public TextMeshPro damageText;
    public GameObject damageTextBox;
    public GameObject xpBox;
    public List<ControllerXPPip> xpPips;
    public List<Sprite> sprites = new List<Sprite> {};
    public UnitAnimation anim;

    [Header("StatusEffects")]
    public GameObject buffedObj;
    public SpriteRenderer buffedObjSpriteRenderer;
    public SpriteOutline buffedObjSpriteOutline;
    public SpriteMask spriteMask;
    public GameObject levelUpBackGround;
    public GameObject levelUpEffect;
    public GameObject poisonEffect;
    public GameObject shieldEffect;
    public GameObject confusionEffect;
    public GameObject weakenEffect;
    public GameObject shadow;
    public GameObject statsHolder;

    [Header("Materials")]
    public Material materialRegular;
    public Material materialRed;
    public Material materialYellow;
    public Material materialStunned;
    public Material materialExhausted;

    public UnitAnimation unitAnimation;

    #endregion

    /// <summary>
    /// Orders units by true priority, adding 1 to non-enemy units so that at equal priority an
    /// enemy sorts before a friendly unit: an enemy at 2 against a friendly unit at 2 compares 2
    /// with 3 and returns -1. A null argument, or one with no unit, compares as equal.
    /// </summary>
    public int CompareTo(ControllerUnit compareControllerUnit)
    {
        if (compareControllerUnit == null) { return 0; }
        if (compareControllerUnit.unit == null) { return 0; }
        float thisValue = this.unit.GetTruePriority();
        float argumentValue = compareControllerUnit.unit.GetTruePriority();
        if (!this.unit.enemy) { thisValue += 1f; }
        if (!compareControllerUnit.unit.enemy) { argumentValue += 1f; }
        return thisValue.CompareTo(argumentValue);
    }

    /// <summary>
    /// A unit counts as for sale only when it is an enemy and the current map entity allows
    /// purchases; the cost, hit point and damage displays all check this.
    /// </summary>
    private bool IsForSale(MetaManagerBattleScene meta)
    {
        if (meta.managerAreas.GetCurrentEntity().GetEntityData().ThingsCanBePurchased() && this.unit.enemy) { return true; }
        return false;
    }
    /// <summary>
    /// The XP box is hidden when the unit has no level it grows into. Otherwise each pip whose
    /// index is below currentXP is lit, so with three pips and currentXP 2 the first two are on and
    /// the last is off.
    /// </summary>
    public void ShowXP()
    {
        if (unit.GetLevelsUpInto() == null) {
            HideXP();
            return;
        }
        xpBox.SetActive(true);
        if (xpPips == null) { return; }
        for (int i = 0; i < xpPips.Count; i++) {
            if (i < unit.currentXP) {
                xpPips[i].TurnOn();
            } else {
                xpPips[i].TurnOff();
            }
        }
    }
    public void HideXP()
    {
        xpBox.SetActive(false);
    }
    /// <summary>
    /// Enemy stats sit at +0.4 on x and friendly stats at -0.4; the cost box is filled only while
    /// IsForSale holds.
    /// </summary>
    public void SetStats(MetaManagerBattleScene meta)
    {
        ResetStats(meta);

        if (unit.enemy) {
            statsHolder.transform.localPosition = new Vector3(0.4f, 0, 0);
        } else {
            statsHolder.transform.localPosition = new Vector3(-0.4f, 0, 0);
        }
        if (IsForSale(meta)) {
            costBox.SetActive(true);
            this.costText.text = unit.GetBuyCost(meta).ToString();
        } else {
            costBox.SetActive(false);
        }

        ShowStatusEffects(meta);
    }
    /// <summary>
    /// Appends the unit's sprites and uses the first one for the body, the mask and the buff
    /// overlay, so GetSprites must yield at least one sprite. A material from the unit also
    /// replaces materialRegular, so later calls to UpdateMaterial keep it instead of returning to
    /// the inspector default.
    /// </summary>
    public void SetSprites(MetaManagerBattleScene meta)
    {
        this.sprites.AddRange(unit.GetSprites());

        this.unitSpriteRenderer.sprite = this.sprites[0];
        this.spriteMask.sprite = this.sprites[0];
        this.buffedObj.GetComponent<SpriteRenderer>().sprite = this.sprites[0];

        this.anim.unit = this;
        this.anim.animate = true;
        this.shadow.SetActive(!unit.GetDisableShadow());
        this.unitAnimation.SetAnimation(meta);

        Material mat = unit.GetMaterial();
        if (mat != null) {
            this.unitSpriteRenderer.material = mat;
            this.materialRegular = mat;
        }

        // Non-enemy units are mirrored: both renderers flip on x and the mask is turned 180
        // degrees about y so it still lines up with the flipped sprite.
        if (!unit.enemy) {
            this.unitSpriteRenderer.flipX = true;
            this.buffedObjSpriteRenderer.flipX = true;
            this.spriteMask.transform.rotation = Quaternion.Euler(0, 180, 0);
        } else {
            this.unitSpriteRenderer.flipX = false;
            this.buffedObjSpriteRenderer.flipX = false;
            this.spriteMask.transform.rotation = Quaternion.Euler(0, 0, 0);
        }
    }
    /// <summary>
    /// Both displays take the saved always-show option as their show flag.
    /// </summary>
    public void ResetStats(MetaManagerBattleScene meta)
    {
        ShowHitPoints(meta.managerSave.s.accountData.alwasyShowDamage, meta);
        ShowDamage(meta.managerSave.s.accountData.alwasyShowDamage, meta);
    }
    /// <summary>
    /// The box is forced on when the option is set and the unit is not for sale; otherwise it
    /// appears only if asked for, wounded or armored, and then only while the unit is alive in a
    /// Battle or Empty entity.
    /// </summary>
    public void ShowHitPoints(bool show, MetaManagerBattleScene meta)
    {
        int maxHP = this.unit.GetMaxHP().value;
        int currentHP = this.unit.hp;

        //Set color of Hitpoints depending on current HP
        if (meta.managerSave.s.accountData.alwasyShowDamage && !this.IsForSale(meta)) { //Always Show when option is on
            this.hitPointBox.SetActive(true);
        } else if (show || currentHP < maxHP || unit.armor > 0) { //When option is off, only show when TP is on (map info) or information is important (armor, hp<max)
            if (currentHP > 0 && (meta.managerAreas.GetCurrentEntity().entityType == CSMapEntity.Type.Battle || meta.managerAreas.GetCurrentEntity().entityType == CSMapEntity.Type.Empty)) { //Only show on battle room and cant attack
                this.hitPointBox.SetActive(true);
            } else {
                this.hitPointBox.SetActive(false);
            }
        } else {
            this.hitPointBox.SetActive(false);
        }

        // Wounded units get the bad-value color; full health uses a neutral grey.
        if (currentHP < maxHP) {
            this.hitPointsText.color = ManagerUI.GetColorForModifiedValues(ManagerUI.ValueGoodness.Bad);
        } else {
            this.hitPointsText.color = new Color(0.75f, 0.75f, 0.75f);
        }

        //Set hp text
        this.hitPointsText.text = currentHP.ToString();

        // Armor is appended to the hit point text in smaller grey markup, so 5 hp with 2 armor
        // reads as 5 followed by +2; the separate armor box is kept hidden.
        if (unit.armor > 0) {
            this.hitPointsText.text += string.Format("<size=5.5><color=#ABABAB>+{0}</color></size>", unit.armor);
        }

        this.armorTextBox.SetActive(false);
    }
    public void ShowDamage(bool show, MetaManagerBattleScene meta)
    {
        // Compares the current damage, computed with the unit's own tile, against the attack's
        // base damage: with a base of 3, a current 4 is colored good, 2 bad and 3 grey.
        int damageNow = this.unit.GetCurrentAttack().GetDamage(meta, unit, true, GetLastTileOccupied(meta), false).value;
        int damageBase = this.unit.GetCurrentAttack().GetBaseDamage();

        //Give damage Text Colors
        if (show && !this.IsForSale(meta)) {
            this.damageTextBox.SetActive(true);
        } else {
            this.damageTextBox.SetActive(false);
        }

        if (damageNow < damageBase) {
            this.damageText.color = ManagerUI.GetColorForModifiedValues(ManagerUI.ValueGoodness.Bad);
        } else if (damageNow == damageBase) {
            this.damageText.color = new Color(0.75f, 0.75f, 0.75f);
        } else if (damageNow > damageBase) {
            this.damageText.color = ManagerUI.GetColorForModifiedValues(ManagerUI.ValueGoodness.Good);
        }

        //Set damage text
        this.damageText.text = damageNow.ToString();

        // Units that never attack show a grey dash, overriding the number and color set above.
        if (unit.NeverAttacks()) {
            this.damageText.text = "-";
            this.damageText.color = new Color(0.75f, 0.75f, 0.75f);
        }
    }
    public void HideUnit(bool hide)
    {
        this.unitObj.SetActive(!hide);
    }

    #region Status Effect

    /// <summary>
    /// The marker object and sound come before the immunity check, so an immune unit still shows
    /// both along with the Immune text. A non-stackable effect the unit already has is dropped
    /// silently.
    /// </summary>
    public void AddStatusEffect(CSStatusEffect statusEffectData, string reason, string triggerLocID, MetaManagerBattleScene meta)
    {
        if (unit == null) return;

        //Check if there is any effect
        if (statusEffectData.GetMarkerObject() != null) {
            GameObject spawnedObj = Instantiate(statusEffectData.GetMarkerObject(), unitObj.transform.position, Quaternion.identity) as GameObject;
            spawnedObj.transform.SetParent(unitObj.transform, false);
            spawnedObj.transform.localPosition = Vector3.zero;
        }
        if (statusEffectData.GetSound() != null) {
            meta.managerSound.PlaySFX(statusEffectData.GetSound(), 1f, 1f, 1f);
        }

        //Check for immunity
        if (unit.UnitIsImmuneTo(statusEffectData.GetEffect())) {
            meta.managerBattleSceneActions.SpawnRisingTextString(gameObject.transform.position, meta.managerLocalization.GetString("Immune"), ManagerBattleSceneActions.HoverTextCondition.Neutral);
            return;
        }

        //Check Stackable
        if (this.unit.UnitHasStatus(statusEffectData) && !statusEffectData.IsStackable()  //Check if unit has the effect already and its not stackable
            ) { return; }

        CCStatusEffect ccStatusEffect = new CCStatusEffect(statusEffectData, reason);

        unit.statusEffects.Add(ccStatusEffect);

        ShowStatusEffects(meta);
        ShowStatusEffectText(ccStatusEffect, meta, triggerLocID, true);

        // With the GainsDoubleCharge aura a Charge effect is added a second time as the same
        // instance, so it is counted twice and its text is shown twice.
        if (unit.GetUnitAuras().Contains(CSUnitData.UnitAura.GainsDoubleCharge) && statusEffectData.GetEffect() == CSStatusEffect.Effect.Charge) {
            unit.statusEffects.Add(ccStatusEffect);
            ShowStatusEffectText(ccStatusEffect, meta, triggerLocID, true);
        }

        // A gained Charge fires this unit's own trigger once, then the other-unit trigger on every
        // other unit on the grid, of either side.
        if (statusEffectData.GetEffect() == CSStatusEffect.Effect.Charge) {
            ManagerBattleTriggers.CheckTriggers(this, CCBattleTrigger.Trigger.ThisUnitGainsCharge, meta);
            ControllerTile[,] tiles = meta.tiles;
            int xUpperBounds = tiles.GetUpperBound(0);
            int yUpperBounds = tiles.GetUpperBound(1);
            for (int i = tiles.GetLowerBound(0); i <= xUpperBounds; i++)
            {
                for (int j = tiles.GetLowerBound(1); j <= yUpperBounds; j++)
                {
                    ControllerTile otherTile = tiles[i, j];
                    if (otherTile.unitController == null) { continue; }
                    if (otherTile.unitController == this) { continue; }
                    ManagerBattleTriggers.CheckTriggers(otherTile.unitController, CCBattleTrigger.Trigger.OtherUnitGainsCharge, meta);
                }
            }
        }
    }

    /// <summary>
    /// Replaces the list with an empty one, so every status entry is dropped before the display is
    /// redrawn.
    /// </summary>
    public void RemoveAllNonPermanentStatusEffects(MetaManagerBattleScene meta)
    {
        unit.statusEffects = new List<CCStatusEffect>();
        ShowStatusEffects(meta);
    }

    public void RemoveAllStatusEffectsWithDuration(CSStatusEffect.Duration duration, MetaManagerBattleScene meta)
    {
        bool loseCharge = false;

        // Matches are gathered first and removed afterward, since removing from unit.statusEffects
        // while enumerating it would break the foreach.
        List<CCStatusEffect> statusesToRemove = new List<CCStatusEffect>();
        foreach (CCStatusEffect se in unit.statusEffects) {
            if (se.GetData().GetDuration() == duration) {
                // Effects lasting until after the next attack stay until hasAttacked is set on
                // them.
                if (se.GetData().GetDuration() == CSStatusEffect.Duration.AfterNextAttack) {
                    if (!se.hasAttacked) { continue; }
                }

                statusesToRemove.Add(se);
                if (se.GetData().IsCharge()) { loseCharge = true; }
            }
        }

        foreach (CCStatusEffect statusToRemove in statusesToRemove) {
            RemoveStatusEffect(statusToRemove, meta);
        }
        
        //Surrounding units (external triggers)
        ControllerTile[,] tiles = meta.tiles;
        int xUpperBounds = tiles.GetUpperBound(0);
        int yUpperBounds = tiles.GetUpperBound(1);
        for (int i = tiles.GetLowerBound(0); i <= xUpperBounds; i++)
        {
            for (int j = tiles.GetLowerBound(1); j <= yUpperBounds; j++)
            {
                ControllerTile otherTile = tiles[i, j];
                if (otherTile.unitController == null) { continue; }

                //OtherFriendlyUnitLosesCharge
                if (loseCharge && otherTile.unitController != this && otherTile.unitController.unit.enemy == unit.enemy) {
                    ManagerBattleTriggers.CheckTriggers(otherTile.unitController, CCBattleTrigger.Trigger.OtherFriendlyUnitLosesCharge, meta);
                }
            }
        }
    }

    public void RemoveStatusEffect(CCStatusEffect statusEffect, MetaManagerBattleScene meta)
    {
        if (unit == null) { return; }
        // List.Remove drops only the first matching entry, so a charge added twice under the
        // double-charge aura takes two removals.
        if (!unit.statusEffects.Contains(statusEffect)) { return; }

        unit.statusEffects.Remove(statusEffect);

        ShowStatusEffects(meta);
    }

    public void ShowStatusEffectText(CCStatusEffect statusEffect, MetaManagerBattleScene meta, string triggerLocID, bool isAdded)
    {
        // Builds text of the form Trigger: Name with the trigger label colored; a removal puts a
        // minus sign before the effect name.
        string negativeSign = isAdded ? "" : "-";
        string textString = "";
        CSStatusEffect effectData = statusEffect.GetData();

        //Sometimes we give a string that doesn't exsist because we didn't need it. So we just move on without it.
        if (meta.managerLocalization.StringExists(triggerLocID)) {
            textString = string.Format("<color=#B4B400>{2}</color>: {0}{1}", negativeSign, meta.managerLocalization.GetString(effectData.GetLocID()), meta.managerLocalization.GetString(triggerLocID));
        } else {
            textString = string.Format("{0}{1}", negativeSign, meta.managerLocalization.GetString(effectData.GetLocID()));
        }

        meta.managerBattleSceneActions.SpawnRisingTextString(unitObj.transform.position, textString, effectData.GetColor());
    }

    /// <summary>
    /// Turning the flash off goes through UpdateMaterial rather than straight to materialRegular,
    /// so stunned or exhausted units return to their own look.
    /// </summary>
    public void DamageEffect(bool on, MetaManagerBattleScene meta)
    {
        if (on) {
            this.unitSpriteRenderer.material = this.materialRed;
        } else {
            UpdateMaterial(meta);
        }
    }
    /// <summary>
    /// Every effect object and the material are recomputed from the unit's current state, then hit
    /// points and damage are redrawn.
    /// </summary>
    public void ShowStatusEffects(MetaManagerBattleScene meta)
    {
        ShowStunned();
        ShowBuffed();
        ShowPoison();
        ShowShield();
        ShowConfusion();
        ShowWeaken();
        ShowExhausted(meta);
        UpdateMaterial(meta);
        ResetStats(meta);
    }

    private void UpdateMaterial(MetaManagerBattleScene meta)
    {
        //If unit is exhausted and done attack, we want to show it with a Exhausted Material
        bool isExhausted = false;
        if (unit.IsExhausted(meta)) { isExhausted = true; }
        if (!unit.AttackIsActive(GetLastTileOccupied(meta)) && meta.managerAreas.GetCurrentEntity().entityType == CSMapEntity.Type.Battle) { isExhausted = true; } //So a unit on the map, with no attack show materialExhuasted const

        // Stunned takes precedence over exhausted, which takes precedence over the regular
        // material.
        if (unit.UnitHasStatusEffect(CSStatusEffect.Effect.Stunned)) {
            this.unitSpriteRenderer.material = this.materialStunned;
        } else if (isExhausted) {
            this.unitSpriteRenderer.material = this.materialExhausted;
        } else {
            this.unitSpriteRenderer.material = this.materialRegular;
        }
    }

    private void ShowPoison()
    {
        if (unit.UnitHasStatusEffect(CSStatusEffect.Effect.Poisoned)) {
            poisonEffect.SetActive(true);
        } else {
            poisonEffect.SetActive(false);
        }
    }
    private void ShowShield()
    {
        if (unit.UnitHasStatusEffect(CSStatusEffect.Effect.Shield)) {
            shieldEffect.SetActive(true);
        } else {
            shieldEffect.SetActive(false);
        }
    }
    private void ShowStunned()
    {
        if (unit.UnitHasStatusEffect(CSStatusEffect.Effect.Stunned)) {
            // Stunning freezes the unit's animation rather than showing an extra object.
            anim.frozen = true;
        } else {
            anim.frozen = false;
        }
    }
    private void ShowBuffed()
    {
        // Damage and Charge both show the buff overlay; its outline is rebuilt only while the unit
        // is alive.
        if (unit.UnitHasStatusEffect(CSStatusEffect.Effect.Damage) || unit.UnitHasStatusEffect(CSStatusEffect.Effect.Charge)) {
            buffedObj.SetActive(true);
            if (!unit.isDead) {
                buffedObjSpriteOutline.Regenerate();
            }
        } else {
            buffedObj.SetActive(false);
        }
    }
    private void ShowConfusion()
    {
        if (unit.UnitHasStatusEffect(CSStatusEffect.Effect.Confused)) {
            confusionEffect.SetActive(true);
        } else {
            confusionEffect.SetActive(false);
        }
    }
    private void ShowWeaken()
    {
        if (unit.UnitHasStatusEffect(CSStatusEffect.Effect.Weakened)) {
            weakenEffect.SetActive(true);
        } else {
            weakenEffect.SetActive(false);
        }
    }
    private void ShowExhausted(MetaManagerBattleScene data)
    {
    }

    #endregion

    public void UpdateSpriteOrder()
    {
        // Each row lowers the order by 100 and each column raises it by 10, so position [2, 3]
        // gives -300 + 20 = -280; a unit without a position gets 0.
        int sortingOrder = 0;
        if (unit.unitPosition != null) {
            //This comes from creation of the unit controller
            sortingOrder = (100 * unit.unitPosition[1] * -1) + (10 * unit.unitPosition[0]);
        }
        this.unitSpriteRenderer.sortingOrder = sortingOrder;
    }

    public ControllerTile GetLastTileOccupied(MetaManagerBattleScene data)
    {
        ControllerTile[,] _tiles = data.tiles;
        // Indexes the grid with unit.unitPosition, so that position must be set and inside the
        // grid.
        ControllerTile lastTile = _tiles[unit.unitPosition[0], unit.unitPosition[1]];
        return lastTile;
    }

    public void AddEquipment(CSEquipment _equipment, MetaManagerBattleScene data)
    {
        unit.equipments.Add(new CCEquipment(_equipment));
        
        // Hit points are clamped in case the new equipment lowers max HP.
        unit.hp = Mathf.Min(unit.hp, unit.GetMaxHP().value);
        ShowStatusEffects(data);

        SteamAchievments.AcquireEquipment(_equipment, data);
    }

    public bool HasEquipment(CSEquipment equip)
    {
        foreach (CCEquipment c in unit.equipments) {
            // Matches by reference to the equipment data.
            if (c.GetEquipmentData() == equip) { return true; }
        }
        return false;
    }
    public void RemoveEquipment(CSEquipment equip, MetaManagerBattleScene data)
    {
        CCEquipment equipment =  null;
        // If several entries share the data, the loop keeps the last one, and only that one is
        // removed.
        foreach (CCEquipment c in unit.equipments) {
            if (c.GetEquipmentData() == equip) {
                equipment = c;
            }
        }
        if (equipment == null) { return; }
        unit.equipments.Remove(equipment);

        // Hit points are clamped to the possibly lower max after removal.
        unit.hp = Mathf.Min(unit.hp, unit.GetMaxHP().value);
        ShowStatusEffects(data);
    }

    public void ShowExhaustionHoverText(MetaManagerBattleScene data)
    {
        // Nothing is shown once the turn phase is Win.
        if (unit.IsExhausted(data) && data.managerTurn.GetPhase() != ManagerTurn.Phase.Win) {
            data.managerBattleSceneActions.SpawnRisingTextString(unitObj.transform.position, data.managerLocalization.GetString("Exhausted"), ManagerBattleSceneActions.HoverTextCondition.Bad);
        }
    }
}
