/*
 * Asset for one spell: its ID, icon, attack, cast limit, sound and color. These are held in
 * private serialized fields, so other code can read them only through the getters and never write
 * them.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
#region Main Script

[CreateAssetMenu(fileName = "New Spell", menuName = "Custom/Spell", order = 600)]
public class CSSpellData : ScriptableObject
{
    [SerializeField] private string dataID;
    [SerializeField] private Sprite icon;
    [SerializeField] private CSAttack attack;
    [SerializeField] private int maxCasts;
    [SerializeField] private AudioClip sfx;
    [SerializeField] private SpellColor color;

    public string GetDataID()
    {
        return dataID;
    }

    public Sprite GetSprite()
    {
        return icon;
    }

    public CSAttack GetAttack()
    {
        return attack;
    }

    public AudioClip GetSFX()
    {
        return sfx;
    }

    public int GetMaxCasts()
    {
        return maxCasts;
    }

    public SpellColor GetColor()
    {
        return color;
    }

    /// <summary>
    /// Stored by integer value in assets, so new colors should be appended rather than inserted.
    /// </summary>
    public enum SpellColor
    {
        Red,
        Blue,
        Green,
        Gold,
        Grey,
        Purple,
    }
}

#endregion
#region Helper Scripts



#endregion
