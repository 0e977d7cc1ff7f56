/*
 * Creates board tiles from the Tile prefab: each is placed at the world position of its grid
 * coordinates for a board the size of the given array, parented under the tile holder, given its
 * coordinates and the current entity type, and drawn with fog off, a clear outline, its hazard
 * warning and its tile effect. The battle version also adds a SelectTile component pointing back
 * at the tile and stores the tile in the array.
 */
using UnityEngine;
using UnityEngine.Assertions;

public class GenerateTile : MonoBehaviour
{
    public static ControllerTile CreateTileBattleScene(int i, int j, ControllerTile[,] tiles, GameObject tileHolder, MetaManagerBattleScene data)
    {
        ControllerTile tile = CreateTile(i, j, tiles, tileHolder, data);
        tile.gameObject.AddComponent<SelectTile>().controller = tile;
        // Only this entry point writes the tile into the grid array.
        tiles[i, j] = tile;
        return tile;
    }

    private static ControllerTile CreateTile(int i, int j, ControllerTile[,] tiles, GameObject tileHolder, MetaManagerBattleScene data)
    {
        //Instiate
        Vector3 pos = GridLocation.GridSpaceToWorldSpace(i, j, 0f, new int[]{ tiles.GetLength(0), tiles.GetLength(1) });
        GameObject objClone = GameObject.Instantiate(Resources.Load("Prefabs/Tile")) as GameObject;
        objClone.transform.position = pos;
        objClone.transform.rotation = Quaternion.identity;
        objClone.transform.SetParent(tileHolder.transform);

        ControllerTile controller = objClone.GetComponent<ControllerTile>();
        controller.position = new int[]{ i, j };

        //MapEntity & Hazards
        controller.SetMapEntityType(data.managerAreas.GetCurrentEntity().entityType);

        if (controller == null) { ManagerDebug.RecordError(string.Format("Tile is missing Tile Controller!")); return null; }

        controller.fogOfWar.enabled = false;
        controller.ShowHazardWarning();
        controller.outlineSprite.color = Color.clear;
        controller.ShowTileEffect();

        return controller;
    }
}
