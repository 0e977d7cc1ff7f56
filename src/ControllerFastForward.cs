// PLACEHOLDER: signatures only, until the real class lands.
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;
using UnityEngine.UI;

public class ControllerFastForward : MonoBehaviour
{
	public void ShowButton(MetaManagerBattleScene data) { }
	public void HideButton() { }
	public void DisableButton() { }
	public int GetSpeed() { return 1; }
	public float GetBounceSpeed() { return 1f; }
}
