using UnityEngine;
using TMPro;

/// <summary>
/// One square of the battle grid (the Prefabs/Tile component). It knows its grid position, the
/// unit or equipment standing on it, which deploy zone and row it belongs to, and the one tile
/// effect it may carry.
/// </summary>
public class ControllerTile : MonoBehaviour
{
    public int[] position;
    public ControllerUnit unitController;
    public ControllerEquipment equipmentController;

    [Header("ROWS")]
    public bool isFrontRow;
    public bool isMiddleRow;
    public bool isBackRow;
    public bool isNotOnField;

    [Header("SPRITES")]
    public SpriteRenderer spriteFloor;
    public SpriteRenderer spriteTrinket;
    public SpriteRenderer spriteWall;
    public SpriteRenderer spriteWallShadow;
    /// <summary>
    /// Coloured by Highlight.HighlightDeployTile to mark where the held unit or item can go.
    /// </summary>
    public SpriteRenderer outlineSprite;
    public SpriteRenderer fogOfWar;
    /// <summary>
    /// Coloured by Highlight for attack targets.
    /// </summary>
    public SpriteRenderer highlightSprite;
    public TextMeshPro tileText;
    public GameObject hazardWarning;

    CSMapEntity.Type mapEntityType;

    bool friendlyDeployArea;
    bool enemyDeployArea;
    bool friendlyHeroDeployArea;
    bool enemyHeroDeployArea;
    bool validUnitSpace;

    CSTileEffect tileEffect;
    CSTileEffect shownTileEffect;
    GameObject tileEffectObject;

    public void SetMapEntityType(CSMapEntity.Type type)
    {
        mapEntityType = type;
    }

    #region Deploy areas

    public void SetFriendlyDeployArea()
    {
        friendlyDeployArea = true;
    }

    public void SetEnemyDeployArea()
    {
        enemyDeployArea = true;
    }

    public void SetFriendlyHeroDeployArea()
    {
        friendlyHeroDeployArea = true;
    }

    public void SetEnemyHeroDeployArea()
    {
        enemyHeroDeployArea = true;
    }

    public void SetValidUnitSpace()
    {
        validUnitSpace = true;
    }

    public bool IsFriendlyDeployArea()
    {
        return friendlyDeployArea;
    }

    public bool IsEnemyDeployArea()
    {
        return enemyDeployArea;
    }

    public bool IsFriendlyHeroDeployArea()
    {
        return friendlyHeroDeployArea;
    }

    public bool IsEnemyHeroDeployArea()
    {
        return enemyHeroDeployArea;
    }

    public bool IsValidUnitSpace()
    {
        return validUnitSpace;
    }

    #endregion

    #region Tile effects

    /// <summary>
    /// A tile holds one effect; a new one replaces the old. Adding nothing (an attack without a
    /// tile effect) leaves the tile as it is.
    /// </summary>
    public void AddTileEffect(CSTileEffect newTileEffect)
    {
        if (newTileEffect == null)
        {
            return;
        }
        tileEffect = newTileEffect;
        ShowTileEffect();
    }

    public CSTileEffect GetTileEffect()
    {
        return tileEffect;
    }

    public bool HasTileEffect(CSTileEffect.TileEffect effect)
    {
        if (tileEffect == null)
        {
            return false;
        }
        return tileEffect.tileEffect == effect;
    }

    public void RemoveTileEffect()
    {
        tileEffect = null;
        ShowTileEffect();
    }

    public bool IsHazardTile()
    {
        if (tileEffect == null)
        {
            return false;
        }
        return tileEffect.isHazard;
    }

    /// <summary>
    /// Shows the effect's object on the tile, or nothing when there is no effect, and refreshes
    /// the hazard warning. The object is only remade when the effect changes.
    /// </summary>
    public void ShowTileEffect()
    {
        if (shownTileEffect != tileEffect)
        {
            if (tileEffectObject != null)
            {
                Destroy(tileEffectObject);
                tileEffectObject = null;
            }
            if (tileEffect != null && tileEffect.effectObject != null)
            {
                tileEffectObject = Instantiate(tileEffect.effectObject, transform.position, Quaternion.identity);
                tileEffectObject.transform.SetParent(transform);
            }
            shownTileEffect = tileEffect;
        }
        ShowHazardWarning();
    }

    /// <summary>
    /// The warning marks a unit standing on a hazard, in battle rooms only.
    /// </summary>
    public void ShowHazardWarning()
    {
        bool showWarning = IsHazardTile() && unitController != null && mapEntityType == CSMapEntity.Type.Battle;
        hazardWarning.SetActive(showWarning);
    }

    #endregion
}
