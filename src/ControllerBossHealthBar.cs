/*
 * Shows a boss health bar only in boss battles. SetPanel finds the enemy champion, flags its unit
 * so damage reports back here, writes the upper-cased name and fills the bar. UpdateBossHP sets
 * the target fraction and flashes the name red and 20% larger. Update then eases the bar, colour
 * and size back each frame while the bar is active.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ControllerBossHealthBar : MonoBehaviour
{
    public void SetPanel(MetaManagerBattleScene data)
    {
        if (!data.managerAreas.GetCurrentEntity().GetEntityData().isBossBattle)
        {
            this.HidePanel();
            return;
        }
        this.panelObj.SetActive(true);
        ControllerUnit enemyChampionUnit = ManagerBoardInfo.GetEnemyChampionUnit(data);
        enemyChampionUnit.unit.updateBossHealthWhenDamaged = true;
        this.bossName.text = data.managerLocalization.GetString(enemyChampionUnit.unit.GetNameID()).ToUpper();
        this.UpdateSlider(1f);
        this.isActive = true;
    }

    public void HidePanel()
    {
        this.panelObj.SetActive(false);
        this.isActive = false;
    }

    private void Update()
    {
        if (!this.isActive)
        {
            return;
        }
        // Each frame closes a fraction of the remaining gap; for example, at 60 fps the bar moves
        // about 3.3% of the way toward the target per frame.
        this.valueShown = Mathf.Lerp(this.valueShown, this.actualValue, Time.deltaTime * 2f);
        this.bossName.color = Color.Lerp(this.bossName.color, Color.white, Time.deltaTime * 3f);
        this.bossName.fontSize = Mathf.Lerp(this.bossName.fontSize, this.fontSize, Time.deltaTime * 10f);
        this.UpdateSlider(this.valueShown);
    }

    public void UpdateBossHP(ControllerUnit unit)
    {
        // The 1f factor forces float division; for example, 30 hp of 120 max gives 0.25.
        this.actualValue = 1f * unit.unit.hp / unit.unit.GetMaxHP().value;
        this.bossName.color = Color.red;
        this.bossName.fontSize = this.fontSize * 1.2f;
    }

    private void UpdateSlider(float value)
    {
        this.slider.value = value;
    }

    public TextMeshProUGUI bossName;

    public Slider slider;

    public float fontSize = 12f;

    private float valueShown = 1f;

    private float actualValue = 1f;

    public GameObject panelObj;

    private bool isActive;
}
