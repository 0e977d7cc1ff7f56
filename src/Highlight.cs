// PLACEHOLDER: signatures only, until the real class lands.
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;
using UnityEngine.UI;

public static class Highlight
{
	public static List<ControllerTile> GetAttackTargets(ControllerTile tile, ControllerUnit unit, CCAttack attack, MetaManagerBattleScene data) { return new List<ControllerTile>(); }
	public static void HighlightTiles(List<ControllerTile> tiles, Color color, MetaManagerBattleScene data) { }
	public static void ResetHighlightsAndOutlines(ControllerUnit unit, ControllerEquipment equipment, ControllerTile[,] tiles) { }
	public static void ClearOutlines(ControllerUnit unit, ControllerEquipment equipment, ControllerTile[,] tiles) { }
	public static void OutlineSingleUnit(ControllerUnit unit, ControllerEquipment equipment, ControllerTile[,] tiles) { }
	public static void HighlightAttackTargets(ControllerTile tile, ControllerUnit unit, CCAttack attack, Color color, bool value, MetaManagerBattleScene data) { }
	public static void HighlightNone(ControllerTile[,] tiles) { }
	public static void ClearText(ControllerTile[,] tiles) { }
	public static void ChangeTileText(ControllerTile tile, Color color, string text) { }
	public static void HighlightDeployTile(ControllerTile tile, Color color) { }
	public static void HideUnit(ControllerTile tile, ControllerTile[,] tiles) { }
}
