/*
 * Time-driven tile highlighting and end-of-turn cleanup of tile effects. ShowAttackRange works out
 * the acting unit's attack targets once, fades their highlight up quickly and down more slowly,
 * then clears every highlight and outline on the board. RemoveExpiredTileEffects clears only the
 * tile effects flagged to end with the turn.
 */
using UnityEngine;

public class ActionTileEffects : MonoBehaviour
{
    public static bool ShowAttackRange(CCActionSequence actionSequence, MetaManagerBattleScene data)
    {
        switch (actionSequence.substep)
        {
            case 0:
                actionSequence.valueFloat = 0;
                actionSequence.substep++;
                // Targets are measured from the unit's last occupied tile and stored on the
                // sequence so the fade substeps reuse the same set.
                actionSequence.attackRangeTiles = Highlight.GetAttackTargets(actionSequence.actingUnit.GetLastTileOccupied(data),
                    actionSequence.actingUnit, actionSequence.attack, data);
                break;
            case 1:
                // Fades in at 6 units per second scaled by game speed, about 0.17 s at speed 1;
                // the fade out below runs at 4, about 0.25 s.
                actionSequence.valueFloat += Time.deltaTime * 6 * data.managerResources.GetSpeed();
                var colorIncrease = FadeColor(true, actionSequence.valueFloat);
                Highlight.HighlightTiles(actionSequence.attackRangeTiles, colorIncrease, data);
                
                if (actionSequence.valueFloat >= 1)
                {
                    actionSequence.substep++;
                }
                break;
            case 2:
                actionSequence.valueFloat -= Time.deltaTime * 4 * data.managerResources.GetSpeed();
                var colorDecrease = FadeColor(false, actionSequence.valueFloat);
                Highlight.HighlightTiles(actionSequence.attackRangeTiles, colorDecrease, data);
                
                if (actionSequence.valueFloat <= 0)
                {
                    actionSequence.substep++;
                }
                break;
            default:
                // Resets highlights on all tiles, not only the ones lit by this action.
                Highlight.ResetHighlightsAndOutlines(null, null, data.tiles);
                return true;
        }

        return false;
    }

    static Color FadeColor(bool increase, float value)
    {
        Color dim = ManagerUI.GetColor(CSAttack.AttackType.Attack, ManagerUI.ColorBrightness.dim);
        Color bright = ManagerUI.GetColor(CSAttack.AttackType.Attack, ManagerUI.ColorBrightness.bright);
        // Linear blend of the dim and bright attack colors: 0 gives dim, 1 gives bright, 0.5 their
        // average.
        return dim * (1 - value) + (value * bright);
    }

    public static bool RemoveExpiredTileEffects(MetaManagerBattleScene data)
    {
        ControllerTile[,] battleTiles = data.tiles;
        int maxX = battleTiles.GetUpperBound(0);
        int maxY = battleTiles.GetUpperBound(1);

        for (int x = battleTiles.GetLowerBound(0); x <= maxX; x++) {
            for (int y = battleTiles.GetLowerBound(1); y <= maxY; y++) {
                ControllerTile t = battleTiles[x, y];
                
                if (t.GetTileEffect() == null)
                {
                    continue;
                }

                // Effects without destroyAtEndOfTurn stay on the tile.
                if (t.GetTileEffect().destroyAtEndOfTurn)
                {
                    t.RemoveTileEffect();
                }
            }
        }

        return true;
    }
}
