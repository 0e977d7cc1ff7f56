/*
 * Shows the sell panel for either equipment, at a fixed price of 1, or a unit. A unit is priced at
 * its buy cost plus one for each piece of equipment. Unit sales are blocked while any relic
 * forbids selling characters. SellUnitOrItem passes the last computed price to the deploy manager.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ControllerSellPanel : MonoBehaviour
{
    MetaManagerBattleScene data;
    public Button button;
    public TextMeshProUGUI buttonLabelText;
    public TextMeshProUGUI costText;
    public GameObject panelObj;

    int sellPrice = 1;

    public void ShowPanel(ControllerUnit unitController, MetaManagerBattleScene _data)
    {
        data = _data;

        panelObj.SetActive(true);

        if (unitController == null)
        {
            sellPrice = 1;
            buttonLabelText.text = "SELL EQUIPMENT";
            EnableButton();
        }
        else
        {
            var numberOfEquipments = unitController.unit.equipments.Count;
            // Example: a unit with a buy cost of 3 and 2 pieces of equipment sells for 5.
            sellPrice = unitController.unit.GetBuyCost(data) + numberOfEquipments;

            if (numberOfEquipments == 0)
            {
                buttonLabelText.text = "DISMISS CHARACTER";
            }
            else
            {
                buttonLabelText.text = "DISMISS CHARACTER AND EQUIPMENT";
            }

            var cantSell = false;

            // The loop does not stop at the first match. A single relic that forbids selling is
            // enough to disable the button.
            foreach (var relic in data.managerSave.s.runData.relics)
            {
                if (relic.GetEquipmentData().CantSellCharacters())
                {
                    cantSell = true;
                }
            }

            if (cantSell)
            {
                DisableButton();
            }
            else
            {
                EnableButton();
            }

        }

        costText.text = sellPrice.ToString();

        data.managerUI.controllerBottomButtonPanel.SlideButtonShow();
    }

    public void EnableButton()
    {
        buttonLabelText.color = Color.white;
        button.interactable = true;
    }

    public void DisableButton()
    {
        buttonLabelText.color = Color.grey;
        button.interactable = false;
    }

    public void HidePanel()
    {
        panelObj.SetActive(false);
        // data is set only by ShowPanel, so hiding before the panel has ever been shown skips the
        // slide call.
        if (data != null)
            data.managerUI.controllerBottomButtonPanel.SlideButtonTryHide();
    }

    public void SellUnitOrItem()
    {
        data.managerDeploy.SellUnitOrEquipment(sellPrice);
    }
}
