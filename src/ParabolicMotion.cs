// PLACEHOLDER: signatures only, until the real class lands.
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;
using UnityEngine.UI;

public static class ParabolicMotion
{
	public static Vector3 Sin(Vector3 start, Vector3 end, float height, float t) { return end; }
	public static Vector3 Parabola(Vector3 start, Vector3 end, float height, float t) { return end; }
}
