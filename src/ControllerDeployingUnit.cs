/*
 * Shows a preview sprite for whatever is being deployed onto a tile, with an outline and an
 * optional cost tag. SetDeployingImage resets the sprite, cost tag and flip. With no tile it
 * clears the outline and pos; otherwise it plays a short scale bounce and hands off to the unit or
 * equipment path by deploy type. SetDeployingImageSpell sets a sprite with no reset and no cost.
 * Apart from that null-tile clear, pos is only set through UpdatePosition.
 */
using UnityEngine;
using TMPro;

public class ControllerDeployingUnit : MonoBehaviour {

    public GameObject costObject;
    public TextMeshPro costText;
    public SpriteRenderer spriteRenderer;

    public int[] pos;
    public void SetDeployingImage(Sprite sprite, ControllerTile tile, DeployEntity.DeployType deployType, MetaManagerBattleScene data) {
        // The reset comes before the null-tile check so a cleared preview never keeps a stale
        // sprite, cost tag or flip.
        spriteRenderer.sprite = null;
        costObject.SetActive(false);
        spriteRenderer.flipX = false;
        if(tile == null) {
            gameObject.GetComponent<SpriteOutline>().Clear();
            pos = null;
            return;
        }

        Bounce();

        //get known data
        bool isCampfire = data.managerAreas.GetCurrentEntity().entityType == CSMapEntity.Type.Campfire;
        // Both flags come from the current area entity: units show a price only at a campfire,
        // equipment only where the entity allows purchases.
        bool thingsCanBePurchased = data.managerAreas.GetCurrentEntity().GetEntityData().ThingsCanBePurchased();


        if (deployType == DeployEntity.DeployType.Unit) {
            // A unit deploy onto a tile with no unit controller leaves the preview empty after the
            // reset, though the bounce still plays.
            if(tile.unitController != null) {
                SetDeployingImageUnit(sprite, tile, isCampfire, data);
            }
        }
        else if (deployType == DeployEntity.DeployType.Equipment) {
            SetDeployingImageEquipment(sprite, tile, thingsCanBePurchased, data);
        }
    }

    private void SetDeployingImageUnit(Sprite sprite, ControllerTile tile, bool isCampfire, MetaManagerBattleScene data) {
        // Only non-enemy units are flipped; flipX was reset to false above, so enemies keep the
        // default facing.
        if (!tile.unitController.unit.enemy) {
            spriteRenderer.flipX = true;
        }

        spriteRenderer.sprite = sprite;
        gameObject.GetComponent<SpriteOutline>().Regenerate();

        //if there is a cost then display it
        int unitCost = tile.unitController.unit.GetBuyCost(data);
        // For example, a cost of 3 at a campfire shows "3", while the same cost anywhere else
        // leaves the tag hidden.
        if(unitCost > 0 && isCampfire) {
            costObject.SetActive(true);
            costText.text = unitCost.ToString();
        }
    }
    private void SetDeployingImageEquipment(Sprite sprite, ControllerTile tile, bool thingsCanBePurchased, MetaManagerBattleScene data) {
        spriteRenderer.sprite = sprite;
        gameObject.GetComponent<SpriteOutline>().Regenerate();

        //if there is a cost then display it
        int equipmentCost = 0;
        // Without an equipment controller on the tile the cost stays 0 and the tag stays hidden.
        if (tile != null && tile.equipmentController != null) {
            equipmentCost = tile.equipmentController.GetBuyCost(data);
        }
        if (equipmentCost > 0 && thingsCanBePurchased) {
            costObject.SetActive(true);
            costText.text = equipmentCost.ToString();
        }
    }

    public void SetDeployingImageSpell(Sprite sprite) {
        spriteRenderer.sprite = sprite;
        gameObject.GetComponent<SpriteOutline>().Regenerate();

    }

    public void UpdatePosition(int[] _pos) {
        pos = _pos;
    }

    private void Bounce() {
        // Cancelling first stops an earlier bounce from fighting this one; the scale jumps to 0.9
        // and eases back to 1 over 0.2 seconds with an overshoot.
        LeanTween.cancel(gameObject);
        transform.localScale = Vector3.one * .9f;
        LeanTween.scale(gameObject, Vector3.one, .2f).setEaseOutBack();
    }
}
