/*
 * Fills a tooltip with a description, an optional icon and a stack count: a null icon hides the
 * icon's parent, and the count reads x3 for a stackable count of 3, a bare number for a stackable
 * count of zero or less, and nothing otherwise.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class ControllerUnitInfoPanelTooltip : MonoBehaviour
{
    public TextMeshProUGUI text;
    public Image image;
    public TextMeshProUGUI imageText;

    public void SetPanel(string description, Sprite icon, int count, bool isStackable)
    {
        if (icon == null) {
            image.transform.parent.gameObject.SetActive(false);
        } else {
            this.image.sprite = icon;
        }
        this.text.text = description;

        this.imageText.color = Color.white;
        this.imageText.text = "";
        if (count > 0 & isStackable) {
            this.imageText.text = "x" + count;
        } else if (isStackable) {
            this.imageText.text = count.ToString();
        }
    }
}
