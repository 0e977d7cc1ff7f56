// PLACEHOLDER: signatures only, until the real class lands.
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;
using UnityEngine.UI;

public class ControllerLevelUpPanel : MonoBehaviour
{
	public void SetInfoPanels(ControllerTile tile, ControllerUnit actingUnit, ControllerUnit targetUnit, MetaManagerBattleScene data) { }
	public bool PanelIsClosed() { return true; }
}
