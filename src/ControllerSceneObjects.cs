/*
 * Holds inspector references for a room's background, tiles, trinket sprites, exit buttons and
 * statues; its one method hands the current dungeon room's boss to every statue in bossStatues,
 * and an empty list does nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public class ControllerSceneObjects : MonoBehaviour {
    public CSRoomTiles roomSize;

    [Header ("SPRITE RENDERERS")]
    public SpriteRenderer backGroundSprite;
    public Sprite[] trinkets;
    [Header ("TILES")]
    public Sprite[] battleTiles = new Sprite[1];
    public Sprite[] battleTilesFrontRow = new Sprite[1];
    public Sprite[] surroundingTiles = new Sprite[1];
    [Header ("BUTTONS")]
    public ControllerButtonNextRoom buttonEast;
    public ControllerButtonNextRoom buttonNorth;
    public ControllerButtonNextRoom buttonWest;

    [Header("TRINKETS")]
    public float trinketApperanceRate = 0.1f;

    [Header("STATUES")]
    public bool setHighScoreStatues;
    public ControllerStatues controllerStatues;
    public List<ControllerStatue> bossStatues;

    public void SetBossStatues(MetaManagerBattleScene data)
    {
        var bossUnit = data.managerAreas.GetCurrentDungeonRoom().boss;
        
        foreach (var statue in bossStatues)
        {
            statue.SetBossStatue(bossUnit, data);
        }
    }
}
