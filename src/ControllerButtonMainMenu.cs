/*
 * Holds the inspector references for a main menu button's object, label and button.
 */
using UnityEngine.EventSystems;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ControllerButtonMainMenu : MonoBehaviour
{
    public GameObject obj;
    public TextMeshProUGUI text;
    public Button button;
}
