/*
 * Hides the system mouse cursor as soon as this component wakes.
 */
using UnityEngine;

public class TrailerHideCursor : MonoBehaviour
{
    private void Awake()
    {
        Cursor.visible = false;
    }
}
