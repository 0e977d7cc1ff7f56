// PLACEHOLDER: signatures only, until the real class lands.
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;
using UnityEngine.UI;

public static class ValidateArea
{
	public static CCValidateReason Validate(CSArea area, ManagerLocalization loc) { return null; }
}
