/*
 * End-of-demo panel with buttons that open external links through MetaManagerAllScenes. ShowPanel
 * stores the managers and must run before OpenFeedbackSurvey, which reads the game version through
 * them.
 */
using UnityEngine.EventSystems;
using UnityEngine;
using UnityEngine.UI;

public class ControllerDemoEnd : MonoBehaviour
{
    public GameObject panelObj;

    MetaManagerBattleScene data;

    public void HidePanel()
    {
        panelObj.SetActive(false);
    }

    public void ShowPanel(MetaManagerBattleScene _data)
    {
        data = _data;   
        panelObj.SetActive(true);
    }

    public void OpenSteamStorePage()
    {
        MetaManagerAllScenes.OpenStoreLink();
    }

    public void OpenTwitter()
    {
        MetaManagerAllScenes.OpenTwitterLink();
    }

    public void OpenFeedbackSurvey()
    {
        MetaManagerAllScenes.OpenFeedbackLink(data.metaManagerAllScenes.GetGameVersion());
    }
}
