using UnityEngine;

/// <summary>
/// These are movement actions for characters. This includes both movement between tiles as well as
/// animated jumping but movement on a tile. 
/// MoveActorToHomeTile: Located in ActionMove and used to reset a character back to its home tile
/// MoveTargetToHomeTile: Used to reset an enemy that has moved if an attack is no longer possible
/// TeleportInFrontOfTarget: This causes a character to move instantly to a specific square
/// TeleportToHomeTile: This boject is an instant teleportation so that the action has a valid starting location
/// SlideTargetAwayFromAttacker: This causes the character or object to be pushed away by a small animation
///    it can be used in conjunction with an attack via kickback but it needs a home tile set first
/// ImpactTarget: This creates a small blood particle splatter on on attack in the direction the enemy is being
///    knocked back.
/// MoveActorSin: Moves an actor in a sin wave
/// MoveActorParabola: Moves Actor in a curve
/// </summary>
public class ActionMove : MonoBehaviour {

    #region SPECIAL_MOVEMENT
    // This moves a character or object into a position that is an offset from that object of interest
    /// <summary>
    /// Moves an object to a position that is in front of an object in the scene at an exact point
    /// </summary>
    /// <param name="actionSequence"></param>
    /// <param name="speed"></param>
    /// <param name="tiles"></param>
    /// <returns></returns>
    public static bool MoveActorInFrontOfObjectOfInterest(CCActionSequence actionSequence, float speed, ControllerTile[,] tiles)
    {
        ControllerObjectOfInterest objectOfInterest = FindObjectOfType<ControllerObjectOfInterest>();
        if (actionSequence.actingUnit == null || objectOfInterest == null)
        {
            ManagerDebug.RecordError("Missing an actor or target (MoveActorToTarget)!");
            return true;
        }

        Vector3 targetPos = objectOfInterest.transform.position;
        // The actor stops half a tile to the left of the object, whatever side it comes from.
        targetPos.x -= 0.5f;
        return ActionMove.MoveActor(actionSequence.actingUnit.gameObject, targetPos, speed);
    }

    /// <summary>
    /// Moves an actor to a position that is in front of a target actor directly 
    /// </summary>
    /// <param name="actionSequence"></param>
    /// <param name="speed"></param>
    /// <param name="tiles"></param>
    /// <returns></returns>
    public static bool MoveActorInFrontOfActor(CCActionSequence actionSequence, float speed, ControllerTile[,] tiles)
    {
        if (actionSequence.targetTile == null || actionSequence.actingTile == null)
        {
            ManagerDebug.RecordError("Missing an actor or target (MoveActorToTarget)!");
            return true;
        }
        Vector3 targetPos = PositionInFrontOfTarget(actionSequence, tiles);
        GameObject actorObj = GetGameObjectFromTile(actionSequence.actingTile);
        // A tile holding neither a unit nor equipment ends the step at once.
        if (actorObj == null)
            return true;
        return ActionMove.MoveActor(actorObj, targetPos, speed);
    }

    /// <summary>
    /// This action is the same as MoveActorInFrontOfActor but the movement follows a parabola instead
    /// of a straight line and an added parameter is the height of the parabola
    /// </summary>
    /// <param name="actionSequence"></param>
    /// <param name="height"></param>
    /// <param name="speed"></param>
    /// <param name="tiles"></param>
    /// <returns></returns>
    public static bool MoveActorInFrontOfActorParabola(CCActionSequence actionSequence, float height, float speed, ControllerTile[,] tiles)
    {
        if (actionSequence.targetTile == null || actionSequence.actingTile == null)
        {
            ManagerDebug.RecordError("Missing an actor or target (MoveActorToTarget)!");
            return true;
        }
        Vector3 targetPos = PositionInFrontOfTarget(actionSequence, tiles);
        // The start point is worked out from the tile with its depth value lowered by 5, not from
        // where the object now sits.
        Vector3 startPos = GridLocation.GridSpaceToWorldSpace(actionSequence.actingTile.position[0], actionSequence.actingTile.position[1], actionSequence.actingTile.position[1]-5, new int[] { tiles.GetLength(0), tiles.GetLength(1) });
        GameObject actorObj = GetGameObjectFromTile(actionSequence.actingTile);
        if(actorObj == null)
            return true;
        return ActionMove.MoveActorParabola(actionSequence, actorObj, height, startPos, targetPos, speed);
    }

    private static GameObject GetGameObjectFromTile(ControllerTile tile)
    {
        if (tile == null)
            return null;

        // A unit wins over equipment when a tile holds both.
        if (tile.unitController != null)
            return tile.unitController.gameObject;
        else if (tile.equipmentController != null)
            return tile.equipmentController.gameObject;
        return null;
    }

