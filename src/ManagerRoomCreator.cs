using UnityEngine;
using UnityEngine.UI;

public class ManagerRoomCreator : MonoBehaviour
{
    /// <summary>
    /// Lays out every tile of the current room in one pass, marking deploy zones, rows and
    /// off-field tiles before choosing sprites, because sprite and trinket choice read those flags.
    /// </summary>
    public static void CreateRoom(MetaManagerBattleScene data)
    {
        /// Step one: create the tiles
        /// 1: CSRoomTiles contains the sizes and locations of all the deployment zones for a room
        ///     - These are replacable using scriptable objects for each new area, 
        ///     - Randomization of tiles can happen before the tiles have been generated (not sure yet)
        CSRoomTiles roomTiles = data.managerAreas.GetCurrentEntity().GetRoomSize();
        /// 2: Create a new ControllerTile[,] for the room (2d)
        ///     - 2D is easier to access,
        ///     - Room health can be done with a 1d list, which is passed in during RoomPlaceholderSetup
        ///     - No need to change room size, within a battle
        data.tiles = new ControllerTile[roomTiles.gridSize[0], roomTiles.gridSize[1]];
        /// 3: Create the tileset
        ///     - The object holds the possible sprites for eveyr tile,
        ///     - We can make it randomly change graphics every battle with eaze
        ///     - Each zone has set sprites
        ///         - FrontRow for the battle tile
        ControllerSceneObjects tileSprites = data.managerAreas.GetCurrentEntity().GetControllerSceneObjects();
        int[] friendlyDeployZoneLowerLeftCorner = roomTiles.friendlyDeployZoneLowerLeftCorner;
        int[] friendlyDeployZoneSize = roomTiles.friendlyDeployZoneSize;
        int[] enemyDeployZoneLowerLeftCorner = roomTiles.enemyDeployZoneLowerLeftCorner;
        int[] enemyDeployZoneSize = roomTiles.enemyDeployZoneSize;

        // With zero no tile is marked off the field; a value of 1 would mark column 0 and the last
        // column, e.g. columns 0 and 9 on a 10-wide grid.
        int _wallsLengthAroundField = 0; /// The housed room has an invisible perimeter of invalid battle tiles

        for (int i = 0; i < roomTiles.gridSize[0]; i++)
        {
            for (int j = 0; j < roomTiles.gridSize[1]; j++)
            {
                ControllerTile tile = GenerateTile.CreateTileBattleScene(i, j, data.tiles, data.managerGameScene.tileHolder, data);
                /// Assign tile locations

                // Friendly deploy zone
                if (i >= friendlyDeployZoneLowerLeftCorner[0] && i < friendlyDeployZoneLowerLeftCorner[0] + friendlyDeployZoneSize[0] &&
                    j >= friendlyDeployZoneLowerLeftCorner[1] && j < friendlyDeployZoneLowerLeftCorner[1] + friendlyDeployZoneSize[1])
                {
                    // The zone bounds are half-open: a corner of {2,1} and size {3,3} covers x
                    // 2..4 and y 1..3.
                    tile.SetFriendlyDeployArea();
                }

                // Enemy deploy zone
                if (i >= enemyDeployZoneLowerLeftCorner[0] && i < enemyDeployZoneLowerLeftCorner[0] + enemyDeployZoneSize[0] &&
                    j >= enemyDeployZoneLowerLeftCorner[1] && j < enemyDeployZoneLowerLeftCorner[1] + enemyDeployZoneSize[1])
                {
                    tile.SetEnemyDeployArea();
                }
                
                // Friendly fighter deploy zone
                if (i == friendlyDeployZoneLowerLeftCorner[0] - 1 &&
                    j >= friendlyDeployZoneLowerLeftCorner[1] && j < friendlyDeployZoneLowerLeftCorner[1] + friendlyDeployZoneSize[1])
                {
                    // The column just left of the friendly zone is the hero column; with a zone
                    // corner x of 0 the test needs x -1 and no tile matches.
                    tile.SetFriendlyHeroDeployArea();
                    tile.isBackRow = true;
                }
                /// I grab the tile one space outside of the enemy deploy zone to be the fighter deploy tile that is on the battlefield
                if (i == enemyDeployZoneLowerLeftCorner[0] + enemyDeployZoneSize[0] &&
                    j >= enemyDeployZoneLowerLeftCorner[1] && j < enemyDeployZoneLowerLeftCorner[1] + enemyDeployZoneSize[1])
                {
                    // The column just right of the enemy zone is used, so a zone that touches the
                    // grid's right edge leaves no enemy hero column.
                    tile.SetEnemyHeroDeployArea();
                    tile.isBackRow = true;
                }
                if (i < _wallsLengthAroundField || i >= roomTiles.gridSize[0] - _wallsLengthAroundField)
                {
                    tile.isNotOnField = true;
                }

                /// Set up for Enemy, friendly deploy values
                if (tile.IsFriendlyDeployArea() || tile.IsEnemyDeployArea())
                {
                    // Both deploy zones are valid unit space; tiles outside them, including the
                    // hero columns, are not set here.
                    tile.SetValidUnitSpace();
                }
                if (tile.IsFriendlyDeployArea() || tile.IsEnemyDeployArea())
                {
                    tile.SetValidUnitSpace();
                }
                /// FRONT ROW
                if (i == (friendlyDeployZoneLowerLeftCorner[0] + friendlyDeployZoneSize[0] - 1) && tile.IsFriendlyDeployArea())
                {
                    tile.isFrontRow = true;
                }
                /// MIDDLE ROW
                if (i == friendlyDeployZoneLowerLeftCorner[0] && tile.IsFriendlyDeployArea())
                {
                    tile.isMiddleRow = true;
                }
                /// ENEMY FRONT ROW
                if (i == enemyDeployZoneLowerLeftCorner[0] && tile.IsEnemyDeployArea())
                {
                    tile.isFrontRow = true;
                }
                /// ENEMY MIDDLE ROW
                if (i == (enemyDeployZoneLowerLeftCorner[0] + enemyDeployZoneSize[0] - 1) && tile.IsEnemyDeployArea())
                {
                    tile.isMiddleRow = true;
                }

                /// Give tiles sprites and trinkets
                ///     - Apply the sprites to the appropriate tiles
                ///     - Create trinkets and place them on the tile

                /// Set sprites for surrounding tiles and battle tiles
                SetFloorTiles(tile, tileSprites, data);
                /// Clears the walls to show the particles
                tile.spriteWall.sprite = null;
                // Every tile ends with no wall sprite and no wall shadow.
                tile.spriteWallShadow.enabled = false;
                
                /// Set the trinkets
                SetTrinkets(i, j, tile, roomTiles, tileSprites, data);
            }
        }
    }

