// PLACEHOLDER: signatures only, until the real class lands.
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;
using UnityEngine.UI;

public class ControllerTitleScreenMenu : MonoBehaviour
{
	public ButtonAnimations newGameButton;
	public ButtonAnimations dailyRunButton;
	public void SetTitleMenu(ControllerChampionMenu championMenu, ControllerDailyRunPanel dailyRunPanel, MetaManagerTitleScreen data) { }
	public void StartNewGame() { }
	public void ContinueSavedGame() { }
}