    private static Vector3 PositionInFrontOfTarget(CCActionSequence actionSequence, ControllerTile[,] tiles)
    {
        Vector3 newPosition = GridLocation.GridSpaceToWorldSpace(actionSequence.targetTile.position[0], 
            actionSequence.targetTile.position[1], actionSequence.targetTile.position[1], 
            new int[] { tiles.GetLength(0), tiles.GetLength(1) });

        int[] actingPosition = actionSequence.actingTile.position;
        int[] targetPosition = actionSequence.targetTile.position;

        // The x axis is checked first, so for a diagonal offset the half-tile shift is on x only;
        // when both tiles match, no shift is made.
        if (actingPosition[0] < targetPosition[0])
        {
            newPosition.x -= .5f;
        }
        else if (actingPosition[0] > targetPosition[0])
        {
            newPosition.x += 0.5f;
        }
        else if (actingPosition[1] < targetPosition[1])
        {
            newPosition.y -= .5f;
        }
        else if (actingPosition[1] > targetPosition[1])
        {
            newPosition.y += .5f;
        }

        return newPosition;
    }
    #endregion

    #region TARGET_BASED_MOVEMENT
    /// <summary>
    /// This causes the actor to move back onto the tile they are occupying
    /// </summary>
    /// <param name="actionSequence"></param>
    /// <param name="speed"></param>
    /// <param name="data"></param>
    /// <returns></returns>
    public static bool MoveActorToHomeTile(CCActionSequence actionSequence, float speed, MetaManagerBattleScene data)
    {
        // Equipment on the acting tile is moved, back onto that tile, only when actingUnit is null.
        Vector3 targetPosition  = actionSequence.actingUnit == null ? actionSequence.actingTile.transform.position : actionSequence.actingUnit.GetLastTileOccupied(data).gameObject.transform.position;
        return ActionMove.MoveActor(actionSequence.actingUnit == null ? actionSequence.actingTile.equipmentController.gameObject : actionSequence.actingUnit.gameObject, targetPosition, speed);
    }

    public static bool MoveTargetToHomeTile(CCActionSequence actionSequence, float speed, MetaManagerBattleScene data)
    {
        if (actionSequence.targetUnit == null)
            return true;

        // Returning true means a target with no known tile is left where it is and the step ends.
        if(actionSequence.targetUnit.GetLastTileOccupied(data) == null)
            return true;

        Vector3 targetPosition = actionSequence.targetUnit.GetLastTileOccupied(data).gameObject.transform.position;
        return ActionMove.MoveActor(actionSequence.targetUnit.gameObject, targetPosition, speed);
    }
    #endregion

    #region UNIVERSAL_MOVEMENT
    public static bool MoveActor(GameObject actorObj, Vector3 target, float speed)
    {
        if (actorObj == null)
            return true;

        // Called once per frame; it moves at most speed × deltaTime and returns true within 0.01
        // units, measured on x and y only.
        Vector3 position = Vector2.MoveTowards(actorObj.transform.position, target, speed * Time.deltaTime);
        actorObj.transform.position = new Vector3(position.x, position.y, actorObj.transform.position.z);

        if (Vector2.Distance(actorObj.transform.position, target) < .01f)
        {
            return true;
        }
        return false;
    }

    public static bool MoveActorSin(CCActionSequence actionSequence, GameObject actorObj, Vector3 start, Vector3 target, float speed)
    {
        // Substep 0 resets the progress stored in valueFloat, so the sequence must start at
        // substep 0.
        if (actionSequence.substep == 0)
        {
            actionSequence.substep++;
            actionSequence.valueFloat = 0;
        }

        // Progress goes from 0 to 1 over 10 / speed seconds, e.g. speed 5 takes 2 seconds.
        actionSequence.valueFloat += Time.deltaTime * speed / 10;
        actionSequence.valueFloat = Mathf.Clamp(actionSequence.valueFloat, 0, 1);
        actorObj.transform.position = ParabolicMotion.Sin(start, target, 0.3f, actionSequence.valueFloat);

        // The step ends when the object is within 0.01 of the target on x and y; if the curve's
        // last point is not the target, it never returns true.
        if (Vector2.Distance(actorObj.transform.position, target) < .01f)
        {
            return true;
        }
        return false;
    }

