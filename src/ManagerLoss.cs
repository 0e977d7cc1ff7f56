/*
 * Runs the loss sequence. ShowLossDialogue stores the scene data that the other methods read, then
 * shows the dialogue for the current area. ShowDefeatedUnits throws each defeated unit's sprite
 * out from the champion, one at a time on LeanTween delays, and then shows a follow-up dialogue.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class ManagerLoss : MonoBehaviour
{
    public ControllerLoseBattlePanel controllerLoseBattlePanel;
    public ControllerLossEffect controllerLossEffect;
    MetaManagerBattleScene data;
    [Header("DIALOGUE")]
    public RoomDialogueData dialogueData;
    public List<DialogueData> areaDialogues;
    public DialogueData dialogueDataFollowUp;
    public DialogueData dialogueDataFollowUp_Area1;

    int defeatedIndex = 0;
    float delay = 0.05f;
    public void ShowLossDialogue(MetaManagerBattleScene meta)
    {
        data = meta;
        DialogueData areaDialogue;
        // An area number past the end of the list falls back to the first entry. With 3 entries,
        // area 3 uses index 0.
        if (data.managerAreas.GetCurrentArea().GetAreaNumber() >= this.areaDialogues.Count)
        {
            ManagerDebug.RecordError(string.Format("Dialogue data missing!"));
            areaDialogue = this.areaDialogues[0];
        }
        else
        {
            areaDialogue = areaDialogues[meta.managerAreas.GetCurrentArea().GetAreaNumber()];
        }
        
        data.managerBattleSceneActions.ShowDialogueAndChangeSpeaker(areaDialogue, dialogueData.dialogueColor, dialogueData.dialogueSprite, dialogueData.speakerLocID, dialogueData.speakerVoiceFreq, null);
    }

    public void ShowDefeatedUnits()
    {
        // Spreads the units over about 5 seconds, clamped to 0.05–0.25. 10 units give 0.25, 50
        // give 0.1, 200 give 0.05, and 0 units divide to infinity, which clamps to 0.25.
        delay = 5f / (data.managerSave.s.runData.defeatedUnits.Count);
        delay = Mathf.Min(delay, 0.25f);
        delay = Mathf.Max(0.05f, delay);
        ShowNextDefeatedUnit();
    }

    /// <summary>
    /// Runs one step past the last unit, where ShowDefeatedUnit returns early, before the
    /// follow-up. It stops after at most 100 steps. Each step waits the computed delay.
    /// </summary>
    void ShowNextDefeatedUnit()
    {
        ShowDefeatedUnit();
        defeatedIndex++;
        if (defeatedIndex > data.managerSave.s.runData.defeatedUnits.Count || defeatedIndex >= 100)
        {
            ShowDialogueFollowUp();
        }
        else
        {
            LeanTween.delayedCall(gameObject, delay, () => { ShowNextDefeatedUnit(); });
        }
    }

    void ShowDefeatedUnit()
    {
        if (defeatedIndex >= data.managerSave.s.runData.defeatedUnits.Count)
            return;

        data.managerSound.PlayTalk(1, 1);
        CCUnit unit = data.managerSave.s.runData.defeatedUnits[defeatedIndex];
        Vector3 startPos = controllerLoseBattlePanel.champion.transform.position;
        Vector3 endPos = startPos + (Vector3)RandomUnitVector() * Random.Range(1f, 2f);
        startPos.z = endPos.y;
        endPos.z = endPos.y;


        Vector3 offset = new Vector3(0, 0.5f);

        GameObject deadUnit = Instantiate(Resources.Load("Prefabs/DeadUnit") as GameObject, controllerLoseBattlePanel.champion.transform.position, Quaternion.identity);
        deadUnit.GetComponent<SpriteRenderer>().sprite = unit.GetSprites()[0];
        // Both middle points are raised 0.5 above the straight line, so the sprite arcs from
        // startPos to endPos.
        LTBezierPath path = new LTBezierPath(new Vector3[] {
                startPos,
                endPos + offset,
                startPos + offset,
                endPos,
            });

        LeanTween.move(deadUnit, path, 0.5f).setEase(LeanTweenType.easeInOutQuad);

    }

    public Vector2 RandomUnitVector()
    {
        float random_angle = Random.Range(0, 360f);
        return new Vector2(Mathf.Cos(random_angle), Mathf.Sin(random_angle));
    }

    public void ShowScorePanel()
    {
        data.managerUI.controllrScorePanel.ShowPanel(false, data);
    }

    public void ShowDialogueFollowUp()
    {
        // Area 0 gets its own follow-up dialogue, and every other area shares one.
        if (data.managerAreas.GetCurrentArea().GetAreaNumber() == 0)
        {
            data.managerBattleSceneActions.ShowDialogue(dialogueDataFollowUp_Area1, null, false);
        }
        else
        {
            data.managerBattleSceneActions.ShowDialogue(dialogueDataFollowUp, null, false);
        }

    }

    public static CSUnitData GetNextUnitToUnlock(MetaManagerBattleScene meta)
    {
        return null;
    }
}
