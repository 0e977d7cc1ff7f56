/*
 * Asset holding an ordered array of actions that together form one sequence.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "NewAttackAnimation", menuName = "Custom/Action Sequence", order = 100)]
public class CSActionSequence : ScriptableObject 
{
    public CSAction[] actions;

}
