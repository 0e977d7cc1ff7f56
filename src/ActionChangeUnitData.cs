/*
 * Moves a unit from its tile to an empty target tile as one step of an action sequence. The
 * sequence-level method checks for the acting tile, target tile and unit, flags both tiles with a
 * hazard warning, then calls ChangeHomeTile, which moves ownership between the tiles and updates
 * the unit's position and sprite order.
 */
using UnityEngine;
public class ActionChangeUnitData : MonoBehaviour
{
    public static bool ChangeHomeTileOfActorUnitToTargeTile(CCActionSequence actionSequence, ControllerTile[,] tiles)
    {
        if (actionSequence.actingTile == null)
        {
            ManagerDebug.RecordError(string.Format("Missing an acting tile (ChangeHomeTile)!"));
            return true;
        }

        if (actionSequence.targetTile == null)
        {
            ManagerDebug.RecordError(string.Format("Missing a target tile (ChangeHomeTile)!"));
            return true;
        }

        if (actionSequence.actingUnit == null)
        {
            ManagerDebug.RecordError(string.Format("Missing an acting unit (ChangeHomeTile)!"));
            return true;
        }

        actionSequence.actingTile.ShowHazardWarning();
        actionSequence.targetTile.ShowHazardWarning();

        // Returns true even when the move is refused, so the sequence step ends either way; only a
        // successful move rewrites the sequence's tiles.
        if (!ChangeHomeTile(actionSequence.actingTile, actionSequence.targetTile, actionSequence.actingUnit))
            return true;

        //Virtually updates the data.
        actionSequence.actingTile = actionSequence.targetTile;
        actionSequence.targetTile = null;

        return true;
    }

    public static bool ChangeHomeTile(ControllerTile unitTileToChange, ControllerTile targetTile, ControllerUnit controllerUnit)
    {
        // An occupied target is refused before anything changes, so neither tile nor the unit is
        // modified.
        if (targetTile.unitController != null)
        {
            ManagerDebug.RecordError(string.Format("Target is not empty (ChangeHomeTile)!"));
            return false;
        }

        targetTile.unitController = controllerUnit;
        unitTileToChange.unitController = null;

        controllerUnit.unit.unitPosition = targetTile.position;
        controllerUnit.UpdateSpriteOrder();

        return true;
    }
}
