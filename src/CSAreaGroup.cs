/*
 * Asset listing the areas that make up one group.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "New Area Group", menuName = "Custom/Area Group", order = 201)]
public class CSAreaGroup : ScriptableObject
{
    [Header("AREAS")]
    public List<CSArea> areas;
}
