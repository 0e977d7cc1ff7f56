/*
 * Carries the result of one damage or effect event: amounts, the tile and units involved, a
 * summon, and status or tile effects. The constructor zeroes the flags and takes the damaged unit
 * from the tile's current occupant.
 */
using System.Collections.Generic;

public class CCDamage
{
    public bool damageDone;
    public int damageAmount;
    public int healingAmount;
    public int armorGainAmount;
    public bool dontShowDamageAmount;
    public ControllerTile damagedTile;
    public ControllerUnit damagedUnit;
    public ControllerUnit attackingUnit;
    public CSUnitData unitSummoned;
    public CSStatusEffect statusEffect;
    public CSStatusEffect statusEffectAppliedToSelf;
    public string reasonID;
    public List<CCStatusEffect> statusEffectsToRemove = new List<CCStatusEffect>();
    public CSTileEffect tileEffect;

    public CCDamage(ControllerTile _damagedTile, ControllerUnit _attackingUnit, string _reasonID)
    {
        damageDone = false;
        damageAmount = 0;
        damagedTile = _damagedTile;
        unitSummoned = null;
        statusEffect = null;
        attackingUnit = _attackingUnit;
        reasonID = _reasonID;
        // A null tile leaves damagedUnit null. The occupant is read only once here, so a unit that
        // later moves doesn't change this value.
        if (_damagedTile != null)
        {
            damagedUnit = _damagedTile.unitController;
        }
    }
}
