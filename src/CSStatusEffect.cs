/*
 * Asset defining a status effect: its localization and tooltip keys, effect kind, icon, stacking
 * rules, duration, marker prefab, hover text color, battle triggers and sound. The fields are
 * private and serialized, so they are readable only through getters. IsCharge is the one derived
 * query, true only for the Charge effect.
 */
using System.Collections.Generic;
using UnityEngine;

#region Main Script


[CreateAssetMenu(fileName = "NewStatusEffect", menuName = "Custom/Status Effect", order = 30)]
public class CSStatusEffect : ScriptableObject
{
    [SerializeField] private string locID;
    [SerializeField] private string toolTipID;
    [SerializeField] private Effect effect;
    [SerializeField] private Sprite icon;
    /// <summary>
    /// Defaults to 1, while isStackable defaults to false, so a new effect does not stack.
    /// </summary>
    [SerializeField] private int stackSize = 1;
    [SerializeField] private bool isStackable;
    [SerializeField] private Duration duration;
    [SerializeField] private GameObject markerObj;
    /// <summary>
    /// Defaults to Bad, so a new effect uses the Bad hover text condition unless changed.
    /// </summary>
    [SerializeField] private ManagerBattleSceneActions.HoverTextCondition uiColor = ManagerBattleSceneActions.HoverTextCondition.Bad;
    [SerializeField] private List<CCBattleTrigger> battleTriggers = new List<CCBattleTrigger>();
    [SerializeField] private AudioClip sound;

    public string GetLocID()
    {
        return locID;
    }

    public string GetToolTipLocID()
    {
        return toolTipID;
    }
    public Sprite GetSprite()
    {
        return icon;
    }

    public Effect GetEffect()
    {
        return effect;
    }

    public Duration GetDuration()
    {
        return duration;
    }

    public bool IsStackable()
    {
        return isStackable;
    }

    public int GetStackSize()
    {
        return stackSize;
    }

    public bool IsCharge()
    {
        if(effect == Effect.Charge)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public ManagerBattleSceneActions.HoverTextCondition GetColor()
    {
        return uiColor;
    }

    public List<CCBattleTrigger> GetBattleTriggers()
    {
        // Returns the stored list itself, so changes made by a caller change this asset's
        // triggers.
        return battleTriggers;
    }

    public GameObject GetMarkerObject()
    {
        return markerObj;
    }

    public AudioClip GetSound()
    {
        return sound;
    }

    public enum Duration
    {
        EndOfBattle,
        EndOfUnitsTurn,
        AfterNextAttack,
        WouldTakeDamage,
        TookDamage,
    }

    /// <summary>
    /// None comes first, so an unset field reads as no effect; values are stored as integers, so
    /// new ones should be appended.
    /// </summary>
    public enum Effect
    {
        None,
        Stunned,
        Damage,
        Cursed,
        Speed,
        Poisoned,
        Shield,
        Confused,
        Weakened,
        Charge,

    }
}
#endregion
#region Helper Scripts



#endregion
