/*
 * Shows a targeted unit's stats, attack, specials, XP and status effects in a UI panel, and later
 * its tooltips. SetPanelInfo clears the old state and arms the Update timers, while
 * SetPanelInfoImmediate fills the panel at once from base values. UpdatePanel runs once the panel
 * timer reaches zero, and ShowToolTips runs once the tooltip timer expires and the panel is
 * current. Tooltips are collected into toolTipTexts through AddToolTip, which merges entries with
 * equal text. They are then sorted and spawned under tooltipHolder. CompareToUnit only recolours
 * texts the panel has already filled.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class ControllerUIInfoPanel : MonoBehaviour {
    public GameObject panelObject;
    public Color activeColor;
    public Color inactiveColor;
    public bool alwaysShowAtMaxHealth;

    [Header("TOP PANEL")]
    public TextMeshProUGUI unitName;
    public TextMeshProUGUI unitType;
    public Image unitImage;
    public TextMeshProUGUI unitHP;
    public Slider unitHPSlider;
    public Image unitEquipmentImage1;
    public Image unitEquipmentImage2;
    public Image unitEquipmentImage3;
    public Sprite emptyEquipmentImage;
    public Sprite noInventorySpotImage;
    public TextMeshProUGUI unitSpeed;

    [Header("ATTACKS")]
    public ControllerUIInforPanelAttack attackUIInfo;

    [Header("SPECIALS")]
    public TextMeshProUGUI unitSpecials;

    [Header("XP / BOUNTY")]
    public GameObject xpObject;
    public List<Image> xpPips;
    public TextMeshProUGUI xpText;
    public Sprite xpOn;
    public Sprite xpOff;

    [Header("TOOLTIPS")]
    public RectTransform tooltipHolder;
    public Sprite armorSprite;
    public Sprite exhaustedSprite;
    public Sprite outOfPositionSprite;
    public Sprite warningSprite;

    public RectTransform statusEffectHolder;

    /// <summary>
    /// Counts down before UpdatePanel runs. Only ClosePanel refills it, so the delay applies after
    /// the panel was closed. While the panel stays open, a new target updates on the next frame.
    /// </summary>
    float timerPanel;
    float timerPanelMax = 0.15f; //how long unit must be targeted before this part of the panel is updated

    /// <summary>
    /// ResetPanel refills this on every new target. It runs down at the same time as timerPanel,
    /// not after it.
    /// </summary>
    float timerToolTip;
    float timerToolTipMax = 1.5f; //how long unit must be targeted before tool tips are updated

    /// <summary>
    /// Gates all of Update. StartTimer sets it and ClosePanel clears it, and SetPanelInfoImmediate
    /// clears it too, so that path never shows tooltips.
    /// </summary>
    bool startPanelTimer;
    bool toolTipsAreShown;
    bool panelIsUpToDate;
    List<ToolTipText> toolTipTexts = new List<ToolTipText>();

    //info needed for panel updates
    ControllerTile tile;
    ControllerTile deployNewTile; //for showing the player what their attack will look like when moving 
    MetaManagerBattleScene data;
    CCUnit displayUnit;

    /// <summary>
    /// When true, HP, speed and attack damage use base values instead of modified ones.
    /// </summary>
    bool justShowBaseValues;

    /// <summary>
    /// The list is replaced before ResetPanel so that tooltips from the last target cannot leak
    /// into the new one. A missing tile or an empty tile closes the panel instead of arming the
    /// timer.
    /// </summary>
    public void SetPanelInfo(ControllerTile _tile, ControllerTile _deployNewTile, MetaManagerBattleScene _data) {
        toolTipTexts = new List<ToolTipText>();
        ResetPanel();

        if (_tile == null) {
            ClosePanel();
            return;
        }

        if(_tile.unitController == null) {
            ClosePanel();
            return;
        }

        justShowBaseValues = false;
        StartTimer(_tile, _deployNewTile, _tile.unitController, _data);
    }

    /// <summary>
    /// Sets the same state StartTimer would, then draws at once with base values. The deployNewTile
    /// field stays null from ResetPanel, so UpdatePanel uses _tile for it.
    /// </summary>
    public void SetPanelInfoImmediate(ControllerTile _tile, CCUnit _displayUnit, MetaManagerBattleScene _data) {
        toolTipTexts = new List<ToolTipText>();
        ResetPanel();

        if(_displayUnit == null) {
            ClosePanel();
            return;
        }

        tile = _tile;
        data = _data;
        displayUnit = _displayUnit;
        justShowBaseValues = true;
        startPanelTimer = false;

        UpdatePanel();
    }

    void StartTimer(ControllerTile _tile, ControllerTile _deployNewTile, ControllerUnit _controllerUnit, MetaManagerBattleScene _data) {
        tile = _tile;
        deployNewTile = _deployNewTile;
        data = _data;
        displayUnit = _controllerUnit.unit;
        startPanelTimer = true;

    }


    /// <summary>
    /// Tooltips wait for both their own timer and panelIsUpToDate. Each step runs once per target
    /// because its flag stays set until ResetPanel.
    /// </summary>
    void Update() {
        if (!startPanelTimer) { return; }

        if(timerPanel > 0) {
            timerPanel -= Time.deltaTime;
        }

        else if(!panelIsUpToDate) {
            UpdatePanel();
        }

        if(timerToolTip > 0) {
            timerToolTip -= Time.deltaTime;
        }

        else if (!toolTipsAreShown && panelIsUpToDate) {
            ShowToolTips();
        }
    }



    void UpdatePanel() {
        // Falls back to the unit's own tile, so ShowAttack previews damage from where the unit
        // stands.
        if(deployNewTile == null) {
            deployNewTile = tile;
        }

        panelObject.SetActive(true);
        ShowUnitInfo();
        ShowAttacksInfo();
        ShowSpecialInfo();
        ShowBountyOrXP();
        ShowStatusEffects();

        panelIsUpToDate = true;
    }

    /// <summary>
    /// Turns each field green where the other unit's value differs, and white where it matches.
    /// Damage for both units is taken on this panel's tile with base values, whatever
    /// justShowBaseValues is. Call it after the panel is filled, because it only changes colours.
    /// </summary>
    public void CompareToUnit(CCUnit otherUnit) {
        if(otherUnit == null || displayUnit == null) { return; }

        //Unit Type
        CompareToUnitChangeStringColor(otherUnit.GetUnitType().ToString(), displayUnit.GetUnitType().ToString(), unitType);

        //speed
        CCStat otherSpeed = otherUnit.GetPriority();
        CCStat thisSpeed = displayUnit.GetPriority();
        CompareToUnitChangeStringColor(otherSpeed.value.ToString(), thisSpeed.value.ToString(), unitSpeed);

        //HP
        CCStat otherMaxHP = otherUnit.GetMaxHP();
        CCStat thisMaxHP = displayUnit.GetMaxHP();
        CompareToUnitChangeStringColor(otherMaxHP.value.ToString(), thisMaxHP.value.ToString(), unitHP);

        //Attack Damage
        CCStat otherAttackDamage = otherUnit.GetCurrentAttack().GetDamage(data, otherUnit, true, tile, true);
        CCStat thisAttackDamage = displayUnit.GetCurrentAttack().GetDamage(data, displayUnit, true, tile, true);
        CompareToUnitChangeStringColor(otherAttackDamage.value.ToString(), thisAttackDamage.value.ToString(), attackUIInfo.attackDamage);

        //Specials
        string otherSpecialsString = FormatText.FormatStatList(otherUnit.GetSpecialTags(), "\n", data.metaManagerAllScenes); 
        string thisSpecialsString = FormatText.FormatStatList(displayUnit.GetSpecialTags(), "\n", data.metaManagerAllScenes);
        CompareToUnitChangeStringColor(otherSpecialsString, thisSpecialsString, unitSpecials);
    }

    void CompareToUnitChangeStringColor(string value1, string value2, TextMeshProUGUI text) {
        if (value1 != value2) {
            text.color = Color.green;
        }
        else {
            text.color = Color.white;
        }
    }


    /// <summary>
    /// The subtitle is built as "[Level N] type [class]". A level of 0 or less drops the prefix,
    /// and an empty class name drops the suffix. God units always get the plain type alone.
    /// </summary>
    void ShowUnitInfo() {
        unitName.text = data.managerLocalization.GetString(displayUnit.GetNameID()).ToUpper();

        int innkeeperLevel = displayUnit.GetInnLevel();
        string levelString = data.managerLocalization.GetString("Level");
        string unitType = data.managerLocalization.GetString(data.managerLocalization.GetUnitTypeLocID(displayUnit.GetUnitType()));
        string classType = data.managerLocalization.GetString(data.managerLocalization.GetClassTypeLocID(displayUnit.GetClassType()));


        string unitTypeSubscript = unitType;
        if(innkeeperLevel > 0) {
            unitTypeSubscript = levelString + " " + innkeeperLevel + " " + unitTypeSubscript;
        }
        if(classType != "") {
            unitTypeSubscript = unitTypeSubscript + " " + classType;
        }

        if(displayUnit.GetUnitType() == CSUnitData.UnitType.God) {
            unitTypeSubscript = unitType;
        }

        this.unitType.text = unitTypeSubscript;
        unitImage.sprite = displayUnit.GetSprites()[0];

        // The current HP stays a raw number while the max is formatted. The slider is the hp/max
        // ratio, for example 3 of 6 gives 0.5.
        string maxHPString = justShowBaseValues ? FormatText.FormatStat(displayUnit.GetMaxHPBaseValue(), true, data.metaManagerAllScenes) : FormatText.FormatStat(displayUnit.GetMaxHP(), true, data.metaManagerAllScenes);
        string hpString = displayUnit.hp.ToString();
        if (alwaysShowAtMaxHealth) {
            unitHP.text = string.Format("{0}/{1}", maxHPString, maxHPString);
            unitHPSlider.value = 1;
        }
        else {
            unitHP.text = string.Format("{0}/{1}", hpString, maxHPString);
            unitHPSlider.value = (1.0f * displayUnit.hp) / displayUnit.GetMaxHP().value;
        }
        unitHP.color = Color.white;


        // Slots at or past GetEquipmentMax show the no-slot sprite, and the rest show the empty
        // sprite. For example, a max of 2 leaves slot 3 as no-slot. Equipped items then overwrite
        // the sprites from slot 1 upward.
        unitEquipmentImage1.sprite = displayUnit.GetEquipmentMax() <= 0 ? noInventorySpotImage : emptyEquipmentImage;
        unitEquipmentImage2.sprite = displayUnit.GetEquipmentMax() <= 1 ? noInventorySpotImage : emptyEquipmentImage;
        unitEquipmentImage3.sprite = displayUnit.GetEquipmentMax() <= 2 ? noInventorySpotImage : emptyEquipmentImage;

        //Sets all equipment icons up
        if (displayUnit.GetEquipment().Count >= 1) {
            unitEquipmentImage1.sprite = displayUnit.GetEquipment()[0].GetEquipmentData().GetSprite();
            unitEquipmentImage1.color = Color.white;
        }

        if (displayUnit.GetEquipment().Count >= 2) {
            unitEquipmentImage2.sprite = displayUnit.GetEquipment()[1].GetEquipmentData().GetSprite();
            unitEquipmentImage2.color = Color.white;
        }

        if (displayUnit.GetEquipment().Count >= 3) {
            unitEquipmentImage3.sprite = displayUnit.GetEquipment()[2].GetEquipmentData().GetSprite();
            unitEquipmentImage3.color = Color.white;
        }


        CCStat speed = justShowBaseValues ? displayUnit.GetPriorityBaseValue() : displayUnit.GetPriority();
        unitSpeed.text = speed.value.ToString();
        unitSpeed.color = FormatStatColor(speed);
    }

    /// <summary>
    /// The active state comes from deployNewTile, so a move preview shows whether the attack would
    /// work from the destination.
    /// </summary>
    void ShowAttacksInfo() {
        // Without a tile the attack renders in the active color.
        bool attackIsActive = true;
        if(deployNewTile != null) {
            attackIsActive = displayUnit.AttackIsActive(deployNewTile);
        }

        ShowAttack(displayUnit.GetCurrentAttack(), attackIsActive, displayUnit.GetAttackLocation(), displayUnit, attackUIInfo, deployNewTile);
    }

    /// <summary>
    /// Damage is worked out on the given tile and coloured good or bad only while the attack is
    /// active. Move and Other attacks then blank the number. A unit that never attacks overrides
    /// everything with a grey "NoAttack" row.
    /// </summary>
    void ShowAttack(CCAttack attack, bool active, CSUnitData.AttackLocation attackLocation, CCUnit attackingUnit, ControllerUIInforPanelAttack panelAttack, ControllerTile deployNewTile) {

        CCStat tileDamage = attack.GetDamage(data, attackingUnit, true, deployNewTile, justShowBaseValues);
        panelAttack.attackTitle.color = (active) ? activeColor : inactiveColor;
        panelAttack.attackDamage.text = tileDamage.value.ToString();
        panelAttack.attackText.color = (active) ? activeColor : inactiveColor;
        panelAttack.attackDamage.color = active ? FormatStatColor(tileDamage) : inactiveColor;
        panelAttack.typeIcon.color = Color.white;
        panelAttack.typeIcon.enabled = true;

        switch (attack.attackType) {
            case CSAttack.AttackType.Attack:
                panelAttack.typeIcon.enabled = true;
                panelAttack.typeIcon.sprite = panelAttack.attackSprite;
                panelAttack.attackText.text = data.managerLocalization.GetString(ManagerLocalization.GetAttackLocationLocID(attackLocation));
                break;
            case CSAttack.AttackType.Move:
                panelAttack.typeIcon.enabled = true;
                panelAttack.attackDamage.text = "";
                panelAttack.attackText.text = data.managerLocalization.GetString("Special_Restless");
                panelAttack.typeIcon.sprite = panelAttack.moveSprite;
                break;
            case CSAttack.AttackType.Other:
                panelAttack.typeIcon.enabled = false;
                panelAttack.attackDamage.text = "";
                panelAttack.attackText.text = "";
                panelAttack.typeIcon.sprite = panelAttack.moveSprite;
                break;
            default:
                ManagerDebug.RecordError(string.Format("Attack type {0} hasn't been integrated!", attack.attackType));
                break;
        }

        if (displayUnit.NeverAttacks()) {
            panelAttack.attackText.text = data.managerLocalization.GetString("NoAttack");
            panelAttack.attackDamage.text = "-";
            panelAttack.attackDamage.color = inactiveColor;
            panelAttack.attackText.color = inactiveColor;
            panelAttack.typeIcon.sprite = panelAttack.attackSprite;
            panelAttack.typeIcon.color = Color.gray;
            panelAttack.typeIcon.enabled = true;
        }
    }

    void ShowSpecialInfo() {
        unitSpecials.text = FormatText.FormatStatList(displayUnit.GetSpecialTags(), "\n", data.metaManagerAllScenes);
        unitSpecials.color = Color.white; 
    }

    /// <summary>
    /// XP is hidden for an enemy during a Battle map entity; any other case shows the XP pips.
    /// </summary>
    void ShowBountyOrXP() {
        bool showBounty = false;
        if(displayUnit.enemy && data.managerAreas.GetCurrentEntity().entityType == CSMapEntity.Type.Battle) { showBounty = true; }

        if(showBounty) {
            ShowBounty();
            return;
        }
        ShowXP();
    }

    /// <summary>
    /// With no unit to level into, the pips are hidden and the max-level label is shown. Otherwise
    /// pip i is on when i &lt; currentXP. For example, currentXP 2 with 4 pips lights the first
    /// two.
    /// </summary>
    void ShowXP() {
        xpObject.gameObject.SetActive(true);

        if(displayUnit.GetLevelsUpInto() == null) {
            xpText.text = string.Format("{0}", data.managerLocalization.GetString("MaxLevel")).ToUpper();
            foreach (Image xpImg in xpPips) {
            xpImg.gameObject.SetActive(false);
            }
            return;
        }

        foreach (Image xpImg in xpPips) {
            xpImg.gameObject.SetActive(true);
        }

        for (int i = 0; i < xpPips.Count; i++) {
            if (i < displayUnit.currentXP) {
                xpPips[i].sprite = xpOn;
                continue;
            }
            xpPips[i].sprite = xpOff;
        }

        xpText.text = string.Format("");
    }

    void ShowBounty() {
        xpObject.gameObject.SetActive(false);
    }

    void ShowStatusEffects() {
        // This searches the whole scene, so every such icon is removed, not just the ones under
        // statusEffectHolder.
        ControllerStatusEffectPanelIcon[] oldIcons = FindObjectsOfType<ControllerStatusEffectPanelIcon>();
        foreach (ControllerStatusEffectPanelIcon oldIcon in oldIcons) {
            Destroy(oldIcon.gameObject);
        }



        //Combine all status effect that have the same effect 
        Dictionary<CSStatusEffect.Effect, GroupedStatusEffect> groupedEffects = new Dictionary<CSStatusEffect.Effect, GroupedStatusEffect>();
        // Effects that share an Effect value become one icon, with their stack sizes summed and
        // the first one's data kept. Stacks of 1 and 2 show as one icon of 3.
        foreach (CCStatusEffect effect in displayUnit.statusEffects) {
            if (groupedEffects.ContainsKey(effect.GetData().GetEffect())) {
                groupedEffects[effect.GetData().GetEffect()].stackSize += effect.GetData().GetStackSize();
                continue;
            }
            groupedEffects.Add(effect.GetData().GetEffect(), new GroupedStatusEffect(effect.GetData(), effect.GetData().GetStackSize()));
        }

        //Add in all status effect icon objects
        GameObject panelPf = Resources.Load("Prefabs/UI/StatusEffectPanelIcon") as GameObject;
        foreach (KeyValuePair<CSStatusEffect.Effect, GroupedStatusEffect> pair in groupedEffects) {
            GameObject icon = Instantiate(panelPf);
            icon.GetComponent<ControllerStatusEffectPanelIcon>().SetPanel(pair.Value.statusEffect, pair.Value.stackSize);
            icon.transform.SetParent(statusEffectHolder.transform, false);
        }

        // This forces the holder to lay out the new icons now instead of on the next layout pass.
        LayoutRebuilder.ForceRebuildLayoutImmediate(statusEffectHolder.GetComponent<RectTransform>());
    }
   
    /// <summary>
    /// The Add steps only fill toolTipTexts. Nothing is spawned until the sort, which orders
    /// entries by ToolTipText's own comparison. Each distinct text then becomes one prefab under
    /// tooltipHolder.
    /// </summary>
    void ShowToolTips() {
        DestroyOldTooltips();
        AddMiscToolTips();
        AddTriggerToolTips();
        AddSpecialToolTips();
        AddEquipmentToolTip();
        AddStatusEffectToolTips();


        //Loop throuh tooltips and if they are the same strings, combine them
        toolTipTexts.Sort();
        List<string> alreadyUsedStrings = new List<string>();
        foreach (ToolTipText toolTip in toolTipTexts) {
            if (!alreadyUsedStrings.Contains(toolTip.text)) {
                GameObject toolTipPanel = Instantiate(Resources.Load("Prefabs/UI/UnitInfoPanelTooltip") as GameObject);
                toolTipPanel.transform.SetParent(tooltipHolder.transform);
                toolTipPanel.GetComponent<ControllerUnitInfoPanelTooltip>().SetPanel(toolTip.text, toolTip.icon, toolTip.count, toolTip.isStackable);
                alreadyUsedStrings.Add(toolTip.text);
            }
        }

        LayoutRebuilder.ForceRebuildLayoutImmediate(tooltipHolder);

        toolTipsAreShown = true;
    }

    /// <summary>
    /// Destroy waits until the end of the frame, so each tooltip is deactivated first to hide it at
    /// once. This reaches every tooltip in the scene.
    /// </summary>
    void DestroyOldTooltips() {
        ControllerUnitInfoPanelTooltip[] oldTooltips = FindObjectsOfType<ControllerUnitInfoPanelTooltip>();
        foreach (ControllerUnitInfoPanelTooltip oldTooltip in oldTooltips) {
            oldTooltip.gameObject.SetActive(false);
            Destroy(oldTooltip.gameObject);
        }
    }

    /// <summary>
    /// The priorities set the sort rank. Armor passes the armor value as its count and is
    /// stackable. Out-of-position and hazard warnings need the unit's tile and a Battle map entity,
    /// and without a tile only the first four checks run.
    /// </summary>
    void AddMiscToolTips() {

        ControllerTile unitTile = displayUnit.GetTile(data.tiles);

        //Armor
        if(displayUnit.armor > 0) {
            AddToolTip(armorSprite, data.managerLocalization.GetString("Armor_TT"), 4, displayUnit.armor, true);
        }

        //Exhaustion
        if (displayUnit.CantBeExhausted()) {
            AddToolTip(null, data.managerLocalization.GetString("Special_Inexhaustible_ToolTip"), 4);
        }

        //Champion/hero
        if (displayUnit.IsChampion()) {
            AddToolTip(null, data.managerLocalization.GetString("Hero_TT"), 0);
        }

        //Other Status Effect Tooltips
        if (displayUnit.IsExhausted(data)) {
            AddToolTip(exhaustedSprite, data.managerLocalization.GetString("Exhausted_TT"), 2, 0, false);
        }

        if (unitTile == null) {
            return;
        }

        if (!displayUnit.AttackIsActive(unitTile) && (data.managerAreas.GetCurrentEntity().entityType == CSMapEntity.Type.Battle)) {
            AddToolTip(outOfPositionSprite, data.managerLocalization.GetString("OutOfPosition_TT"), 2, 0, false);
        }

        if (unitTile.GetTileEffect() != null) {
            if (unitTile.IsHazardTile() && (data.managerAreas.GetCurrentEntity().entityType == CSMapEntity.Type.Battle)) {
                AddToolTip(warningSprite, data.managerLocalization.GetString(unitTile.GetTileEffect().hazardDescriptionLocID), 2, 0, false);
            }
        }
    }

    /// <summary>
    /// One special tag can yield several loc IDs from its valueString. Each becomes its own
    /// priority-1 tooltip.
    /// </summary>
    void AddTriggerToolTips() {
        foreach (CCStat trigger in displayUnit.GetSpecialTags()) {
            List<string> triggerLocIDs = data.managerLocalization.GetToolTipLocIDsFromString(trigger.valueString);
            foreach (string triggerLocID in triggerLocIDs) {
                AddToolTip(null, data.managerLocalization.GetString(triggerLocID), 1);
            }
        }
    }

    /// <summary>
    /// A tag gets a tooltip only if a "&lt;tag&gt;_TT" string exists, so tags without one add
    /// nothing.
    /// </summary>
    void AddSpecialToolTips() {
        foreach(CCStat special in displayUnit.GetSpecialTags()) {
            string locID = special.valueString + "_TT";
            if (data.managerLocalization.StringExists(locID)) {
                AddToolTip(null, data.managerLocalization.GetString(locID), 2);
            }
        }
    }

    void AddEquipmentToolTip() {
        foreach(CCEquipment equipment in displayUnit.GetEquipment()) {
            //add in the standard tooltip info
            string nameLocString = data.managerLocalization.GetString(equipment.GetEquipmentData().GetLocID());
            string extraInfoString = equipment.GetEquipmentData().GetEquipmentInfoString(data.metaManagerAllScenes);
            // The item name is shown uppercased and coloured, with its info text on the next line.
            string fullString = string.Format("<color=#FDCA6E>{0}</color>\n{1}", nameLocString.ToUpper(), extraInfoString);
            AddToolTip(equipment.GetEquipmentData().GetSprite(), fullString, 3, 0, false);
        }
    }

    /// <summary>
    /// Two effects whose tooltip text matches merge in AddToolTip, so their stack sizes add up in
    /// one count.
    /// </summary>
    void AddStatusEffectToolTips() {
        foreach(CCStatusEffect statusEffect in displayUnit.statusEffects) {
            AddToolTip(statusEffect.GetData(), data.managerLocalization.GetString(statusEffect.GetData().GetToolTipLocID()), 4);
        }
    }

    /// <summary>
    /// This maps a status effect to its icon, stack size and stackable flag. A null effect gives a
    /// plain entry with a count of 0.
    /// </summary>
    void AddToolTip(CSStatusEffect statusEffect, string text, int priority) {
        if(statusEffect == null) {
            AddToolTip(null, text, priority, 0, false);
            return;
        }
        AddToolTip(statusEffect.GetSprite(), text, priority, statusEffect.GetStackSize(), statusEffect.IsStackable());
    }

    /// <summary>
    /// Entries are keyed by their exact text. Merging adds stackSize to count, keeps the higher
    /// priority, keeps the latest non-null icon, and sets isStackable once any caller passes true.
    /// For example, priority 2 merged with 4 becomes 4.
    /// </summary>
    void AddToolTip(Sprite icon, string text, int priority, int stackSize, bool isStackable) {
        ToolTipText toolTipTextFound = null;
        //Check if the text already exists in the tooltiptexts
        foreach(ToolTipText toolTipText in toolTipTexts) {
            if(toolTipText.text == text) {
                toolTipTextFound = toolTipText;
                break;
            }
        }

        //If it doesn't exist, create a new tooltiptext
        if(toolTipTextFound == null) {
            toolTipTextFound = new ToolTipText(icon, text, priority);
            toolTipTexts.Add(toolTipTextFound);
        }

        //Add the count of the statis effects stack size, regardless if it is stackable or not
        toolTipTextFound.count += stackSize;

        //If the new priority is higher, update it
        if(priority > toolTipTextFound.priority) {
            toolTipTextFound.priority = priority;
        }

        if(icon != null) {
            toolTipTextFound.icon = icon;
        }

        if (isStackable) {
            toolTipTextFound.isStackable = isStackable;
        }
    }


    /// <summary>
    /// isGood is checked first, so a stat flagged both good and bad shows green.
    /// </summary>
    Color FormatStatColor(CCStat stat) {
        if(stat.isGood) {
            return Color.green;
        }
        else if(stat.isBad) {
            return Color.red;
        }
        return Color.white;
    }

    /// <summary>
    /// Refilling timerPanel here is what makes the next SetPanelInfo wait before drawing.
    /// </summary>
    void ClosePanel() {
        timerPanel = timerPanelMax;
        startPanelTimer = false;
        panelObject.SetActive(false);
        
    }

    /// <summary>
    /// This does not touch timerPanel, so the panel delay carries on across targets until
    /// ClosePanel runs.
    /// </summary>
    void ResetPanel() {
        DestroyOldTooltips();
        toolTipsAreShown = false;
        timerToolTip = timerToolTipMax;
        tile = null;
        deployNewTile = null;
        displayUnit = null;
        panelIsUpToDate = false; 
    }
}
