// PLACEHOLDER: signatures only, until the real class lands.
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;
using UnityEngine.UI;

public static class SaveGameSystem
{
	public static void SaveGame(string fileName) { }
	public static SavedData LoadGame(string fileName) { return null; }
	public static void DeleteSaveGame(string fileName) { }
	public static string GetSavePath(string fileName) { return fileName; }
}
