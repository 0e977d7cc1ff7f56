/*
 * Fills the boss intro panel from a unit's data. A null unit hides the panel and its background.
 * Otherwise it sets the name with a red heading for old-god or boss fights, a two-frame animation
 * from the main and secondary sprites, a Boss or Miniboss label and the special tags. When a bonus
 * objective exists, its text shows and, after 2.75 s, flashes to white over 0.1 s and back over
 * 0.3 s. ClosePanel hides the panel at once and fades the background out before deactivating it.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ControllerBossPreview : MonoBehaviour
{
    public void SetPanel(CSUnitData unitData, MetaManagerBattleScene data)
    {
        if (unitData == null)
        {
            this.panelObj.SetActive(false);
            this.background.gameObject.SetActive(false);
            return;
        }
        this.panelObj.SetActive(true);
        this.background.gameObject.SetActive(true);
        this.bossName.text = data.managerLocalization.GetString(unitData.GetNameID());
        // The old-god heading takes precedence over the boss heading, and a fight with neither
        // flag gets no heading.
        if (data.managerAreas.GetCurrentEntity().GetEntityData().useDefeatAbaddonPanel)
        {
            this.bossName.text = "<color=red>THE OLD GOD</color>\n" + this.bossName.text;
        }
        else if (data.managerAreas.GetCurrentEntity().GetEntityData().isBossBattle)
        {
            this.bossName.text = "<color=red>DUNGEON BOSS</color>\n" + this.bossName.text;
        }
        this.bossImage.sprite = unitData.GetMainSprite();
        // A fresh two-frame array replaces any frames left from a previous boss.
        this.animation_UI.sprites = new Sprite[2];
        this.animation_UI.sprites[0] = unitData.GetMainSprite();
        this.animation_UI.sprites[1] = unitData.GetSecondaySprite();
        this.animation_UI.animate = true;
        this.SetBonusObjective(data);
        // Any fight not marked as a boss battle gets the Miniboss label.
        if (data.managerAreas.GetCurrentEntity().GetEntityData().isBossBattle)
        {
            this.typeText.text = data.managerLocalization.GetString("Boss");
        }
        else
        {
            this.typeText.text = data.managerLocalization.GetString("Miniboss");
        }
        this.special.text = FormatText.FormatStatList(unitData.GetSpecialTagsList(), "\n", data.metaManagerAllScenes);
    }

    public void ClosePanel()
    {
        this.panelObj.SetActive(false);
        // The background is deactivated only in the completion callback, after its 0.25 s fade.
        LeanTween.alpha(this.background.rectTransform, 0f, 0.25f).setEase(LeanTweenType.linear).setOnComplete(new Action(this.HideBackground));
    }

    private void HideBackground()
    {
        this.background.gameObject.SetActive(false);
    }

    private void SetBonusObjective(MetaManagerBattleScene data)
    {
        // The bonus text is optional in the scene; without it, this whole step is skipped.
        if (this.bonusObjective == null)
        {
            return;
        }
        this.bonusObjective.text = "";
        this.bonusObjective.gameObject.SetActive(false);
        if (!data.managerBonusObjectives.BonusObjectiveExists())
        {
            return;
        }
        this.bonusObjective.gameObject.SetActive(true);
        // The colour is captured before the flash so FlashBonusTextOff can return to it.
        this.bonusObjectiveTextOriginalColor = this.bonusObjective.color;
        this.bonusObjective.text = string.Format("{0}: {1}", data.managerLocalization.GetString("BonusObjective"), data.managerBonusObjectives.GetBonusObjectiveDescription());
        LeanTween.delayedCall(this.bonusObjective.gameObject, 2.75f, delegate()
        {
            LeanTween.value(this.bonusObjective.gameObject, new Action<Color>(this.UpdateColor), this.bonusObjectiveTextOriginalColor, Color.white, 0.1f).setOnComplete(new Action(this.FlashBonusTextOff));
        });
    }

    /// <summary>
    /// Shared setter that both colour tweens drive.
    /// </summary>
    private void UpdateColor(Color val)
    {
        this.bonusObjective.color = val;
    }

    private void FlashBonusTextOff()
    {
        LeanTween.value(this.bonusObjective.gameObject, new Action<Color>(this.UpdateColor), Color.white, this.bonusObjectiveTextOriginalColor, 0.3f);
    }

    public GameObject panelObj;

    public TextMeshProUGUI bossName;

    public TextMeshProUGUI special;

    public TextMeshProUGUI typeText;

    public TextMeshProUGUI bonusObjective;

    public ObjectAnimation_UI animation_UI;

    public Image bossImage;

    public Image background;

    private Color bonusObjectiveTextOriginalColor;
}
