/*
 * Button that sends the party back to the inn. SetButton activates it, shows the localized label
 * in upper case and refreshes it. RefreshButton re-enables the button and sets the price text to
 * black. ReturnToInn plays a click and moves to the Inn scene.
 */
using UnityEngine.EventSystems;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ControllerButtonReturnToInn : MonoBehaviour
{
    public string locID;
    public TextMeshProUGUI text;
    public TextMeshProUGUI price;
    public Button button;
    MetaManagerBattleScene data;

    public void SetButton(MetaManagerBattleScene _data)
    {
        gameObject.SetActive(true);
        data = _data;
        text.text = data.managerLocalization.GetString(locID).ToUpper();
        RefreshButton(data);
    }

    public void RefreshButton(MetaManagerBattleScene _data)
    {
        data = _data;
        button.enabled = true;
        price.color = Color.black;
    }

    public void ReturnToInn()
    {
        // The managers are found by type here rather than read from the stored data field.
        FindObjectOfType<MetaManagerBattleScene>().managerSound.PlayClick();
        FindObjectOfType<ManagerBattleSceneActions>().MoveToNextScene(ManagerBattleSceneActions.NextScene.Inn);
    }
}
