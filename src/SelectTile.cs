using UnityEngine;

/// <summary>
/// Mouse-over input of one tile, added by GenerateTile. Like ManagerDeploy, it finds the tile
/// under the mouse from its grid position. While the mouse is over this tile it reports the tile
/// to ManagerUI every frame; when the mouse leaves the board from this tile it reports null, so
/// the panels and highlights clear. Moving straight onto another tile reports only that tile.
/// </summary>
public class SelectTile : MonoBehaviour
{
    public ControllerTile controller;

    MetaManagerBattleScene data;
    bool mouseIsOver;

    void Start()
    {
        data = FindObjectOfType<MetaManagerBattleScene>();
    }

    void Update()
    {
        int[] gridLocation = GridLocation.MousePositionToGridSpace(data);

        if (gridLocation[0] == controller.position[0] && gridLocation[1] == controller.position[1])
        {
            mouseIsOver = true;
            data.managerUI.HoverBehaviour(controller);
            return;
        }

        if (mouseIsOver)
        {
            mouseIsOver = false;
            if (!GridLocation.ValidGridSpace(gridLocation, data))
            {
                data.managerUI.HoverBehaviour(null);
            }
        }
    }
}
