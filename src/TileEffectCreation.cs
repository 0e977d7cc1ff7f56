/*
 * Serializable rule for placing a tile effect: the allowed deploy area, an emptiness requirement,
 * the effect and a tile count.
 */
using UnityEngine;

[System.Serializable]
public class TileEffectCreation 
{
    public TileRestriction tileRestriction;
    public bool tileMustBeEmpty;
    public CSTileEffect tileEffect;
    public int numberOfTile;

    public enum TileRestriction
    {
        AnyDeployArea,
        EnemyDeployArea,
        AlliedDeployArea
    }
}
