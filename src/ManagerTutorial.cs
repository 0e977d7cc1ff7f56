/*
 * Picks tutorial tips from the current map entity, lantern count, rooms completed and turn phase,
 * and shows each one at most once. CheckForTutorials tests each condition and passes a tip ID to
 * CreateTutorial. That method drops null or empty IDs, IDs already spawned by this component and
 * IDs the account has dismissed, then records and shows the tip. ManagerTurn calls it at battle
 * start, at each planning phase and on victory.
 */
using System.Collections.Generic;
using UnityEngine;

public class ManagerTutorial : MonoBehaviour
{
    MetaManagerBattleScene meta;
    public List<string> tutorialsSpawned = new List<string>();
    bool allowTutorials = true;

    public enum TutorialSpecialCase
    {
        None,
        DialogueClosed,
    }

    public void SetData(MetaManagerBattleScene data)
    {
        meta = data;
    }
    
    public void CheckForTutorials()
    {
        CheckForTutorials(TutorialSpecialCase.None);
    }

    public void CheckForTutorials(TutorialSpecialCase special)
    {
        if (allowTutorials == false)
        {
            return;
        }

        // The entity's own tutorial ID is tried before the generic tips.
        if (meta.managerAreas.GetCurrentEntity().GetEntityData().tutorialID != "")
        {
            CreateTutorial(meta.managerAreas.GetCurrentEntity().GetEntityData().tutorialID);
        }

        if (meta.managerAreas.GetCurrentEntity().entityType == CSMapEntity.Type.Battle)
        {
            CreateTutorial("HowToPlay1");
        }

        // With maxTurns 5, HowToPlay2 fires at lantern 4 and HowToPlay3 at lantern 3.
        int maxTurns = meta.metaManagerAllScenes.GetStartingData().maxTurns;
        if (meta.managerAreas.GetCurrentEntity().entityType == CSMapEntity.Type.Battle &&
            meta.managerResources.GetCurrentLantern() == maxTurns - 1)
        {
            CreateTutorial("HowToPlay2");
        }
        if (meta.managerAreas.GetCurrentEntity().entityType == CSMapEntity.Type.Battle &&
            meta.managerResources.GetCurrentLantern() == maxTurns - 2)
        {
            CreateTutorial("HowToPlay3");
        }

        if (meta.managerAreas.GetCurrentEntity().entityType == CSMapEntity.Type.Battle &&
            meta.managerTurn.GetPhase() == ManagerTurn.Phase.Win)
        {
            CreateTutorial("AfterFirstBattle");
        }

        if (meta.managerAreas.GetCurrentEntity().entityType == CSMapEntity.Type.Campfire)
        {
            CreateTutorial("Campfires2");
        }

        if (meta.managerAreas.GetCurrentEntity().entityType == CSMapEntity.Type.Battle &&
            meta.managerSave.s.runData.roomsCompletedInCurrentArea >= 4)
        {
            CreateTutorial("AttackOrderTut");
        }

        if (meta.managerAreas.GetCurrentEntity().entityType == CSMapEntity.Type.Battle &&
            meta.managerSave.s.runData.roomsCompletedInCurrentArea >= 4 &&
            meta.managerResources.GetCurrentLantern() == maxTurns - 1)
        {
            CreateTutorial("MovingUnitsTut");
        }

        if (meta.managerAreas.GetCurrentEntity().entityType == CSMapEntity.Type.Battle &&
            ManagerBoardInfo.GetChampionUnit(meta).unit.GetPreventHazardsAndBonusObjectives() == false &&
            meta.managerSave.s.runData.roomsCompletedInCurrentArea >= 2)
        {
            CreateTutorial("ArtifactsTut");
        }

        // UnequipTut needs the DialogueClosed case; the parameterless overload never passes it.
        if (meta.managerAreas.GetCurrentEntity().entityType == CSMapEntity.Type.Battle &&
            special == TutorialSpecialCase.DialogueClosed)
        {
            CreateTutorial("UnequipTut");
        }
    }

    void CreateTutorial(string locID)
    {
        if (locID == "" || locID == null)
        {
            return;
        }

        // tutorialsSpawned only lasts for this component's lifetime, while dismissed IDs come from
        // account save data.
        if (tutorialsSpawned.Contains(locID))
        {
            return;
        }
        if (meta.managerSave.s.accountData.tutorialTipsDismissed.Contains(locID))
        {
            return;
        }

        tutorialsSpawned.Add(locID);

        meta.managerBattleSceneActions.ShowTutorial(locID);
    }
}
