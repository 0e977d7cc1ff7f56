/// <summary>
/// Describes one AI attack request: the attacking unit controller, the trigger's loc ID, and
/// whether dead units are skipped. The constructor without an attack marks the call PositionBased
/// and leaves attack null. The constructor that takes a CCAttack marks it SpecialAttack and stores
/// that attack.
/// </summary>
public class CCUnitAICall
{
    public CCBattleTrigger.AttackType attackType;
    public ControllerUnit attackingUnitController;
    public CCAttack attack;
    public string triggerLocID;
    public bool skipDeadUnits;

    public CCUnitAICall(ControllerUnit _attackingUnitController, bool _skipDeadUnits, string _triggerLocID)
    {
        attackType = CCBattleTrigger.AttackType.PositionBased;
        attackingUnitController = _attackingUnitController;
        triggerLocID = _triggerLocID;
        skipDeadUnits = _skipDeadUnits;
    }

    public CCUnitAICall(CCAttack _attack, ControllerUnit _attackingUnitController, bool _skipDeadUnits, string _triggerLocID)
    {
        attackType = CCBattleTrigger.AttackType.SpecialAttack;
        attack = _attack;
        attackingUnitController = _attackingUnitController;
        triggerLocID = _triggerLocID;
        skipDeadUnits = _skipDeadUnits;
    }
}
