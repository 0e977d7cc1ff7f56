/*
 * Confirmation dialog whose labels come from localization IDs set in the inspector. SetPanel
 * stores the battle-scene managers and fills the texts. ShowPanel, CancelPanel and ResetBattle use
 * the stored managers, so SetPanel must run before any of them. PanelIsOpen reports whether the
 * panel object is active.
 */
using UnityEngine.EventSystems;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ControllerConfirmationPanel : MonoBehaviour
{
    public GameObject panelObj;
    public string textLocID;
    public string descriptionLocID;
    public string confirmLocID;
    public string cancelLocID;
    public TextMeshProUGUI text;
    public TextMeshProUGUI description;
    public TextMeshProUGUI confirm;
    public TextMeshProUGUI cancel;
    public Button buttonConfirm;
    public Button buttonCancel;

    MetaManagerBattleScene data;

    public void SetPanel(MetaManagerBattleScene _data)
    {
        data = _data;
        // The title and description labels are optional and skipped when unassigned, while confirm
        // and cancel labels are required.
        if (text != null)
        {
            text.text = data.managerLocalization.GetString(textLocID);
        }
        
        if (description != null)
        {
            description.text = data.managerLocalization.GetString(descriptionLocID);
        }
        
        confirm.text = data.managerLocalization.GetString(confirmLocID);
        cancel.text = data.managerLocalization.GetString(cancelLocID);
    }

    /// <summary>
    /// Confirming reloads the battle through the ResetScene transition.
    /// </summary>
    public void ResetBattle()
    {
        data.managerBattleSceneActions.MoveToNextScene(ManagerBattleSceneActions.NextScene.ResetScene);
    }

    public void ShowPanel()
    {
        panelObj.SetActive(true);
        data.managerSound.PlayClick();
    }

    /// <summary>
    /// Cancel plays a click and then hides the panel, while HidePanel closes it silently.
    /// </summary>
    public void CancelPanel()
    {
        data.managerSound.PlayClick();
        HidePanel();
    }

    public void HidePanel()
    {
        panelObj.SetActive(false);
    }

    public bool PanelIsOpen()
    {
        return panelObj.activeSelf;
    }
}
