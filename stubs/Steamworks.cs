// Stand-in for Steam (Steamworks.NET and its SteamManager sample script): a platform service that is not rebuilt.
// Steam is always "initialized"; achievements are kept in memory, and each unlock or clear is printed as Steam shows it.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Steamworks
{
	public static class SteamUserStats
	{
		public static readonly HashSet<string> achieved = new HashSet<string>();

		public static bool SetAchievement(string pchName)
		{
			achieved.Add(pchName);
			Console.WriteLine("Achievement unlocked: " + pchName);
			return true;
		}

		public static bool ClearAchievement(string pchName)
		{
			achieved.Remove(pchName);
			Console.WriteLine("Achievement cleared: " + pchName);
			return true;
		}

		public static bool GetAchievement(string pchName, out bool pbAchieved)
		{
			pbAchieved = achieved.Contains(pchName);
			return true;
		}

		public static bool StoreStats()
		{
			return true;
		}
	}
}

public class SteamManager : MonoBehaviour
{
	public static bool Initialized => true;
}
