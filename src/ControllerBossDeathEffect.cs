/*
 * Plays a boss death. In boss battles it shows the rocks; it plays a sound and overlays a copy of
 * the dying unit's first sprite, which tints toward dark red. It also drops time scale to a tenth.
 * Update counts slowMoTime down in real seconds and restores normal speed after 2 s.
 * SpawnGraveStone hides the outline and spawns a gravestone and smoke where the outline stood.
 */
using System;
using UnityEngine;

public class ControllerBossDeathEffect : MonoBehaviour
{
    public void SetBossDeathEffect(CCUnit unit, Vector3 unitPosition, MetaManagerBattleScene data)
    {
        if (data.managerAreas.GetCurrentEntity().GetEntityData().isBossBattle)
        {
            this.rocksContainer.SetActive(true);
        }
        data.managerSound.PlaySFX(this.sfx, 0.75f, 0.75f, 0.75f);
        if (unit != null)
        {
            this.bossOutline.gameObject.SetActive(true);
            this.bossOutline.transform.localScale = unit.GetUnitScale() * Vector3.one;
            this.bossOutline.sprite = unit.GetSprites()[0];
            this.bossOutline.transform.position = unitPosition;
            LeanTween.color(this.bossOutline.gameObject, new Color(0.5f, 0f, 0f), 2f);
        }
        // resetTime arms the countdown in Update.
        Time.timeScale = 0.1f;
        this.resetTime = true;
    }

    public void SpawnGraveStone()
    {
        this.bossOutline.gameObject.SetActive(false);
        UnityEngine.Object.Instantiate<GameObject>(this.gravestonePrefab, this.bossOutline.transform.position, Quaternion.identity);
        UnityEngine.Object.Instantiate<GameObject>(this.smokeEffect, this.bossOutline.transform.position, Quaternion.identity);
    }

    private void Update()
    {
        if (!this.resetTime)
        {
            return;
        }
        // Unscaled delta makes the 2 s count real time despite the 0.1 time scale. slowMoTime is
        // never restored, so a later call on the same object returns to normal speed on the next
        // frame.
        if (this.slowMoTime > 0f)
        {
            this.slowMoTime -= Time.unscaledDeltaTime;
            return;
        }
        this.resetTime = false;
        Time.timeScale = 1f;
    }

    public SpriteRenderer bossOutline;

    public GameObject rocksContainer;

    public AudioClip sfx;

    public GameObject gravestonePrefab;

    public GameObject smokeEffect;

    private float slowMoTime = 2f;

    private bool resetTime;
}
