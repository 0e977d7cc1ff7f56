/*
 * Declares an empty MonoBehaviour and DeployEntity, a plain record of what is being deployed: its
 * type and subtype, plus the equipment, index, spell button or tile involved.
 */
using UnityEngine;
using UnityEngine.UI;

public class ManagerChooseAction : MonoBehaviour
{
}

public class DeployEntity
{
    public enum DeployType
    {
        None,
        Unit,
        Equipment,
        Spell,
        Hero
    }

    public enum DeploySubType
    {
        None,
        EquipmentFromTile,
        EquipmentFromUnit
    }
    public DeployEntity.DeployType deployType;

    public DeployEntity.DeploySubType deploySubType;

    public CSEquipment equipment;

    public int equipmentIndex;

    public ControllerSpellButton deployingSpell;

    public ControllerTile deployingTile;
}