    public static bool MoveActorParabola(CCActionSequence actionSequence, GameObject actorObj, float height, Vector3 start, Vector3 target, float speed)
    {
        if (actionSequence.substep == 0)
        {
            actionSequence.substep++;
            actionSequence.valueFloat = 0;
        }

        actionSequence.valueFloat += Time.deltaTime * speed / 10;
        actionSequence.valueFloat = Mathf.Clamp(actionSequence.valueFloat, 0, 1);
        actorObj.transform.position = ParabolicMotion.Parabola(start, target, height, actionSequence.valueFloat);

        if (Vector2.Distance(actorObj.transform.position, target) < .01f)
        {
            return true;
        }
        return false;
    }
    #endregion

    #region SPECIAL_FORMS_OF_MOVEMENT
    public static bool TeleportToSquare(CCActionSequence actionSequence, MetaManagerBattleScene data)
    {
        // The occupants of the two tiles are swapped, so moving onto an occupied tile sends that
        // unit back to the acting tile.
        ControllerUnit unitOnTargetTile = actionSequence.targetTile.unitController;
        actionSequence.targetTile.unitController = actionSequence.actingTile.unitController;
        actionSequence.actingTile.unitController = unitOnTargetTile;

        // Each side is moved only when it now holds a unit; an empty tile gets no transform
        // change.
        if (actionSequence.targetTile.unitController != null)
        {
            int[] targetPos = actionSequence.targetTile.position;

            Vector3 newPosition = GridLocation.GridSpaceToWorldSpace(targetPos[0], targetPos[1], targetPos[1], data);
            actionSequence.targetTile.unitController.transform.position = newPosition;
        }

        if (actionSequence.actingTile.unitController != null)
        {
            int[] actingPos = actionSequence.actingTile.position;

            Vector3 newPosition = GridLocation.GridSpaceToWorldSpace(actingPos[0], actingPos[1], actingPos[1], data);
            actionSequence.actingTile.unitController.transform.position = newPosition;
        }
        return true;
    }

    public static bool TeleportInFrontOfTarget(CCActionSequence actionSequence, MetaManagerBattleScene data)
    {
        Vector3 newPosition = PositionInFrontOfTarget(actionSequence, data.tiles);
        actionSequence.actingUnit.gameObject.transform.position = newPosition;
        return true;
    }

    public static bool TeleportToHomeTile(CCActionSequence actionSequence, MetaManagerBattleScene data)
    {
        // The position comes from the unit's own record of its tile, not from actingTile.
        int[] homePos = actionSequence.actingUnit.unit.GetTile(data.tiles).position;
        Vector3 newPosition = GridLocation.GridSpaceToWorldSpace(homePos[0], homePos[1], homePos[1], data);
        actionSequence.actingUnit.gameObject.transform.position = newPosition;
        return true;
    }

    public static bool SlideTargetAwayFromAttacer(CCActionSequence actionSequence, float speed, MetaManagerBattleScene data)
    {
        // A missing unit aborts only at substep 0; later substeps expect both units to still be
        // there.
        if (actionSequence.actingTile.unitController == null || actionSequence.targetTile.unitController == null)
        {
            if (actionSequence.substep == 0)
            {
                ManagerDebug.RecordError("Missing an actor or target (MoveActorToTarget)!");
                return true;
            }
        }
        Vector3 target = GridLocation.GridSpaceToWorldSpace(actionSequence.targetTile.position[0], actionSequence.targetTile.position[1], actionSequence.targetTile.position[1], data);
        int[] pushDirection = ActionMove.CalculatePushDirection(actionSequence.actingTile.position, actionSequence.targetTile.position, data);
        ControllerTile pushTile = ActionMove.CalculatePushTargetTile(actionSequence.actingTile.position, actionSequence.targetTile.position, data);
        switch (actionSequence.substep)         // switch statement helps us keep track of where the action sequence is at
        {
            case 0:         // substep 0 calculates the vectors needed to display impact animation and push the character backwards 0.5 tiles
                // The first shove goes half a tile in the push direction. This target is rebuilt
                // each frame from the start tile, so it stays fixed.
                target += new Vector3(0.5f * pushDirection[0], 0.5f * pushDirection[1], 0f);
                if (ActionMove.MoveActor(actionSequence.targetTile.unitController.gameObject, target, speed))
                    actionSequence.substep = 1;
                break;
            case 1:         // substep one is a check to see the target tile is blank, if it is then we continue to next step
                // The full push needs an empty tile that is in the grid and valid for units;
                // otherwise the target slides back.
                if (pushTile != null && pushTile.unitController == null && pushTile.IsValidUnitSpace())
                    actionSequence.substep = 2;         
                else
                    actionSequence.substep = 3;
                break;
            case 2:         // substep 2 is used to move the target aggressively to the target tile
                // The unit moves one whole tile from its start tile onto pushTile.
                target += new Vector3(pushDirection[0], pushDirection[1], 0f);
                if (ActionMove.MoveActor(actionSequence.targetTile.unitController.gameObject, target, speed))
                {
                    actionSequence.substep = 4;
                    // The home tile changes only after the slide ends, so targetTile keeps the
                    // unit during every earlier substep.
                    ActionChangeUnitData.ChangeHomeTile(actionSequence.targetTile, pushTile, actionSequence.targetUnit);
                }
                break;
            case 3:         // substep 3 is used to pull the target back to its home tile
                // The return slide runs at three quarters of the given speed.
                if (ActionMove.MoveActor(actionSequence.targetTile.unitController.gameObject, target, speed * .75f))
                {
                    actionSequence.substep = 4;
                }
                break;
            default:        // We must return "true," at the end of the action sequence
                return true;
        }
        return false;
    }

