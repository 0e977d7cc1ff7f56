// PLACEHOLDER: signatures only, until the real class lands.
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;
using UnityEngine.UI;

public static class SteamAchievments
{
	public static void DefeatedBoss(CCUnit unit, MetaManagerBattleScene data) { }
	public static void DamageDone(int amount, MetaManagerBattleScene data) { }
	public static void TotalArmor(int armor, MetaManagerBattleScene data) { }
	public static void AcquireEquipment(CSEquipment equipment, MetaManagerBattleScene data) { }
	public static void ReachedAbaddon(MetaManagerBattleScene data) { }
	public static void BattleWon(MetaManagerBattleScene data) { }
}
