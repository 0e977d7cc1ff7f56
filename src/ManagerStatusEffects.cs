/*
 * Exposes one CSAttack reference, serialized by Unity as a public field.
 */
using UnityEngine;

public class ManagerStatusEffects : MonoBehaviour
{
    public CSAttack frozenAttack;
}
