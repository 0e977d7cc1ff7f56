// PLACEHOLDER: signatures only, until the real class lands.
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;
using UnityEngine.UI;

public class ToolTipText : IComparable<ToolTipText>
{
	public Sprite icon;
	public string text;
	public int priority;
	public int count;
	public bool isStackable;
	public ToolTipText(Sprite icon, string text, int priority) { }
	public int CompareTo(ToolTipText other) { return 0; }
}
