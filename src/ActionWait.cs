/*
 * Waits for the action's valueFloat in seconds, scaled by game speed; for example, 1 second at
 * speed 2 ends after about half a second.
 */
using UnityEngine;

public class ActionWait : MonoBehaviour
{
    public static bool WaitFor(CCActionSequence actionSequence, CSAction action, MetaManagerBattleScene data)
    {
        if (actionSequence.substep == 0)
        {
            actionSequence.valueFloat = action.valueFloat;
            actionSequence.substep = 1;
        }

        actionSequence.valueFloat -= Time.deltaTime * data.managerResources.GetSpeed();
        // A strict less-than, so a wait of 0 still takes one call before finishing.
        if (actionSequence.valueFloat < 0)
        {
            return true;
        }

        return false;
    }
}
