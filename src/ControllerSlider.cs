/*
 * Pairs a slider with an optional percentage label, for example 0.37 becomes "37%". It plays a
 * click through the sound manager found in Awake, if there is one.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ControllerSlider : MonoBehaviour
{
    public Slider slider;
    public TextMeshProUGUI percentageText;

    private ManagerSound managerSound;

    private void Awake()
    {
       managerSound = FindObjectOfType<ManagerSound>();
    }

    public void PlaySFX()
    {
        if (managerSound != null)
            managerSound.PlayClick();
    }

    public void SetPercent()
    {
        var percent = Mathf.RoundToInt(slider.value * 100f);

        if(percentageText != null)
            percentageText.text = percent + "%";
    }
}
