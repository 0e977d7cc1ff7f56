/*
 * Slides the bottom button background between two anchor points over 0.25 s. The panel starts
 * locked open, so TryHide and Show do nothing until SlideButtonHide runs; that method always
 * slides down and clears the lock.
 */
using UnityEngine;

public class ControllerBottomButtonPanel : MonoBehaviour
{
    public void SlideButtonTryHide()
    {
        if (this.panelLockedOpen)
        {
            return;
        }
        LeanTween.move(this.buttonBackground, this.slidePointBottom.transform.position, 0.25f);
    }

    public void SlideButtonHide()
    {
        LeanTween.move(this.buttonBackground, this.slidePointBottom.transform.position, 0.25f);
        this.panelLockedOpen = false;
    }

    public void SlideButtonShow()
    {
        if (this.panelLockedOpen)
        {
            return;
        }
        LeanTween.move(this.buttonBackground, this.slidePointTop.transform.position, 0.25f);
    }

    public GameObject slidePointBottom;

    public GameObject slidePointTop;

    public GameObject buttonBackground;

    public float buttonHidePos = -7.5f;

    public float buttoShowPos = -5.75f;

    /// <summary>
    /// Starts true, and only SlideButtonHide clears it.
    /// </summary>
    private bool panelLockedOpen = true;
}
