using UnityEngine;

/// <summary>
/// After a lost battle the board fades to black, leaving the fallen champion, from whom the
/// run's defeated units burst out (ManagerLoss).
/// </summary>
public class ControllerLoseBattlePanel : MonoBehaviour
{
    public GameObject panelObj;

    public SpriteRenderer background;

    public SpriteRenderer champion;

    public float fadeTime = 1f;

    public void SetPanel(MetaManagerBattleScene data)
    {
        panelObj.SetActive(true);
        background.color = new Color(background.color.r, background.color.g, background.color.b, 0);
        LeanTween.alpha(background.gameObject, 1f, fadeTime);
        champion.sprite = data.managerSave.s.runData.champion.GetUnit().GetMainSprite();
    }
}
