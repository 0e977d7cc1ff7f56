/*
 * Experience and level-up handling for battle units. GiveUnitsXP gives 1 XP to each living,
 * non-summoned friendly unit on the grid through GainXP, which shows rising text, adds the amount,
 * and asks the battle actions manager to level the unit once it reaches its maximum.
 * ReplaceUnitWithLeveledUpVersion swaps a unit for its level-up form on the same tile, carrying
 * over equipment, class type and excess XP, then starts LevelUpEffect. LevelUpEffect is driven by
 * substep: it shows an overlay, optionally opens the level-up panel and waits for it to close,
 * then fades the overlay using the alpha stored on its sprite renderers.
 */
using UnityEngine;

public class ActionXP : MonoBehaviour
{
    public static bool GiveUnitsXP(MetaManagerBattleScene data)
    {
        // Every qualifying unit gets this same fixed amount.
        int xpAmount = 1;

        ControllerTile[,] battleTiles = data.tiles;
        int maxX = battleTiles.GetUpperBound(0);
        int maxY = battleTiles.GetUpperBound(1);

        for (int x = battleTiles.GetLowerBound(0); x <= maxX; x++) {
            for (int y = battleTiles.GetLowerBound(1); y <= maxY; y++) {

                ControllerTile t = battleTiles[x, y];

                if (t.unitController == null) {
                    continue;
                }

                if (t.unitController.unit.isDead) {
                    continue;
                }

                // Enemies and summoned units are skipped, so only the player's own recruited units
                // earn XP.
                if (t.unitController.unit.enemy) {
                    continue;
                }

                if (t.unitController.unit.isSummonedUnit) {
                    continue;
                }
                
                GainXP(xpAmount, t.unitController, data);
            }
        }
        
        return true;
    }

    public static void GainXP(int xpAmount, ControllerUnit controllerUnit, MetaManagerBattleScene data)
    {
        if (xpAmount == 0)
        {
            return;
        }
        
        // Skip if null
        if (controllerUnit == null)
        {
            return;
        }
        
        // Skip if ultimate promotion
        if (controllerUnit.unit.GetLevelsUpInto() == null)
        {
            return;
        }

        if (xpAmount == 0)
        {
            return;
        }
        
        ManagerBattleSceneActions.HoverTextCondition condition = ManagerBattleSceneActions.HoverTextCondition.Good;
        // Negative amounts get the Bad text style, but the text below still puts a plus sign in
        // front of the number.
        if (xpAmount < 0)
        {
            condition = ManagerBattleSceneActions.HoverTextCondition.Bad;
        }

        Vector3 pos = GridLocation.GridSpaceToWorldSpace(controllerUnit.unit.unitPosition[0], controllerUnit.unit.unitPosition[1], controllerUnit.unit.unitPosition[1], data);
            string hoverText = $"+{xpAmount} {data.managerLocalization.GetString("XPAmount")}";
            data.managerBattleSceneActions.SpawnRisingTextString(pos, hoverText, condition);
            controllerUnit.unit.currentXP += xpAmount;
        
        // Reaching the maximum exactly counts; 3 of 3 XP triggers the level-up.
        if (controllerUnit.unit.currentXP >= controllerUnit.unit.maxXP)
        {
            // LEVEL UP
            data.managerBattleSceneActions.LevelUpUnit(controllerUnit);
        }
    }

    public static bool ReplaceUnitWithLeveledUpVersion(CCActionSequence actionSequence, MetaManagerBattleScene data)
    {
        if (actionSequence.targetUnit == null)
        {
            ManagerDebug.RecordError($"Missing unit to level (ReplaceUnitWithLeveledUpVersion)!");
            return true;
        }
        
        if (actionSequence.targetUnit.GetLastTileOccupied(data) == null)
        {
            ManagerDebug.RecordError($"Missing unit tile (ReplaceUnitWithLeveledUpVersion)!");
            return true;
        }

        if (actionSequence.targetUnit.unit.GetLevelsUpInto() == null)
        {
            ManagerDebug.RecordError($"Missing unit to level (ReplaceUnitWithLeveledUpVersion)!");
            return true;
        }

        var oldController = actionSequence.targetUnit;
        // The position comes from targetTile, so the sequence needs targetTile set as well as
        // targetUnit.
        var position = actionSequence.targetTile.position;
        // Carry-over is what passes the unit's threshold. For example, 5 XP over 3 leaves 2 for the new form.
        var leftoverXP = oldController.unit.currentXP - oldController.unit.maxXP;
        
        // Remove
        ActionDamage.KillUnit(position, oldController, false, data);

        // Swap for new unit
        ControllerUnit levelledController = GenerateUnit.GenerateUnitForBattleScene(position[0], position[1], oldController.unit.GetLevelsUpInto(), false, false, false, data);

        // Every piece of the old unit's equipment is added again to the new controller from its
        // equipment data.
        foreach (var equipment in oldController.unit.GetEquipment())
        {
            levelledController.AddEquipment(equipment.GetEquipmentData(), data);
        }

        levelledController.unit.ChangeClassType(oldController.unit.GetClassType());
        
        // From here on, actingUnit holds the old form and targetUnit the new one; the level-up
        // panel reads them in that order.
        actionSequence.actingUnit = oldController;
        actionSequence.targetUnit = levelledController;

        LevelUpEffect(actionSequence, false, data);
        
        // Hover text
        Vector3 pos = GridLocation.GridSpaceToWorldSpace(levelledController.unit.unitPosition[0], levelledController.unit.unitPosition[1], levelledController.unit.unitPosition[1], data);
        string hoverText = $"{data.managerLocalization.GetString("LevelUp")}";
        
        data.managerBattleSceneActions.SpawnRisingTextString(pos, hoverText, ManagerBattleSceneActions.HoverTextCondition.Neutral);

        // Excess XP is only granted when the new form can level again; if the carry-over meets the
        // new form's maximum, GainXP starts another level-up.
        if (levelledController.unit.GetLevelsUpInto() != null)
        {
            GainXP(leftoverXP, levelledController, data);
        }
        
        return true;
    }

