using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Statues of the party that made the account's high score, one unit to a statue in party order.
/// Statues without a unit are hidden.
/// </summary>
public class ControllerStatues : MonoBehaviour
{
    public List<ControllerStatue> statues;

    public void SetStatues(MetaManagerBattleScene data)
    {
        List<CCUnit> highScoreParty = data.managerSave.s.accountData.highScoreParty;
        for (int i = 0; i < statues.Count; i++)
        {
            if (highScoreParty == null || i >= highScoreParty.Count)
            {
                statues[i].gameObject.SetActive(false);
                continue;
            }
            statues[i].gameObject.SetActive(true);
            statues[i].statueSprite.sprite = highScoreParty[i].GetSprites()[0];
        }
    }
}
