using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Board highlighting: attack-target colours, deploy colours, unit and equipment outlines, tile
/// texts and hiding the unit that is being carried.
/// </summary>
public static class Highlight
{
    /// <summary>
    /// Every tile the attack could target from tile, found as the unit AI finds its candidates
    /// (UnitAI.GetAllPossibleAttacks) but with tile as the attacker's position, so a move can be
    /// previewed.
    /// </summary>
    public static List<ControllerTile> GetAttackTargets(ControllerTile tile, ControllerUnit unit, CCAttack attack, MetaManagerBattleScene data)
    {
        List<ControllerTile> attackTargets = new List<ControllerTile>();
        List<ControllerTile> suitableTiles = ValidateAttack.FindAllTilesWithCorrectTypeAndAlliance(tile, unit, attack, data);

        foreach (ControllerTile targetTile in data.tiles)
        {
            CCAttacking attacking = new CCAttacking(attack.GetLocID(), targetTile, tile, unit, attack);
            if (ValidateAttack.Validate(attacking, data, suitableTiles))
            {
                attackTargets.Add(targetTile);
            }
        }

        return attackTargets;
    }

    public static void HighlightTiles(List<ControllerTile> tiles, Color color, MetaManagerBattleScene data)
    {
        foreach (ControllerTile tile in tiles)
        {
            tile.highlightSprite.color = color;
        }
    }

    /// <summary>
    /// Unless keepOtherHighlights is set, every other highlight is cleared first. An attack that
    /// is not active from tile (out of position) highlights nothing.
    /// </summary>
    public static void HighlightAttackTargets(ControllerTile tile, ControllerUnit unit, CCAttack attack, Color color, bool keepOtherHighlights, MetaManagerBattleScene data)
    {
        if (!keepOtherHighlights)
        {
            HighlightNone(data.tiles);
        }

        if (!unit.unit.AttackIsActive(tile))
        {
            return;
        }

        HighlightTiles(GetAttackTargets(tile, unit, attack, data), color, data);
    }

    public static void HighlightNone(ControllerTile[,] tiles)
    {
        foreach (ControllerTile tile in tiles)
        {
            tile.highlightSprite.color = Color.clear;
        }
    }

    public static void HighlightDeployTile(ControllerTile tile, Color color)
    {
        tile.outlineSprite.color = color;
    }

    public static void ResetHighlightsAndOutlines(ControllerUnit unit, ControllerEquipment equipment, ControllerTile[,] tiles)
    {
        HighlightNone(tiles);
        ClearOutlines(unit, equipment, tiles);
    }

    /// <summary>
    /// Clears the outline of every unit and piece of equipment on the board except the unit and
    /// equipment given (either may be null).
    /// </summary>
    public static void ClearOutlines(ControllerUnit unit, ControllerEquipment equipment, ControllerTile[,] tiles)
    {
        foreach (ControllerTile tile in tiles)
        {
            if (tile.unitController != null && tile.unitController != unit)
            {
                tile.unitController.spriteOutline.Clear();
            }
            if (tile.equipmentController != null && tile.equipmentController != equipment)
            {
                tile.equipmentController.spriteOutline.Clear();
            }
        }
    }

    /// <summary>
    /// Outlines the given unit or equipment and clears every other outline.
    /// </summary>
    public static void OutlineSingleUnit(ControllerUnit unit, ControllerEquipment equipment, ControllerTile[,] tiles)
    {
        ClearOutlines(unit, equipment, tiles);
        if (unit != null)
        {
            unit.spriteOutline.Regenerate();
        }
        if (equipment != null)
        {
            equipment.spriteOutline.Regenerate();
        }
    }

    public static void ClearText(ControllerTile[,] tiles)
    {
        foreach (ControllerTile tile in tiles)
        {
            tile.tileText.text = "";
        }
    }

    public static void ChangeTileText(ControllerTile tile, Color color, string text)
    {
        tile.tileText.color = color;
        tile.tileText.text = text;
    }

    /// <summary>
    /// Hides the unit or equipment on tile, the one being carried, and shows every other one
    /// again; a null tile shows them all.
    /// </summary>
    public static void HideUnit(ControllerTile tile, ControllerTile[,] tiles)
    {
        foreach (ControllerTile otherTile in tiles)
        {
            bool hide = otherTile == tile;
            if (otherTile.unitController != null)
            {
                otherTile.unitController.HideUnit(hide);
            }
            if (otherTile.equipmentController != null)
            {
                otherTile.equipmentController.gameObject.SetActive(!hide);
            }
        }
    }
}
