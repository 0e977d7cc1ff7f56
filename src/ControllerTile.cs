// PLACEHOLDER: signatures only, until the real class lands.
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;
using UnityEngine.UI;

public class ControllerTile : MonoBehaviour
{
	public int[] position;
	public ControllerUnit unitController;
	public ControllerEquipment equipmentController;
	public bool isFrontRow;
	public bool isMiddleRow;
	public bool isBackRow;
	public bool isNotOnField;
	public SpriteRenderer spriteFloor;
	public SpriteRenderer spriteTrinket;
	public SpriteRenderer spriteWall;
	public SpriteRenderer spriteWallShadow;
	public SpriteRenderer outlineSprite;
	public SpriteRenderer fogOfWar;
	public void SetMapEntityType(CSMapEntity.Type type) { }
	public void ShowHazardWarning() { }
	public void ShowTileEffect() { }
	public void AddTileEffect(CSTileEffect tileEffect) { }
	public CSTileEffect GetTileEffect() { return null; }
	public bool HasTileEffect(CSTileEffect.TileEffect tileEffect) { return false; }
	public void RemoveTileEffect() { }
	public bool IsHazardTile() { return false; }
	public void SetFriendlyDeployArea() { }
	public void SetEnemyDeployArea() { }
	public void SetFriendlyHeroDeployArea() { }
	public void SetEnemyHeroDeployArea() { }
	public void SetValidUnitSpace() { }
	public bool IsFriendlyDeployArea() { return false; }
	public bool IsEnemyDeployArea() { return false; }
	public bool IsFriendlyHeroDeployArea() { return false; }
	public bool IsEnemyHeroDeployArea() { return false; }
	public bool IsValidUnitSpace() { return false; }
}
