using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Screen overlay that pulses once the turn timer runs out, until the battle ends.
/// </summary>
public class ControllerOutOfTime : MonoBehaviour
{
    public GameObject effectObj;

    public Image overlay;

    public float maxAlpha = 0.5f;

    public float pulseTime = 1f;

    /// <summary>
    /// The overlay fades in from clear and then pulses back and forth.
    /// </summary>
    public void StartOutOfTimeEffect()
    {
        effectObj.SetActive(true);
        overlay.color = new Color(overlay.color.r, overlay.color.g, overlay.color.b, 0);
        LeanTween.alpha(overlay.rectTransform, maxAlpha, pulseTime).setLoopPingPong();
    }

    /// <summary>
    /// Also safe when the effect never started.
    /// </summary>
    public void ResetOutOfTimeEffect()
    {
        LeanTween.cancel(overlay.gameObject);
        effectObj.SetActive(false);
    }
}
