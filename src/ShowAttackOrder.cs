/*
 * Shows the attack order overlay while the A key is held or the pointer is over this element, and
 * tints the label yellow. Update decides each frame, and isCurrentlyVisible makes Show and Hide
 * act only when the state changes. Show first clears the damage overlay before this one appears.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ShowAttackOrder : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public TMPro.TextMeshProUGUI text;
    private bool hoveringOver;
    private bool isCurrentlyVisible;

    private Color hoverTextColor = Color.yellow;
    private Color initialTextColor;

    KeyCode key = KeyCode.A;
    private void Awake()
    {
        // Stores the label's starting color so Hide can restore it.
        initialTextColor = text.color;
    }

    private void Update()
    {
        if (Input.GetKey(key) || hoveringOver)
        {
            Show();
        }
        else
        {
            Hide();
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        hoveringOver = true;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        hoveringOver = false;
    }

    private void Show()
    {
        if (!isCurrentlyVisible)
        {
            FindObjectOfType<ShowDamage>().Hide();
            isCurrentlyVisible = true;
            text.color = hoverTextColor;
            FindObjectOfType<ManagerUI>().ShowAttackOrder();
        }
    }
    public void Hide()
    {
        if (isCurrentlyVisible)
        {
            isCurrentlyVisible = false;
            text.color = initialTextColor;
            FindObjectOfType<ManagerUI>().ClearText();
        }
    }
}
