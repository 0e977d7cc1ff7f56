/*
 * Drives the look of a UI button through four states. Pointer enter, exit and click events call
 * private setters, which cancel running tweens on the object, use LeanTween to tween its scale and
 * the alpha of the optional highlight image, and recolor the text and image. The private
 * interactable and selected flags gate those events, and they change only through SetInteractable
 * and SetSelected, which can also switch the attached Button component. Awake has to run first so
 * that the original scale and the Button reference are captured before any state uses them.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
 
public class ButtonAnimations : MonoBehaviour,
IPointerEnterHandler, // required interface when using the OnPointerEnter method.
IPointerExitHandler,
IPointerClickHandler
{
 
  public enum ButtonState {Normal, Highlighted, Pressed, Disabled}
  /// <summary>
  /// Each state method sets this field, and nothing in this class reads it.
  /// </summary>
  public ButtonState buttonState;
  bool interactable = true;
 
  [Header("SETTINGS")]
  public bool disableAfterClicking;
  bool selected;
 
  [Header("TEXT & IMAGE")]
  public TextMeshProUGUI text;
  public Image image;
  public Color startingColor = new Color(0.95f, 0.95f, 0.95f);
  public Color highlightedColor = new Color(1f, 1f, 1f);
  public Color pressedColor = new Color(0.9f, 0.9f, 0.9f);
  public Color deactivatedColor = new Color(0.6f, 0.6f, 0.6f);
 
  [Header("HIGHLIGHTOBJECT")]
  public Image highlight;
 
  [Header("BUTTON SCALE")]
  public float highlightScale = 1.05f;
  public float pressedScale = 0.95f;
  Vector3 startingScale = Vector3.one;

  [Header("SFX")]
  public bool playSFXOnHover;

  Button button;
 
 
  void Awake()
  {
    // Captured here so that the highlight and pressed scales multiply the scale set in the editor:
    // a local scale of 2 with highlightScale 1.05 tweens to 2.1.
    startingScale = transform.localScale;
    button = GetComponent<Button>();
    SetTextColor(startingColor);
  }

  public void OnPointerEnter(PointerEventData ped)
  {
    if(!interactable)
      return;

    // While the button is selected, hover events leave the highlighted look from SetSelected in
    // place.
    if(selected)
      return;

    SetHighlightedState();

  }

  public void OnPointerExit(PointerEventData ped)
  {
    if(!interactable)
      return;

    if(selected)
      return;

    SetNormalState();
  }
 
    public void OnPointerClick (PointerEventData pointerEventData)
    {
      if(!interactable)
        return;

      SetClickedState();

    }
 
    void SetNormalState()
    {
      buttonState = ButtonState.Normal;
      // Cancelling first stops a half-finished tween from the previous state from competing with
      // the new one.
      LeanTween.cancel(gameObject);
      LeanTween.scale(gameObject, startingScale, 0.2f);
 
      if(highlight != null)
        LeanTween.alpha(highlight.rectTransform, 0f, 0.2f);
 
      SetTextColor(startingColor);
    }
 
    void SetHighlightedState()
    {
      buttonState = ButtonState.Highlighted;
      LeanTween.cancel(gameObject);
      LeanTween.scale(gameObject, startingScale*highlightScale, 0.2f);
 
      if(highlight != null)
        LeanTween.alpha(highlight.rectTransform, 1f, 0.2f);

      if(playSFXOnHover)
      {
        ManagerSound managerSound = FindObjectOfType<ManagerSound>();
        if(managerSound != null)
        {
          managerSound.PlayHover();
        }
      }

      SetTextColor(highlightedColor);
    }

    void SetDeactivatedState()
    {
      buttonState = ButtonState.Disabled;
      LeanTween.cancel(gameObject);
      LeanTween.scale(gameObject, startingScale, 0.2f);
 
      if(highlight != null)
        LeanTween.alpha(highlight.rectTransform, 0f, 0.2f);
 
      if(button != null)
        button.interactable = false;
  
      SetTextColor(deactivatedColor);
    }
 
    void SetClickedState()
    {
      buttonState = ButtonState.Pressed;
      LeanTween.cancel(gameObject);
      LeanTween.scale(gameObject, startingScale*pressedScale, 0.1f);
 
      if(highlight != null)
        LeanTween.alpha(highlight.rectTransform, 1f, 0.2f);

      SetTextColor(pressedColor);

      // Only the Button component is disabled here, and the interactable flag stays true, so this
      // script still reacts to pointer events.
      if(disableAfterClicking)
      {
        if(button != null)
          button.interactable = false;
      }
    }

    /// <summary>
    /// Passing false only clears the flag, and the button keeps its highlighted look until the
    /// pointer next enters and exits.
    /// </summary>
    public void SetSelected(bool _selected)
    {
      selected = _selected;

      if(selected)
      {
        SetHighlightedState();
      }
    }

    public void SetInteractable(bool _interactable)
    {
      interactable = _interactable;

      if(interactable)
      {
        if(button != null)
          button.interactable = true;
        SetNormalState();
      }
      else
      {
        SetDeactivatedState();
      }
    }

    void SetTextColor(Color color)
    {
      if(text != null)
      text.color = color;

      if(image != null)
      image.color = color;
    }
}
