using UnityEngine;

/// <summary>
/// Marks the room object that battle rewards fly out of (ActionEndBattle.SpawnRewards).
/// </summary>
public class ControllerLootSpawner : MonoBehaviour
{
}
