/*
 * A displayable stat: a number and/or a string, good and bad flags, an optional attack, and a list
 * of reasons. Each reason is itself a CCStat and explains one contribution to the value.
 */
using System.Collections.Generic;

[System.Serializable]
public class CCStat
{
    public int value;
    public string valueString;
    public bool isGood;
    public bool isBad;
    public CCAttack attack;
    List<CCStat> reasons = new List<CCStat>();
    public CCStat(int _value) {
        value = _value;
    }
    public CCStat(string _value) { 
        valueString = _value;
    }
    public CCStat(string _value, CCAttack _attack)
    {
        valueString = _value;
        attack = _attack;
    }
    public CCStat(int _valueInt, string _valueString) {
        valueString = _valueString;
        value = _valueInt;
    }

    public CCStat(int _valueInt, string _valueString, bool _isGood, bool _isBad)
    {
        valueString = _valueString;
        value = _valueInt;
        isGood = _isGood;
        isBad = _isBad;
    }

    /// <summary>
    /// Each reason carries its own amount and flags, so a total can be shown together with what
    /// made it up.
    /// </summary>
    public void AddReason(int _value, string _reasonString, bool _isGood, bool _isBad)
    {
        CCStat reason = new CCStat(_value, _reasonString);
        reason.isGood = _isGood;
        reason.isBad = _isBad;
        reasons.Add(reason);
    }
    public void AddReason(string _reasonString, bool _isGood, bool _isBad)
    {
        CCStat reason = new CCStat(_reasonString);
        reason.isGood = _isGood;
        reason.isBad = _isBad;
        reasons.Add(reason);
    }

    public List<CCStat> GetReasons() { 
        return reasons;
    }

    public void CheckValueAgainstBase(int baseValue)
    {
        // Flags the value against its base. Example: base 3 and value 5 set good, base 3 and value
        // 1 set bad, and equal values leave both flags as they were.
        if (baseValue < value)
        {
            isGood = true;
            isBad = false;
        }
        else if (baseValue > value)
        {
            isBad = true;
            isGood = false;
        }
    }
}
