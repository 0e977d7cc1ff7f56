using TMPro;
using UnityEngine;

/// <summary>
/// Panel of tutorial tips. A tip given while the panel is open is added below the others.
/// </summary>
public class ControllerTutorialTextPanel : MonoBehaviour
{
    public GameObject panelObj;

    public TextMeshProUGUI text;

    public void AddTutorialText(string tutorialLocID, MetaManagerBattleScene data)
    {
        string tip = data.managerLocalization.GetString(tutorialLocID);
        if (!panelObj.activeSelf)
        {
            text.text = tip;
        }
        else
        {
            text.text = text.text + "\n\n" + tip;
        }
        panelObj.SetActive(true);
    }
}
