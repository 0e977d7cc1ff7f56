using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Panel describing the hazard chosen for a battle room.
/// </summary>
public class ControllerHazardRoom : MonoBehaviour
{
    public GameObject panelObj;

    public TextMeshProUGUI title;

    public TextMeshProUGUI description;

    public Image image;

    /// <summary>
    /// Also places the hazard's decoration, if it has one, in the room.
    /// </summary>
    public void SetPanel(CSHazardRoom hazard, MetaManagerBattleScene data)
    {
        panelObj.SetActive(true);
        title.text = data.managerLocalization.GetString(hazard.GetTitleLocID()).ToUpper();
        description.text = data.managerLocalization.GetString(hazard.GetDescriptionLocID());
        image.sprite = hazard.image;
        if (hazard.decorationObj != null)
        {
            Instantiate(hazard.decorationObj);
        }
    }

    public void HidePanel()
    {
        panelObj.SetActive(false);
    }
}
