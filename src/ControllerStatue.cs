using UnityEngine;

/// <summary>
/// A statue in a room's scenery that takes the look of a unit.
/// </summary>
public class ControllerStatue : MonoBehaviour
{
    public SpriteRenderer statueSprite;

    /// <summary>
    /// Takes the look of the boss of the current dungeon room.
    /// </summary>
    public void SetBossStatue(CCUnit bossUnit, MetaManagerBattleScene data)
    {
        statueSprite.sprite = bossUnit.GetSprites()[0];
    }
}
