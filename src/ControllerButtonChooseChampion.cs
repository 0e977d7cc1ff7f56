using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One champion card: the champion and the relic it starts with. In the champion menu a click
/// selects the card; the daily run panel (no menu) only shows it.
/// </summary>
public class ControllerButtonChooseChampion : MonoBehaviour
{
    public ButtonAnimations animations;

    public Button button;

    public TextMeshProUGUI championName;

    public TextMeshProUGUI championDescription;

    public Image championImage;

    public Image bonusImage;

    public TextMeshProUGUI relicName;

    public TextMeshProUGUI relicDescription;

    public Image relicImage;

    private CSChampion champion;

    private CSEquipment relic;

    private ControllerChampionMenu menu;

    private MetaManagerTitleScreen meta;

    public void SetButton(CSChampion _champion, CSEquipment _relic, ControllerChampionMenu _menu, MetaManagerTitleScreen _meta)
    {
        champion = _champion;
        relic = _relic;
        menu = _menu;
        meta = _meta;
        championName.text = meta.managerLocalization.GetString(champion.GetTitleLocID()).ToUpper();
        championDescription.text = meta.managerLocalization.GetString(champion.GetSelectionPanelLocID());
        championImage.sprite = champion.GetUnitData().GetMainSprite();
        bonusImage.sprite = champion.GetBonusSprite();
        relicName.text = meta.managerLocalization.GetString(relic.GetLocID()).ToUpper();
        relicDescription.text = relic.GetEquipmentInfoString(meta.metaManagerAllScenes);
        relicImage.sprite = relic.GetSprite();
    }

    /// <summary>
    /// The card's click: selects this champion and relic in the menu, which then waits for its
    /// confirm button. Does nothing on a card without a menu.
    /// </summary>
    public void ChooseChampion()
    {
        if (menu == null)
        {
            return;
        }
        menu.ChooseChampion(this, champion, relic);
    }

    /// <summary>
    /// Once a run starts no card can be chosen.
    /// </summary>
    public void DisableButton()
    {
        button.interactable = false;
        animations.SetInteractable(false);
    }
}
