/*
 * Records one possible attack by a unit, from one tile to another, with a weight used for ordering
 * and debug text about the choice.
 */
using UnityEngine;

public class CCAttacking
{
    public float weight;

    public ControllerTile attackingTile;
    public ControllerTile targettedTile;
    public ControllerUnit attackingUnit;
    public CCAttack attackData;
    public bool exhausted;
    public string debugName = "";
    public string debugReason = "";

    public CCAttacking(string _debugName, ControllerTile _targettedTile, ControllerTile _attackingTile, ControllerUnit _attackingUnit, CCAttack _attackData)
    {
        weight = 0.0f;
        debugName = _debugName;
        targettedTile = _targettedTile;
        attackingTile = _attackingTile;
        attackingUnit = _attackingUnit;
        attackData = _attackData;
    }
    /// <summary>
    /// Orders by weight, ascending; a null other sorts first, because this instance then compares
    /// as greater.
    /// </summary>
    public int CompareTo(CCAttacking compareAttacking)
    {
        if (compareAttacking == null)
        {
            return 1;
        }

        return weight.CompareTo(compareAttacking.weight);
    }
}
