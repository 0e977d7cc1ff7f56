using UnityEngine;

/// <summary>
/// An object in a room that a dialogue choice can trigger (ActionDialogue.TriggerObjectOfInterest
/// finds it by idNumber) and that a unit can walk up to. Triggering it awakens it: its triggered
/// object is shown and a sound plays.
/// </summary>
public class ControllerObjectOfInterest : MonoBehaviour
{
    public int idNumber;
    /// <summary>
    /// Hidden by ManagerGameScene when the player comes back to an empty room.
    /// </summary>
    public bool removeIfRoomIsRevisited;
    /// <summary>
    /// Shown when the object is triggered, for example its awakened animation.
    /// </summary>
    public GameObject triggeredObject;

    public void TriggerObject(CCActionSequence actionSequence, MetaManagerBattleScene data)
    {
        triggeredObject.SetActive(true);
        data.managerSound.PlayMagic();
    }
}
