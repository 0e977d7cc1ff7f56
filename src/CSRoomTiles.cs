/*
 * Asset fixing a battle grid's layout as two-number int arrays. These cover the grid size, the
 * lower-left corners and sizes of both deploy zones, and the hero, enemy hero and environment
 * positions, plus a list of store item spots. The defaults give an 11 by 7 grid with 2 by 3 zones.
 */
using System.Collections.Generic;
using UnityEngine;

#region Main Script
/// <summary>
/// Used to set specific points on the grid.
/// </summary>
[CreateAssetMenu(fileName = "NewRoomLayout", menuName = "Custom/Room Layout", order = 200)]
public class CSRoomTiles : ScriptableObject
{
    public int[] gridSize = new int[] { 11, 7 };
    public int[] friendlyDeployZoneLowerLeftCorner = new int[] { 1, 1 };
    public int[] enemyDeployZoneLowerLeftCorner = new int[] { 5, 1 };
    public int[] heroDeployPos = new int[] { 1, 2 };
    public int[] enemyHeroDeployPos = new int[] { 7, 1 };
    public int[] environmentPos = new int[] { 4, 2 };
    public List<Position2d> storeItemSpawnLocations = new List<Position2d>();

    public int[] enemyDeployZoneSize = new int[] { 2, 3 };
    /// <summary>
    /// HideInInspector only hides the field; being public, it is still serialized, so it keeps 2 by
    /// 3 unless code changes it.
    /// </summary>
    [HideInInspector]
    public int[] friendlyDeployZoneSize = new int[] { 2, 3 };


}

#endregion

#region Helper Scripts
[System.Serializable]
public class Position2d
{
    public int x;
    public int y;

}

#endregion
