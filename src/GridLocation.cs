/*
 * Converts between grid cells, world positions and the mouse, measures cell distances and checks
 * cells against the current room. The overloads that take MetaManagerBattleScene read the grid
 * size from the current area's room and forward to the array versions. The tile checks first
 * confirm the cell is inside the grid and then ask the tile at data.tiles[x, y].
 */
using UnityEngine;

public class GridLocation : MonoBehaviour
{
    public static Vector3 GridSpaceToWorldSpace(int x, int y, float z, MetaManagerBattleScene data)
    {
        int[] gridSize = data.managerAreas.GetCurrentEntity().GetRoomSize().gridSize;
        return GridSpaceToWorldSpace(x, y, z, gridSize);
    }
    /// <summary>
    /// Centers the grid on the world origin: with width 5 the offset is 2, so cell 0 maps to x -2
    /// and cell 4 to x 2. An even width of 4 gives offset 1.5, which puts the cells from -1.5 to
    /// 1.5. z is scaled down by 100, so 50 becomes 0.5.
    /// </summary>
    public static Vector3 GridSpaceToWorldSpace(int x, int y, float z, int[] mapSize)
    {
        Vector3 worldPosition = Vector3.zero;
        float offsetX = (mapSize[0] - 1) / 2f;
        float offsetY = (mapSize[1] - 1) / 2f;
        

        worldPosition.x = x - offsetX;
        worldPosition.y = y - offsetY;

        worldPosition.z = z / 100f;

        return worldPosition;
    }

    public static int[] WorldSpaceToGridSpace(Vector3 position, MetaManagerBattleScene data)
    {
        int[] gridSize = data.managerAreas.GetCurrentEntity().GetRoomSize().gridSize;

        int[] gridPosition = new int[2];
        // Uses half the full size, not (size-1)/2, so a tile's world center lands mid-cell: with
        // width 5, world -2 plus 2.5 gives 0.5, rounded down to 0. Results are not range-checked;
        // pass them through ValidGridSpace.
        float offsetX = gridSize[0] / 2f;
        float offsetY = gridSize[1] / 2f;

        gridPosition[0] = Mathf.FloorToInt(position.x + offsetX);
        gridPosition[1] = Mathf.FloorToInt(position.y + offsetY);

        return gridPosition;
    }

    public static int[] MousePositionToGridSpace(MetaManagerBattleScene data)
    {
        return WorldSpaceToGridSpace(MousePositionToWorldSpace(), data);
    }
    public static Vector3 MousePositionToWorldSpace()
    {
        return Camera.main.ScreenToWorldPoint(Input.mousePosition);
    }



    // Higher is further away (40 is further than 20)
    // Current implementation is the diamond pattern
    public static int GridDistance(ControllerTile tile1, ControllerTile tile2)
    {
        return GridDistance(tile1.position, tile2.position);
    }
    /// <summary>
    /// Sums the row and column gaps: from (0,0) to (2,3) gives 2 + 3 = 5.
    /// </summary>
    public static int GridDistance(int[] pos1, int[] pos2)
    {
        return (Mathf.Abs(pos1[0] - pos2[0]) + Mathf.Abs(pos1[1] - pos2[1]));
    }
    /// <summary>
    /// Takes the larger gap, so a diagonal step costs 1: from (0,0) to (2,3) gives 3.
    /// </summary>
    public static int GridDistanceWithDiagonals(int[] pos1, int[] pos2)
    {
        return (Mathf.Max(Mathf.Abs(pos1[0] - pos2[0]), Mathf.Abs(pos1[1] - pos2[1])));
    }

    public static bool ValidGridSpace(int[] loc, MetaManagerBattleScene data)
    {
        int[] gridSize = data.managerAreas.GetCurrentEntity().GetRoomSize().gridSize;
        return ValidGridSpace(loc, gridSize);
    }
    public static bool ValidGridSpace(int[] loc, int[] mapSize)
    {
        // Rejects null, anything other than two coordinates, and any coordinate below 0 or at or
        // above the grid size; on a 5 by 3 grid, (4,2) passes and (5,0) fails.
        if (loc == null) { return false; }
        if (loc.Length != 2) { return false; }
        if (loc[0] < 0 || loc[1] < 0)
        {
            return false;
        }
        if (loc[0] >= mapSize[0] || loc[1] >= mapSize[1])
        {
            return false;
        }
        return true;
    }

    public static bool ValidUnitSpace(int[] loc, MetaManagerBattleScene data)
    {
        // The range check must run first, because data.tiles is indexed directly and a cell
        // outside the grid would throw.
        if (!ValidGridSpace(loc, data))
        {
            return false;
        }
        return data.tiles[loc[0], loc[1]].IsValidUnitSpace();
    }

    public static bool ValidFrontRowSpace(int[] loc, MetaManagerBattleScene data)
    {
        if (!ValidGridSpace(loc, data))
        {
            return false;
        }
        return data.tiles[loc[0], loc[1]].isFrontRow;
    }

    public static bool ValidDeploySpace(int[] loc, MetaManagerBattleScene data)
    {
        if (!ValidGridSpace(loc, data))
        {
            return false;
        }
        return data.tiles[loc[0], loc[1]].IsFriendlyDeployArea();
    }
    public static bool ValidHeroDeploySpace(int[] loc, MetaManagerBattleScene data)
    {
        if (!ValidGridSpace(loc, data))
        {
            return false;
        }
        return data.tiles[loc[0], loc[1]].IsFriendlyHeroDeployArea();
    }
    public static bool ValidDeploySpaceEnemy(int[] loc, MetaManagerBattleScene data)
    {
        if (!ValidGridSpace(loc, data))
        {
            return false;
        }
        return data.tiles[loc[0], loc[1]].IsEnemyDeployArea();
    }
}
