/*
 * Holds the references for one attack row, which ControllerUIInfoPanel.ShowAttack fills with text,
 * colours and a type icon.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class ControllerUIInforPanelAttack : MonoBehaviour {

    public TextMeshProUGUI attackTitle; 
    public TextMeshProUGUI attackText; 
    public TextMeshProUGUI attackDamage;
    public ToolTipUIText attackTooltip;
    public Image typeIcon;
    public Sprite attackSprite;
    public Sprite moveSprite; 
}