    /// <summary>
    /// Later checks overwrite earlier ones, so priority is off-field, then front row, then deploy
    /// zone, then surrounding tile; the random draws still run even when overwritten.
    /// </summary>
    static void SetFloorTiles(ControllerTile tile, ControllerSceneObjects tileSprites, MetaManagerBattleScene data)
    {
        // This is the sprite everyone gets.
        tile.spriteFloor.sprite = tileSprites.surroundingTiles[data.managerRandom.Range(0, tileSprites.surroundingTiles.Length)];

        // Everyone in iether deploy zone gets the battle tile. Those tiles may get overwritten later by the front row.
        if (tile.IsEnemyDeployArea() || tile.IsFriendlyDeployArea())
        {
            tile.spriteFloor.sprite = tileSprites.battleTiles[data.managerRandom.Range(0, tileSprites.battleTiles.Length)];
        }

        // The front row gets a battle tile integrating the pedestals
        if (tile.isFrontRow)
        {
            tile.spriteFloor.sprite = tileSprites.battleTilesFrontRow[data.managerRandom.Range(0, tileSprites.battleTilesFrontRow.Length)];
        }

        // Off-field tiles show no floor even if they lie inside a deploy zone.
        if (tile.isNotOnField)
        {
            tile.spriteFloor.sprite = null;
        }
    }

    /// <summary>
    /// Trinkets go only on the top and bottom edge rows, excluding the corner columns and the two
    /// hero deploy tiles.
    /// </summary>
    static void SetTrinkets(int i, int j, ControllerTile tile, CSRoomTiles roomTiles, ControllerSceneObjects tileSprites, MetaManagerBattleScene data)
    {
        // Reset all the trinket sprites 
        tile.spriteTrinket.sprite = null;

        if (tileSprites.trinkets == null)
        {
            return;
        }

        if (tileSprites.trinkets.Length == 0)
        {
            return;
        }

        // Don't place trinkets under the team's fighter's deploy positions
        if (i == roomTiles.heroDeployPos[0] && j == roomTiles.heroDeployPos[1])
        {
            return;
        }
        if (i == roomTiles.enemyHeroDeployPos[0] && j == roomTiles.enemyHeroDeployPos[1])
        {
            return;
        }

        if (i == 0 || i == roomTiles.gridSize[0] - 1)
        {
            return;
        }
        if (j != 0 && j != roomTiles.gridSize[1] - 1)
        {
            return;
        }

        // Unity's float Range is inclusive, so a rate of 0.99 or more always places a trinket and
        // a rate below 0 never does.
        if (Random.Range(0f, 0.99f) > tileSprites.trinketApperanceRate)
        {
            return;
        }

        tile.spriteTrinket.sprite = tileSprites.trinkets[data.managerRandom.Range(0, tileSprites.trinkets.Length)];
    }
}
