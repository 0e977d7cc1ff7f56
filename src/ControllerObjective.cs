// PLACEHOLDER: signatures only, until the real class lands.
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;
using UnityEngine.UI;

public class ControllerObjective : MonoBehaviour
{
	public CSBonusObjective bonusObjective;
	public TextMeshProUGUI objectiveDescription;
	public TextMeshProUGUI goldAmount;
	public Image image;
	public Image backgroundImage;
	public ParticleSystem particleSystemGood;
	public ParticleSystem particleSystemBad;
}
