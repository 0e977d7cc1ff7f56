using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// One status effect icon in the unit info panel (Prefabs/UI/StatusEffectPanelIcon). Effects of
/// the same kind arrive grouped, with their stack sizes summed.
/// </summary>
public class ControllerStatusEffectPanelIcon : MonoBehaviour
{
    public Image icon;
    public TextMeshProUGUI stackText;

    /// <summary>
    /// Stackable effects show their stack size next to the icon; others show no number.
    /// </summary>
    public void SetPanel(CSStatusEffect statusEffect, int stackSize)
    {
        icon.sprite = statusEffect.GetSprite();
        stackText.text = "";
        if (statusEffect.IsStackable())
        {
            stackText.text = stackSize.ToString();
        }
    }
}
