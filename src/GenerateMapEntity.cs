/*
 * Declares a MonoBehaviour component that has no fields or methods.
 */
using UnityEngine;
using UnityEngine.Assertions;

public class GenerateMapEntity : MonoBehaviour
{
}
