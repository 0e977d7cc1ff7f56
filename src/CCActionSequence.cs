/*
 * Bundles what one queued battle action needs: the attack and its sequence data, the acting and
 * target tiles and units, and slots for dialogue, spells, scene changes and scratch values that
 * callers fill in. Four constructors cover a unit attack on a tile, an attack chosen as a
 * CCAttacking, and two system actions with no board position. Each constructor copies the sequence
 * data from its attack or from its argument.
 */
using System.Collections.Generic;
using UnityEngine;

public class CCActionSequence
{
    public string debugName;
    public CCAttack attack;
    public CCDamage[,] damageGrid;
    public CSActionSequence sequenceData;
    public ControllerTile targetTile;
    public ControllerUnit targetUnit;
    public ControllerTile actingTile;
    public ControllerUnit actingUnit;
    public GameObject effectObj;
    public string valueString = "";

    public CCUnitAICall unitAICall;
    public SpeakerData speaker;
    public DialogueData dialogueData;
    public DialogueOption dialogueOption;
    public CSSpellData unlockedSpell;
    public int objectOfInterestID;
    public ManagerBattleSceneActions.NextScene nextScene;
    public string hoverTextBeforeSequence;

    public List<ControllerTile> attackRangeTiles;

    /// <summary>
    /// No constructor sets these; they start at zero or false.
    /// </summary>
    public int substep;
    public float valueFloat = 0f;
    public float valueFloat2 = 0f;
    public bool valueBool;

    // UNIT ATTACK ACTION
    public CCActionSequence(ControllerTile _targetTile, ControllerTile _actingTile, CCAttack _attack)
    {
        debugName = "No Unit";

        if (_actingTile != null)
        {
            if (_actingTile.unitController != null)
            {
                debugName = _actingTile.unitController.unit.GetLocID();
            }
        }

        attack = _attack;

        // _attack must be non-null, because its action sequence is read here with no check.
        sequenceData = attack.GetActionSequence();
        targetTile = _targetTile;
        actingTile = _actingTile;
        effectObj = null;

        // Units are read from the tiles once, here, so a later change to a tile's unitController
        // doesn't change actingUnit or targetUnit.
        if (_actingTile != null)
        {
            actingUnit = _actingTile.unitController;
        }

        if (_targetTile != null)
        {
            targetUnit = _targetTile.unitController;
        }
    }

    public CCActionSequence(CCAttacking attacking)
    {
        // Unlike the tile constructor, the acting unit comes straight from the CCAttacking record
        // rather than from the acting tile.
        debugName = attacking.attackingUnit != null ? attacking.attackingUnit.unit.GetLocID() : "No Unit";

        attack = attacking.attackData;

        sequenceData = attacking.attackData.GetActionSequence();
        targetTile = attacking.targettedTile;
        actingTile = attacking.attackingTile;
        effectObj = null;
        actingUnit = attacking.attackingUnit;
        targetUnit = attacking.targettedTile != null ? attacking.targettedTile.unitController : null;
    }

    // SYSTEM ACTION
    public CCActionSequence(CSActionSequence _sequenceData, string _debugName)
    {
        // System actions carry no attack, tiles or units, so attack, actingUnit and targetUnit
        // stay null.
        debugName = _debugName;
        sequenceData = _sequenceData;
        targetTile = null;
        actingTile = null;
        effectObj = null;
    }

    public CCActionSequence(CCAttack _attack, string _debugName)
    {
        debugName = _debugName;
        attack = _attack;
        sequenceData = attack.GetActionSequence();
        targetTile = null;
        actingTile = null;
        effectObj = null;
        actingUnit = null;
    }
}
