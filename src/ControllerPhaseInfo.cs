using TMPro;
using UnityEngine;

/// <summary>
/// Panel naming the current phase (planning, battle, victory...) with a short description.
/// </summary>
public class ControllerPhaseInfo : MonoBehaviour
{
    public GameObject panelObj;

    public TextMeshProUGUI title;

    public TextMeshProUGUI description;

    public void SetPhase(string titleLocID, string descriptionLocID, MetaManagerBattleScene data)
    {
        panelObj.SetActive(true);
        title.text = data.managerLocalization.GetString(titleLocID).ToUpper();
        description.text = data.managerLocalization.GetString(descriptionLocID);
    }

    public void HidePhase()
    {
        panelObj.SetActive(false);
    }
}
