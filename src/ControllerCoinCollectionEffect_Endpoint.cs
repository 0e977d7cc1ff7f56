/*
 * Component with empty Start and Update methods, holding no data or behavior.
 */
using UnityEngine.EventSystems;
using UnityEngine;

public class ControllerCoinCollectionEffect_Endpoint : MonoBehaviour
{
    void Start()
    {
    }
    void Update()
    {
    }
}
