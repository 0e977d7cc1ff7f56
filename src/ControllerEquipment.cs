// PLACEHOLDER: signatures only, until the real class lands.
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;
using UnityEngine.UI;

public class ControllerEquipment : MonoBehaviour
{
	public CSEquipment equipment;
	public bool itemIsFree;
	public void SetSprites() { }
	public void SetBuyCost(MetaManagerBattleScene data) { }
	public int GetBuyCost(MetaManagerBattleScene data) { return 0; }
}
