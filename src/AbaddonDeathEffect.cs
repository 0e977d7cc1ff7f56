/*
 * Plays an explosion, then after half a second stretches whiteSphere 20 wide in 0.25 s and 20 tall
 * over 10 s, with a magic sound.
 */
using UnityEngine;

public class AbaddonDeathEffect : MonoBehaviour
{
    public GameObject whiteSphere;

    public void SetDeathEffect(MetaManagerBattleScene data)
    {
        data.managerSound.PlayExplosion(0.75f, 0.75f);
        LeanTween.delayedCall(whiteSphere, 0.5f, delegate
        {
            LeanTween.scaleX(whiteSphere, 20f, 0.25f);
            LeanTween.scaleY(whiteSphere, 20f, 10f);
            data.managerSound.PlayMagic(0.25f);
        });
    }
}
