using System.Collections.Generic;
using TMPro;
using UnityEngine;

/// <summary>
/// Panel of tutorial tips. A tip given while the panel is open is added below the others. Its
/// close button hides it and dismisses the tips it shows for good.
/// </summary>
public class ControllerTutorialTextPanel : MonoBehaviour
{
    public GameObject panelObj;

    public TextMeshProUGUI text;

    private List<string> tipsShown = new List<string>();

    public void AddTutorialText(string tutorialLocID, MetaManagerBattleScene data)
    {
        string tip = data.managerLocalization.GetString(tutorialLocID);
        if (!panelObj.activeSelf)
        {
            text.text = tip;
            tipsShown.Clear();
        }
        else
        {
            text.text = text.text + "\n\n" + tip;
        }
        tipsShown.Add(tutorialLocID);
        panelObj.SetActive(true);
    }

    /// <summary>
    /// The close button. The dismissed tips are kept in the account data, which is saved with the
    /// run on leaving the room.
    /// </summary>
    public void ClosePanel()
    {
        FindObjectOfType<ManagerSave>().s.accountData.tutorialTipsDismissed.AddRange(tipsShown);
        panelObj.SetActive(false);
    }
}
