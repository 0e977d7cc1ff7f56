/*
 * Data for one enemy encounter: a hero, a unit list, row layouts held as strings, two
 * unit-selection flags and equipment, all set in the Unity editor.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Layout
{
    public string frontRow;
    public string backRow;
}

[CreateAssetMenu(fileName = "NewEnemyGroup", menuName = "Custom/EnemyGroup", order = 500)]
public class CSEnemyGroup : ScriptableObject
{
    public CSUnitData enemyHero;
    public List<CSUnitData> enemyUnits;
    public List<Layout> layouts;

    public bool randomizeChosenUnits;
    public bool useUnlockedInnUnits;

    public List<CSEquipment> equipment;
}
