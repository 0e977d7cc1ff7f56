using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Only holds a reference to a toggle for the settings menu to use.
/// </summary>
public class ControllerToggle : MonoBehaviour
{
    public Toggle toggle;
}
