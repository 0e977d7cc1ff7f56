/*
 * Spawns visual effect prefabs at positions taken from an action sequence: the target tile or the
 * unit on it, the acting unit, a fixed side of the screen, or every cell the damage grid marks as
 * hit. Each public method returns true when its step is finished and false when it needs another
 * call. Missing inputs are logged and answered with true, so a bad step does not hold the
 * sequence. All placements go through the private CreateAnimation, which sets depth and can mirror
 * the sprite. Only the wait-for-completion variant keeps state between calls, using the sequence's
 * substep and effectObj.
 */
using UnityEngine;

public class ActionCreateAnimation : MonoBehaviour
{
    /// <summary>
    /// Uses the unit standing on the target tile when there is one, and falls back to the tile's
    /// own position when the tile is empty.
    /// </summary>
    public static bool CreateAnimationAtTargetActor(CCActionSequence actionSequence, GameObject prefab)
    {
        if (actionSequence.targetTile == null)
        {
            ManagerDebug.RecordError("Missing a target actor (CreateAnimationAtTargetActor)!");
            return true;
        }
        if (prefab == null)
        {
            ManagerDebug.RecordError("Missing prefab (CreateAnimationAtTargetActor)!");
            return true;
        }
        if (actionSequence.targetTile.unitController == null)
        {
            CreateAnimation(actionSequence.targetTile.gameObject.transform.position, prefab);
        }
        else
        {
            CreateAnimation(actionSequence.targetTile.unitController.transform.position, prefab);
        }
        return true;
    }

    public static bool CreateAnimationAtTargetTile(CCActionSequence actionSequence, GameObject prefab)
    {
        if (actionSequence.targetTile == null)
        {
            ManagerDebug.RecordError("Missing a target tile (CreateAnimationAtTargetTile)!");
            return true;
        }
        if (prefab == null)
        {
            ManagerDebug.RecordError("Missing prefab (CreateAnimationAtTargetTile)!");
            return true;
        }
        CreateAnimation(actionSequence.targetTile.transform.position, prefab);
        return true;
    }

    public static bool CreateAnimationAtActor(CCActionSequence actionSequence, GameObject prefab)
    {
        if (actionSequence.actingUnit == null)
        {
            ManagerDebug.RecordError("Missing an actor (CreateAnimationAtActor)!");
            return true;
        }
        if (prefab == null)
        {
            ManagerDebug.RecordError("Missing prefab (CreateAnimationAtActor)!");
            return true;
        }
        // The acting unit's enemy flag is passed as the flip flag, so effects cast by enemies are
        // mirrored horizontally.
        CreateAnimation(actionSequence.actingUnit.transform.position, actionSequence.actingUnit.unit.enemy, prefab);
        return true;
    }

    public static bool CreateAnimationGlobal(CCActionSequence actionSequence, GameObject prefab)
    {
        if (actionSequence.actingUnit == null)
        {
            ManagerDebug.RecordError("Missing an actor (CreateAnimationAtActor)!");
            return true;
        }
        if (prefab == null)
        {
            ManagerDebug.RecordError("Missing prefab (CreateAnimationAtActor)!");
            return true;
        }
        // The position depends only on the actor's side: an enemy actor places the effect at x =
        // -1.75 and any other at x = 1.75, with y at 0 and z replaced later by CreateAnimation.
        Vector3 pos = Vector3.zero;
        if (actionSequence.actingUnit.unit.enemy)
        {
            pos = new Vector3(-1.75f, 0f, 0f);
        }
        else
        {
            pos = new Vector3(1.75f, 0f, 0f);
        }
        CreateAnimation(pos, prefab);
        return true;
    }

    public static bool CreateAnimationAtTargetAndWaitForCompletion(CCActionSequence actionSequence, GameObject prefab)
    {
        if (actionSequence.targetTile == null)
        {
            ManagerDebug.RecordError("Missing a target tile (CreateAnimationAtTargetTile)!");
            return true;
        }
        if (prefab == null)
        {
            ManagerDebug.RecordError("Missing prefab (CreateAnimationAtTargetTile)!");
            return true;
        }
        // Runs across several calls: substep 0 spawns the effect, stores it in effectObj and
        // returns false; substep 1 keeps returning false until the effect object is destroyed,
        // which Unity's overloaded null check reports as null.
        switch (actionSequence.substep)
        {
            case 0:
                actionSequence.effectObj = CreateAnimation(actionSequence.targetTile.transform.position, false, prefab);
                actionSequence.substep += 1;
                return false;
            case 1:
                //Check to see if the effect has finished
                if (actionSequence.effectObj == null)
                {
                    return true;
                }
                return false;
            default:
                return true;
        }
    }

    public static bool CreateAnimationAOE(CCActionSequence actionSequence, GameObject prefab,
        MetaManagerBattleScene data)
    {
        // Indexes data.tiles with the damage grid's indices, so the grid must not be larger than
        // the tile array in either dimension; cells without a tile or not marked damageDone get no
        // effect.
        for (var i = 0; i < actionSequence.damageGrid.GetLength(0); i++)
        {
            for (var j = 0; j < actionSequence.damageGrid.GetLength(1); j++)
            {
                if (data.tiles[i, j] != null && actionSequence.damageGrid[i, j] != null &&
                    actionSequence.damageGrid[i, j].damageDone)
                {
                    CreateAnimation(data.tiles[i, j].transform.position, prefab);
                }
            }
        }
        return true;
    }

    private static void CreateAnimation(Vector3 target, GameObject prefab)
    {
        CreateAnimation(target, false, prefab);
    }

    private static GameObject CreateAnimation(Vector3 target, bool flip, GameObject prefab)
    {
        // z is overwritten to -5 for every effect whatever the caller passed, so all effects share
        // one depth.
        target.z = -5f;
        var effect = Instantiate(prefab, target, Quaternion.identity);
        // Flipping only applies to prefabs with a SpriteRenderer on the root object; other prefabs
        // are spawned unmirrored.
        if (effect.GetComponent<SpriteRenderer>() != null)
        {
            effect.GetComponent<SpriteRenderer>().flipX = flip;
        }
        return effect;
    }
}
