/*
 * Area asset: map entity groups, the special inn and default rooms, a fog color, and an area
 * number and area localization ID that are read only through getters.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "NewArea", menuName = "Custom/Area", order = 200)]
public class CSArea : ScriptableObject
{
    public string locID;
    public List<CSMapEntityGroup> mapEntitiesGroups;

    [Header("SPECIAL ROOMS")]
    public CSMapEntity innRoom;
    public CSMapEntity defaultRoom;

    public Color fogColor;

    [Header("AREA INFO")]
    [SerializeField]
    private int areaNumber;

    /// <summary>
    /// Kept separate from the public locID above; GetAreaLocID returns this field, not locID.
    /// </summary>
    [SerializeField]
    private string areaLocID;

    public int GetAreaNumber()
    {
        return areaNumber;
    }

    public string GetAreaLocID()
    {
        return areaLocID;
    }

}
