/*
 * Holds the inspector references for the reset-battle button's object, button and label.
 */
using UnityEngine.EventSystems;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ControllerButtonResetBattle : MonoBehaviour
{
    public GameObject buttonObj;
    public Button button;
    public TextMeshProUGUI text;
}