    public static bool LevelUpEffect(CCActionSequence actionSequence, bool fadeIn, MetaManagerBattleScene data)
    {
        if (actionSequence.targetUnit == null)
        {
            ManagerDebug.RecordError($"Missing unit to level (ReplaceUnitWithLeveledUpVersion)!");
            return true;
        }
        
        // Both colors are read back from the renderers on each call, so the fade's progress lives
        // in the renderers' alpha between calls.
        Color backgroundColor = actionSequence.targetUnit.levelUpBackGround.GetComponent<SpriteRenderer>().color;
        Color spriteColor = actionSequence.targetUnit.levelUpEffect.GetComponent<SpriteRenderer>().color;
        float margin = 0.02f;

        switch (actionSequence.substep) {
            case 0:
                actionSequence.targetUnit.levelUpBackGround.SetActive(true);
                actionSequence.targetUnit.levelUpEffect.SetActive(true);

                // Black background and yellow sprite start 0.02 away from an end: alpha 0.02 to
                // fade in, 0.98 to fade out.
                backgroundColor = Color.black;
                spriteColor = Color.yellow;

                if (fadeIn) {
                    backgroundColor.a = margin;
                    actionSequence.targetUnit.levelUpBackGround.GetComponent<SpriteRenderer>().color = backgroundColor;
                    spriteColor.a = margin;
                    actionSequence.targetUnit.levelUpEffect.GetComponent<SpriteRenderer>().color = spriteColor;
                }
                else {
                    backgroundColor.a = 1f - margin;
                    actionSequence.targetUnit.levelUpBackGround.GetComponent<SpriteRenderer>().color = backgroundColor;
                    spriteColor.a = 1f - margin;
                    actionSequence.targetUnit.levelUpEffect.GetComponent<SpriteRenderer>().color = spriteColor;
                }

                actionSequence.substep++;
                return false;

            case 1:
                if (fadeIn)
                {
                    // Fading in skips the panel substeps and goes straight to the fade.
                    actionSequence.substep = 3;
                    return false;
                }
                
                // Set panel
                data.managerUI.controllerLevelUpPanel.SetInfoPanels(
                    actionSequence.targetTile, 
                    actionSequence.actingUnit, 
                    actionSequence.targetUnit, data);
                
                actionSequence.substep++;
                return false;
            case 2:
                if (data.managerUI.controllerLevelUpPanel.PanelIsClosed())
                {
                    actionSequence.substep++;
                }
                return false;
            case 3:
                // A channel counts as still fading while its alpha is strictly between 0.01 and
                // 0.99. The background fades first, then the sprite, one channel per call.
                if (backgroundColor.a > margin * 0.5f && backgroundColor.a < 1f - margin * 0.5f)
                {
                    if (fadeIn)
                    {
                        backgroundColor.a += Time.deltaTime;
                    }
                    else
                    {
                        // Fading out runs at 2 per second, so 0.98 reaches 0.01 in just under 0.5
                        // s; fading in at 1 per second takes about twice as long.
                        backgroundColor.a += -Time.deltaTime * 2;
                    }
                    actionSequence.targetUnit.levelUpBackGround.GetComponent<SpriteRenderer>().color = backgroundColor;
                }
                else if (spriteColor.a > margin * 0.5f && spriteColor.a < 1f - margin * 0.5f)
                {
                    if (fadeIn)
                    {
                        spriteColor.a += Time.deltaTime;
                    }
                    else
                    {
                        spriteColor.a += -Time.deltaTime * 2;
                    }
                    actionSequence.targetUnit.levelUpEffect.GetComponent<SpriteRenderer>().color = spriteColor;
                }
                else
                {
                    // Both channels are past their thresholds, so the next call returns true.
                    actionSequence.substep++;
                }

                return false;
            default:
                return true;
        }
    }
}
