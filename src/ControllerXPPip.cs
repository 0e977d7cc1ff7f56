/*
 * Switches one XP pip between its lit and unlit sprites, enabling its particle object only while
 * lit.
 */
using UnityEngine;

public class ControllerXPPip : MonoBehaviour
{
    public Sprite onSprite;
    public Sprite offSprite;

    public SpriteRenderer spriteRenderer;
    public GameObject psystem;

    public void TurnOn()
    {
        this.spriteRenderer.sprite = onSprite;
        psystem.SetActive(true);
    }
    public void TurnOff()
    {
        this.spriteRenderer.sprite = offSprite;
        psystem.SetActive(false);
    }
}
