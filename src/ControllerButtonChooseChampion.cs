// PLACEHOLDER: signatures only, until the real class lands.
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;
using UnityEngine.UI;

public class ControllerButtonChooseChampion : MonoBehaviour
{
	public ButtonAnimations animations;
	public Button button;
	public void SetButton(CSChampion champion, CSEquipment relic, ControllerChampionMenu menu, MetaManagerTitleScreen data) { }
	public void DisableButton() { }
}
