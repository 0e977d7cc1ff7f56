// PLACEHOLDER: signatures only, until the real class lands.
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;
using UnityEngine.UI;

public class ControllerSpellUnlockPanel : MonoBehaviour
{
	public GameObject panelObj;
	public void SetPanel(List<CSEquipment> relicChoices, ControllerTile tile, MetaManagerBattleScene data) { }
}
