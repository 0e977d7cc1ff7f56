/*
 * Shows one relic as an icon with a localized tooltip and dims it once the relic has used up its
 * uses.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ControllerRelic : MonoBehaviour
{
    public Image image;
    public ToolTipUIText toolTip;
    private CCEquipment equipment;

    public void SetRelic(CCEquipment relic, MetaManagerBattleScene meta)
    {
        equipment = relic;
        image.sprite = relic.GetEquipmentData().GetSprite();
        string locID = relic.GetEquipmentData().GetLocID();
        string infoString = relic.GetEquipmentData().GetEquipmentInfoString(meta.metaManagerAllScenes);
        toolTip.SetTooltipText(meta.managerLocalization.GetString(locID), infoString);
        UpdateColor();
    }

    public void UpdateColor()
    {
        // Guards calls made before SetRelic has stored a relic.
        if (equipment == null)
        {
            return;
        }
        if (equipment.HasReachedMaxUses())
        {
            // Half alpha marks a spent relic; the tint returns to white if uses become available
            // again.
            image.color = new Color(1, 1, 1, .5f);
        }
        else
        {
            image.color = Color.white;
        }

    }
}
