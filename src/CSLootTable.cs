/*
 * Asset holding four separate equipment drop lists and a cap on store drops, which defaults to 4
 * on a new asset.
 */
using System.Collections.Generic;
using UnityEngine;
#region Main Script

[CreateAssetMenu(fileName = "NewLootTable", menuName = "Custom/LootTable", order = 510)]
public class CSLootTable : ScriptableObject
{
    public List<CSEquipment> drop1;
    public List<CSEquipment> drop2;
    public List<CSEquipment> drop3;
    public List<CSEquipment> drop4;
    public int maxStoreDrops = 4;
}


#endregion
#region Helper Scripts


#endregion
