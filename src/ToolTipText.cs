using System;
using UnityEngine;

/// <summary>
/// One tip of the unit info panel. Tips with the same text are merged into one, adding up count.
/// </summary>
public class ToolTipText : IComparable<ToolTipText>
{
    public Sprite icon;
    public string text;
    public int priority;
    public int count;
    public bool isStackable;

    public ToolTipText(Sprite _icon, string _text, int _priority)
    {
        icon = _icon;
        text = _text;
        priority = _priority;
    }

    /// <summary>
    /// Higher priority sorts first, as units with higher priority act first, so Sort lists status
    /// effects and armor (4) before equipment (3), warnings and specials (2), triggers (1) and the
    /// champion tip (0).
    /// </summary>
    public int CompareTo(ToolTipText other)
    {
        return other.priority.CompareTo(priority);
    }
}
