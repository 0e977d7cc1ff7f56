/*
 * Loads the Equipment prefab from Resources, places it at the world position of the given tile,
 * and gives the equipment data to its controller before setting sprites and buy cost. Null
 * equipment data creates no object and returns null.
 */
using UnityEngine;
using UnityEngine.Assertions;

public class GenerateEquipment : MonoBehaviour
{
    public static ControllerEquipment CreateEquipmentController(ControllerTile tile, CSEquipment equipmentData, MetaManagerBattleScene meta)
    {
        if (equipmentData == null) { return null; }
        Vector3 pos = GridLocation.GridSpaceToWorldSpace(tile.position[0], tile.position[1], tile.position[1], meta);
        GameObject objClone = GameObject.Instantiate(Resources.Load("Prefabs/Equipment")) as GameObject;
        objClone.transform.position = pos;
        objClone.transform.rotation = Quaternion.identity;
        ControllerEquipment equipmentController = objClone.GetComponent<ControllerEquipment>();
        equipmentController.equipment = equipmentData;
        equipmentController.SetSprites();
        equipmentController.SetBuyCost(meta);
        return equipmentController;
    }
}
