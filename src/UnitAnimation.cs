/*
 * Sets the frames of a unit's shield, confusion and weaken overlays, and of its body sprite, from
 * a shared animation counter so that animated units stay in step. SetAnimation must supply the
 * battle scene before animate is switched on, because Update reads it every frame. The overlays
 * keep animating while the unit is frozen, but the body sprite stops when frozen or when the
 * account setting disables unit bounce.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnitAnimation : MonoBehaviour
{
  public ControllerUnit unit;
  public bool animate;
  public bool frozen;
  public Sprite[] shieldSprites;
  public SpriteRenderer shieldSpriteRenderer;
  public Sprite[] confusionSprites;
  public SpriteRenderer confusionSprite;
  public Sprite[] weakenSprites;
  public SpriteRenderer weakenSpriteRenderer;

  MetaManagerBattleScene meta;

    public void SetAnimation(MetaManagerBattleScene _meta)
    {
      meta = _meta;
    }

    void Update()
    {
      if(!animate) return;

      AnimateShield();
      AnimateConfusion();
      AnimateWeaken();

      if(frozen) return;

      if(meta.managerSave.s.accountData.disableUnitBounce) return;
      AnimateUnit();
    }

    void AnimateUnit()
    {
        // The counter is taken modulo the sprite count, so state 7 with 3 sprites picks index 1.
        // The same frame goes to the unit, buffed and mask renderers.
        int spriteState = meta.managerResources.AnimationState() % unit.sprites.Count;
        unit.unitSpriteRenderer.sprite = unit.sprites[spriteState];
        unit.buffedObjSpriteRenderer.sprite = unit.sprites[spriteState];
        unit.spriteMask.sprite = unit.sprites[spriteState];
    }

    void AnimateShield()
    {
      int whichSprite = meta.managerResources.AnimationState() % shieldSprites.Length;
      shieldSpriteRenderer.sprite = shieldSprites[whichSprite];
    }

    void AnimateConfusion()
    {
      int whichSprite = meta.managerResources.AnimationState() % confusionSprites.Length;
      confusionSprite.sprite = confusionSprites[whichSprite];
    }

    void AnimateWeaken()
    {
      int whichSprite = meta.managerResources.AnimationState() % weakenSprites.Length;
      weakenSpriteRenderer.sprite = weakenSprites[whichSprite];
    }
}
