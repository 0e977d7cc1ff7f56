/*
 * Asset describing a hazard room: a localization key base, an image, a decoration prefab, tile
 * effects to create and battle triggers. Its title and description keys are built by adding a
 * suffix to locID.
 */
using System.Collections.Generic;
using UnityEngine;

#region Main Script


[CreateAssetMenu(fileName = "NewHazardRoom", menuName = "Custom/Hazard Room", order = 212)]
public class CSHazardRoom : ScriptableObject
{
    [Header("BASICS")]
    public string locID;
    public Sprite image;
    public GameObject decorationObj;

    [Header("CREATE TILE EFFECTS")]
    public List<TileEffectCreation> tileEffects;

    [Header("TRIGGERS")]
    public List<CCBattleTrigger> battleTriggers;

    /// <summary>
    /// With locID "Lava", this returns "Lava_Name".
    /// </summary>
    public string GetTitleLocID()
    {
        return locID + "_Name";
    }

    public string GetDescriptionLocID()
    {
        return locID + "_Desc";
    }

    /// <summary>
    /// Stops at the first Environment trigger. battleTriggers must not be null, because foreach
    /// over a null list throws.
    /// </summary>
    public bool ContainsEnvironmentTrigger()
    {
        foreach (CCBattleTrigger trigger in battleTriggers)
        {
            if (trigger.GetTrigger() == CCBattleTrigger.Trigger.Environment)
            {
                return true;
            }
        }

        return false;
    }
}

#endregion

#region Helper Scripts



#endregion
