using TMPro;
using UnityEngine;

/// <summary>
/// The tooltip box that ManagerToolTip fills; it sits next to the mouse.
/// </summary>
public class ControllerToolTip : MonoBehaviour
{
    public TextMeshProUGUI text;

    public Vector3 offset;

    public void UpdatePosition()
    {
        transform.position = Input.mousePosition + offset;
    }
}
