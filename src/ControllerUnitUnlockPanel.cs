/*
 * Pops the unlock panel in by tweening its scale from zero to one over 0.25 seconds with a cubic
 * ease, and plays the objective sound. It fills the info panel from a fresh non-enemy preview unit
 * at 0, 0 built for the run's difficulty, and sets the localized location text; HidePanel only
 * deactivates the panel object.
 */
using UnityEngine;
using TMPro;

public class ControllerUnitUnlockPanel : MonoBehaviour
{
    public GameObject panelObj;
    public RectTransform panelObjRectTransform;
    public TextMeshProUGUI locationString;
    public ControllerUIInfoPanel uIInfoPanel;

    public void SetPanel(CSUnitData unit, string locationID, MetaManagerBattleScene data)
    {
        //Reset for animation
        panelObj.SetActive(true);
        panelObjRectTransform.localScale = Vector3.zero;
        LeanTween.scale(panelObjRectTransform, Vector3.one, 0.25f).setEase(LeanTweenType.easeInOutCubic);
        data.managerSound.PlayObjectiveComplete();

        //Preview Panel
        CCUnit ccUnit = new CCUnit(unit.GetLocID(), 0, 0, false, data.managerSave.s.runData.currentDifficulty);
        uIInfoPanel.SetPanelInfoImmediate(null, ccUnit, data);

        //Set Location Text
        locationString.text = data.managerLocalization.GetString(locationID);
    }
    public void HidePanel()
    {
        panelObj.SetActive(false);
    }
}
