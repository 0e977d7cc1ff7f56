// PLACEHOLDER: signatures only, until the real class lands.
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;
using UnityEngine.UI;

public class GroupedStatusEffect
{
	public CSStatusEffect statusEffect;
	public int stackSize;
	public GroupedStatusEffect(CSStatusEffect statusEffect, int stackSize) { }
}
