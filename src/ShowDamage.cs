/*
 * Shows damage and incoming damage while the D key is held or the pointer is over this element,
 * and tints the label red. isCurrentlyVisible limits Show and Hide to changes of state. Show hides
 * the attack order overlay first; Hide clears the UI text and turns the damage display off.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ShowDamage : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public TMPro.TextMeshProUGUI text;
    private bool hoveringOver;
    private bool isCurrentlyVisible;

    private Color hoverTextColor = Color.red;
    private Color initialTextColor;

    KeyCode key = KeyCode.D;

    private void Awake()
    {
        // Captures the starting label color that Hide restores.
        initialTextColor = text.color;
    }

    private void Update()
    {

        // Runs every frame; with the key up and no hover it calls Hide, which does nothing unless
        // the overlay is showing.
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
            FindObjectOfType<ShowAttackOrder>().Hide();
            isCurrentlyVisible = true;
            text.color = hoverTextColor;
            FindObjectOfType<ManagerUI>().ShowDamage(true);
            FindObjectOfType<ManagerUI>().ShowIncomingDamage();
        }
    }

    public void Hide()
    {
        if (isCurrentlyVisible)
        {
            isCurrentlyVisible = false;
            text.color = initialTextColor;
            FindObjectOfType<ManagerUI>().ClearText();
            FindObjectOfType<ManagerUI>().ShowDamage(false);
        }
    }
}
