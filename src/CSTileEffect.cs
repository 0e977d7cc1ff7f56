/*
 * Asset for an effect placed on grid tiles: its kind, whether it counts as a hazard with a
 * description key, the prefab to show and whether it is removed at turn end.
 */
using UnityEngine;

#region Main Script

[CreateAssetMenu(fileName = "NewTileEffect", menuName = "Custom/Tile Effect", order = 213)]
public class CSTileEffect : ScriptableObject
{
    public TileEffect tileEffect;
    public bool isHazard;
    public string hazardDescriptionLocID;
    public GameObject effectObject;

    [Header("TIME LIMIT")]
    public bool destroyAtEndOfTurn;

    public enum TileEffect
    {
        None,
        Spikes,
        NotAValidTile,
        Weakness,
        Volcanic,
        Web,
    }
}

#endregion
#region Helper Scripts



#endregion
