/*
 * Plays a one-shot area title card as soon as the object wakes. The divider line grows from zero
 * width, then the area title fades in, then the boss title fades in, and after a one-second hold
 * both titles and the line fade out. Each step is started from the completion callback of the
 * tween before it, so the chain runs Awake, ExpandLine, FadeTitleIn, FadeBossTitleIn, FadeAllOut.
 * Both title strings are fixed in Awake.
 */
using System;
using TMPro;
using UnityEngine;

public class ControllerAreaTitle : MonoBehaviour
{
    private void Awake()
    {
        this.panelObj.SetActive(true);
        Color areaTitleColor = this.areaTitle.color;
        Color bossTitleColor = this.bossTitle.color;
        // Alpha starts at zero so both titles stay invisible until their own fade-in. The line's x
        // scale starts at zero so ExpandLine can grow it.
        areaTitleColor.a = 0f;
        bossTitleColor.a = 0f;
        this.areaTitle.color = areaTitleColor;
        this.bossTitle.color = bossTitleColor;
        this.line.transform.localScale = new Vector3(0f, 1f, 1f);
        this.areaTitle.text = "The Dungeon";
        this.bossTitle.text = "Area Boss: King Fetterbite";
        this.ExpandLine();
    }

    private void ExpandLine()
    {
        // The line grows on x from 0 to full width over 0.25 s, and the title fades start only
        // after it completes.
        LeanTween.scaleX(this.line.gameObject, 1f, 0.25f).setOnComplete(new Action(this.FadeTitleIn)).setOnComplete(new Action(this.FadeTitleIn));
    }

    private void FadeTitleIn()
    {
        // Keeps the current RGB and tweens alpha from 0 to 1 over one second. On completion it
        // hands off to the boss title fade.
        LeanTween.value(this.areaTitle.gameObject, delegate(Color a)
        {
            this.areaTitle.color = a;
        }, new Color(this.areaTitle.color.r, this.areaTitle.color.g, this.areaTitle.color.b, 0f), new Color(this.areaTitle.color.r, this.areaTitle.color.g, this.areaTitle.color.b, 1f), 1f).setOnComplete(new Action(this.FadeBossTitleIn));
    }

    private void FadeBossTitleIn()
    {
        LeanTween.value(this.bossTitle.gameObject, delegate(Color a)
        {
            this.bossTitle.color = a;
        }, new Color(this.bossTitle.color.r, this.bossTitle.color.g, this.bossTitle.color.b, 0f), new Color(this.bossTitle.color.r, this.bossTitle.color.g, this.bossTitle.color.b, 1f), 1f).setOnComplete(new Action(this.FadeAllOut));
    }

    private void FadeAllOut()
    {
        // Both delayed calls use the boss title's object as owner and the same one-second delay,
        // so the two titles fade out together over 0.5 s.
        LeanTween.delayedCall(this.bossTitle.gameObject, 1f, delegate()
        {
            LeanTween.value(this.areaTitle.gameObject, delegate(Color a)
            {
                this.areaTitle.color = a;
            }, new Color(this.areaTitle.color.r, this.areaTitle.color.g, this.areaTitle.color.b, 1f), new Color(this.areaTitle.color.r, this.areaTitle.color.g, this.areaTitle.color.b, 0f), 0.5f);
        });
        LeanTween.delayedCall(this.bossTitle.gameObject, 1f, delegate()
        {
            LeanTween.value(this.bossTitle.gameObject, delegate(Color a)
            {
                this.bossTitle.color = a;
            }, new Color(this.bossTitle.color.r, this.bossTitle.color.g, this.bossTitle.color.b, 1f), new Color(this.bossTitle.color.r, this.bossTitle.color.g, this.bossTitle.color.b, 0f), 0.5f);
        });
        // This fade has no delay, so the line fades over 1.5 s starting while the titles are still
        // held visible.
        LeanTween.alpha(this.line, 0f, 1.5f);
    }

    public GameObject panelObj;

    public RectTransform line;

    public TextMeshProUGUI areaTitle;

    public TextMeshProUGUI bossTitle;
}
