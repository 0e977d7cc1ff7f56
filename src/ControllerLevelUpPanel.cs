using UnityEngine;

/// <summary>
/// Shows a unit before and after its level-up side by side; the level-up action waits until the
/// player closes it.
/// </summary>
public class ControllerLevelUpPanel : MonoBehaviour
{
    public GameObject panelObj;

    public RectTransform panelObjRectTransform;

    public ControllerUIInfoPanel oldUnitPanel;

    public ControllerUIInfoPanel newUnitPanel;

    private MetaManagerBattleScene data;

    /// <summary>
    /// actingUnit is the old form and targetUnit the new one; the new form's changed stats are
    /// tinted. Scales up from zero over 0.25 s.
    /// </summary>
    public void SetInfoPanels(ControllerTile tile, ControllerUnit actingUnit, ControllerUnit targetUnit, MetaManagerBattleScene _data)
    {
        data = _data;
        panelObj.SetActive(true);
        panelObjRectTransform.localScale = Vector3.zero;
        LeanTween.scale(panelObjRectTransform, Vector3.one, 0.25f).setEase(LeanTweenType.easeInOutCubic);
        data.managerSound.PlayObjectiveComplete();

        oldUnitPanel.SetPanelInfoImmediate(tile, actingUnit.unit, data);
        newUnitPanel.SetPanelInfoImmediate(tile, targetUnit.unit, data);
        newUnitPanel.CompareToUnit(actingUnit.unit);
    }

    public bool PanelIsClosed()
    {
        return !panelObj.activeSelf;
    }

    /// <summary>
    /// The panel's close button.
    /// </summary>
    public void ClosePanel()
    {
        data.managerSound.PlayClick();
        panelObj.SetActive(false);
    }
}
