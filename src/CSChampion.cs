/*
 * Champion asset tying a data ID to a unit, a selection-panel localization ID, a bonus sprite and
 * starting equipment, all private and read through getters.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "NewChampion", menuName = "Custom/Champion", order = 600)]
public class CSChampion : ScriptableObject
{
    [SerializeField]
    private string dataID;

    [SerializeField]
    private CSUnitData unit;

    [SerializeField]
    private string selectionPanelLocID;

    [SerializeField]
    private Sprite bonusSprite;

    [SerializeField]
    private CSEquipment startingEquipment;
    
    public string GetDataID()
    {
        return dataID;
    }

    /// <summary>
    /// Built by appending a suffix: a dataID of "Mage" gives "Mage_Title", and a null dataID gives
    /// just "_Title".
    /// </summary>
    public string GetTitleLocID()
    {
        return dataID + "_Title";
    }

    public CSUnitData GetUnitData()
    {
        return unit;
    }

    public string GetSelectionPanelLocID()
    {
        return selectionPanelLocID;
    }

    public Sprite GetBonusSprite()
    {
        return bonusSprite;
    }

    public CSEquipment GetStartingEquipment()
    {
        return startingEquipment;
    }


}