    public static bool ImpactTarget(CCActionSequence actionSequence, MetaManagerBattleScene data)
    {
        if (actionSequence.actingTile.unitController == null || actionSequence.targetTile.unitController == null)
        {
            if(actionSequence.substep == 0)
            {
                return true;
            }
        }
        Vector3 target = GridLocation.GridSpaceToWorldSpace(actionSequence.targetTile.position[0], actionSequence.targetTile.position[1], actionSequence.targetTile.position[1], data);
        int[] pushDirection = ActionMove.CalculatePushDirection(actionSequence.actingTile.position, actionSequence.targetTile.position, data);
        target += new Vector3(0.05f * pushDirection[0], 0.05f * pushDirection[1], 0f);
        // Speed grows with distance, so the small 0.05 shove takes about the same time from any
        // start point, e.g. 0.05 units gives speed 1.5.
        float speed = 10 * Vector2.Distance(target, actionSequence.targetTile.unitController.transform.position) + 1;        // the actual speed changes based on the distance the target is being pushed
        // A blood effect spawns on every frame this step runs, not only once.
        Instantiate(Resources.Load("Prefabs/Animations/ParticlesBloodSplatterRight") as GameObject, target, ActionMove.CalculateRotation(actionSequence.actingTile.position, actionSequence.targetTile.position, data));
        if (ActionMove.MoveActor(actionSequence.targetTile.unitController.gameObject, target, speed))
            return true;
        return false;
    }

    public static ControllerTile CalculatePushTargetTile(int[] actorGridPos, int[] targetGridPos, MetaManagerBattleScene data)
    {
        int[] pushDirection = ActionMove.CalculatePushDirection(actorGridPos, targetGridPos, data);
        int[] targetTilePos = new int[] { targetGridPos[0] + pushDirection[0], targetGridPos[1] + pushDirection[1] };

        ControllerTile targetTile = null;
        // Returns null when the push would leave the grid.
        if (GridLocation.ValidGridSpace(targetTilePos, data))
        {
            targetTile = data.tiles[targetTilePos[0], targetTilePos[1]];
        }
        return targetTile;
    }

    public static int[] CalculatePushDirection(int[] actorGridPos, int[] targetGridPos, MetaManagerBattleScene data)
    {
        // When both positions are equal, the direction is (0,0), so the push and shove offsets are
        // zero.
        int[] pushDirection = new int[2];
        if (actorGridPos[0] < targetGridPos[0])
        {
            pushDirection = new int[] { 1, 0 };
        }
        else if (actorGridPos[0] > targetGridPos[0])
        {
            pushDirection = new int[] { -1, 0 };
        }
        else if (actorGridPos[1] < targetGridPos[1])
        {
            pushDirection = new int[] { 0, 1 };
        }
        else if (actorGridPos[1] > targetGridPos[1])
        {
            pushDirection = new int[] { 0, -1 };
        }
        return pushDirection;
    }

    /// <summary>
    /// The rotation follows the push direction: +x 0°, −x 180°, +y 90°, −y 270°, with x checked
    /// first.
    /// </summary>
    public static Quaternion CalculateRotation(int[] actorGridPos, int[] targetGridPos, MetaManagerBattleScene data)
    {
        Quaternion newRotation = Quaternion.identity;
        if (actorGridPos[0] < targetGridPos[0])
        {
            newRotation = Quaternion.identity;
        }
        else if (actorGridPos[0] > targetGridPos[0])
        {
            newRotation = Quaternion.Euler(0, 0, 180);
        }
        else if (actorGridPos[1] < targetGridPos[1])
        {
            newRotation = Quaternion.Euler(0, 0, 90);
        }
        else if (actorGridPos[1] > targetGridPos[1])
        {
            newRotation = Quaternion.Euler(0, 0, 270);
        }
        return newRotation;
    }

    public static bool CompressActor(CCActionSequence actionSequence, MetaManagerBattleScene data)
    {
        return true;
    }



    #endregion

}
