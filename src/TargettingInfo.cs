/*
 * Holds possible attacks with the maximum and minimum damage taken.
 */
using System.Collections.Generic;
using UnityEngine;

class TargettingInfo
{
    public List<CCAttacking> possibleAttacks = new List<CCAttacking>();
    public int maxDamageTaken;
    public int minDamageTaken;
}
