/*
 * Holds a dropdown reference for other code; it has no behaviour itself.
 */
using UnityEngine;
using TMPro;

public class ControllerDropDown : MonoBehaviour {
    public TMP_Dropdown dropdown;
}
