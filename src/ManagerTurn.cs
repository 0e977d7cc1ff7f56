/*
 * Runs a battle as a phase state machine. SetPhase stores the new phase, reports it to the debug
 * manager and runs that phase's entry work. Update moves the battle on whenever the shared action
 * queue is idle: SetUp → StartOfBattle → PlanningPhase, and EnvironmentAttack → EndOfAttackPhase →
 * PlanningPhase. During planning, the end-turn button or Space/keypad Enter starts an attack
 * phase, which QueueAttacks works through one unit per idle frame. SetData must come before any
 * phase is set, because almost every method reads the shared battle-scene data.
 */
using System.Collections.Generic;
using UnityEngine;

public class ManagerTurn : MonoBehaviour
{
    /// <summary>
    /// Update never advances out of PreBattle, and CheckIfBattleIsOver ignores it, so a SetPhase
    /// call from elsewhere has to start the battle.
    /// </summary>
    Phase phase = Phase.PreBattle;
    /// <summary>
    /// Position in allUnits of the next unit QueueAttacks will try; ResetUnitList puts it back to
    /// 0.
    /// </summary>
    int attackingUnitIndex;
    /// <summary>
    /// Occupied-tile units in descending CompareTo order, rebuilt from the board by ResetUnitList.
    /// </summary>
    List<ControllerUnit> allUnits = new List<ControllerUnit>();
    MetaManagerBattleScene data;
    /// <summary>
    /// Makes PhaseWin's body run only once per component, even if Win is set again.
    /// </summary>
    bool phaseWon;
    /// <summary>
    /// CheckIfBattleIsOver reads this flag and checks it before the win condition, so a loss
    /// outranks a win.
    /// </summary>
    public bool battleIsLost;

    /// <summary>
    /// The declared order is not the run order; SetPhase and Update decide the flow.
    /// </summary>
    public enum Phase
    {
        SetUp,
        StartOfAttackPhase,
        AttackPhase,
        EndOfAttackPhase,
        PlanningPhase,
        EndOfPlanningPhase,
        Win,
        Loss,
        PreBattle,
        StartOfBattle,
        EnvironmentAttack,
    }

    public void SetData(MetaManagerBattleScene _data)
    {
        data = _data;
    }

    public Phase GetPhase()
    {
        return phase;
    }

    public void StartAttackPhase()
    {
        SetPhase(Phase.StartOfAttackPhase);
    }

    /// <summary>
    /// The phase is stored before the switch, so a handler that calls SetPhase itself nests the
    /// call and leaves the innermost phase set. For example, StartOfAttackPhase ends in
    /// AttackPhase, and a CheckIfBattleIsOver inside a handler can end in Win or Loss.
    /// </summary>
    public void SetPhase(Phase newPhase)
    {
        data.managerDebug.SetPhase(newPhase.ToString());

        phase = newPhase;
        switch (phase)
        {
            case Phase.SetUp:

                PhaseSetup();

                break;
            case Phase.StartOfBattle:

                PhaseStartOfBattle();

                break;
            case Phase.PlanningPhase:

                PhasePlanningTurn();

                break;
            case Phase.EndOfPlanningPhase:

                PhaseEndOfPlanningPhase();

                break;

            case Phase.StartOfAttackPhase:

                PhaseStartOfAttackPhase();

                break;

            // No entry work here; QueueAttacks, called from Update, drives this phase.
            case Phase.AttackPhase:

                break;
            
            case Phase.EnvironmentAttack:

                PhaseEnvironmentAttack();

                break;


            case Phase.EndOfAttackPhase:

                PhaseEndOfAttackPhase();

                break;


            case Phase.Win:

                PhaseWin();

                break;

            case Phase.Loss:
                PhaseLoss();

                break;

            // PreBattle has no case, so setting it lands here; the phase is still stored.
            default:

                ManagerDebug.RecordError(string.Format("Phase {0} has not been integrated.", phase));

                break;

        }
    }

    void PhaseSetup()
    {
        CheckIfBattleIsOver();
    }

    /// <summary>
    /// The list is rebuilt first so that the StartOfBattle triggers below reach every unit
    /// currently on the board.
    /// </summary>
    void PhaseStartOfBattle()
    {
        ResetUnitList();
        data.managerResources.controllerFastForward.ShowButton(data);
        data.managerTutorial.CheckForTutorials();

        if (data.managerAreas.GetCurrentEntity().GetEntityData().checkReachingAbaddonSteamAchievements)
        {
            SteamAchievments.ReachedAbaddon(data);
        }

        foreach (ControllerUnit cu in allUnits)
        {
            ManagerBattleTriggers.CheckTriggers(cu, CCBattleTrigger.Trigger.StartOfBattle, data);
        }

    }

    void PhaseStartOfAttackPhase()
    {
        data.managerSound.PlayClick();

        data.managerBattleSceneActions.CreateRoundTitle("Round_Battle", false);
        data.managerUI.controllerPhaseInfo.SetPhase("Battle_Title", "Battle", data);
        data.managerBattleStats.IncrementTurnStat();
        data.managerUI.UpdateDisplayedUnitOrEquipment(null, null);
        Highlight.ResetHighlightsAndOutlines(null, null, data.tiles);

        data.managerUI.endTurnButton.DisableButton(false, data);
        data.managerUI.controllerSpellPanel.ActivateSpells(false);

        // Resets each unit's per-turn stats, re-sorts the attack order and sets attackingUnitIndex
        // back to 0 before any attack is queued.
        ResetUnitList();

        // QueueAttacks holds off while the action queue reports running actions, so anything these
        // calls queue delays the first unit's attacks.
        data.managerBattleSceneActions.ActionWait();
        data.managerBattleSceneActions.ActionWait();

        // The phase is already AttackPhase when this handler returns.
        SetPhase(Phase.AttackPhase);
    }

    void PhaseEnvironmentAttack()
    {
        // The round title appears only when a hazard with an environment trigger exists;
        // Environment triggers are checked either way, and Update moves on to EndOfAttackPhase
        // once the queue is idle.
        if (data.hazard != null && data.hazard.ContainsEnvironmentTrigger())
        {
            data.managerBattleSceneActions.CreateRoundTitle(data.hazard.GetTitleLocID(), false);
        }
        data.managerBattleSceneActions.CheckTriggerEnvironment(CCBattleTrigger.Trigger.Environment);
    }

    void PhaseEndOfAttackPhase()
    {
        data.managerBattleSceneActions.CreateRoundTitle("Round_RoundEnd", false);

        data.managerBattleSceneActions.RemoveArmor();

        // Rounds taken 0 fires EndOfFirstRound and 1 fires EndOfSecondRound; EndOfRound fires
        // every round after those. Triggers use the list built at the start of the attack phase.
        if (data.managerResources.GetRoundsTaken(data) == 0)
        {

            foreach (ControllerUnit cu in allUnits)
            {
                ManagerBattleTriggers.CheckTriggers(cu, CCBattleTrigger.Trigger.EndOfFirstRound, data);
            }
        }

        if (data.managerResources.GetRoundsTaken(data) == 1)
        {
            foreach (ControllerUnit cu in allUnits)
            {
                ManagerBattleTriggers.CheckTriggers(cu, CCBattleTrigger.Trigger.EndOfSecondRound, data);
            }
        }

        foreach (ControllerUnit cu in allUnits)
        {
            ManagerBattleTriggers.CheckTriggers(cu, CCBattleTrigger.Trigger.EndOfRound, data);
        }

        data.managerBattleSceneActions.RemoveExpiredTileEffects();
        data.managerBattleSceneActions.CheckTriggerEnvironment(CCBattleTrigger.Trigger.EndOfRound);

        // This can switch to Win or Loss, and the steps below still run afterwards. Because the
        // phase is then no longer EndOfAttackPhase, Update will not move it on to planning.
        CheckIfBattleIsOver();

        ResetUnitList();

        data.managerBattleSceneActions.DecreaseTurnTimer();
    }

    void PhasePlanningTurn()
    {
        // The planning title is skipped on the lantern value equal to maxTurns; see
        // IsBattlePlanningPhase.
        if (IsBattlePlanningPhase())
        {
            data.managerUI.controllerPhaseInfo.SetPhase("BattlePlanning_Title", "BattlePlanning_Description", data);
        }

        data.managerUI.controllerBattleSceneMenu.EnableMenu(data);

        data.managerUI.endTurnButton.EnableButton(data);
        data.managerUI.controllerSpellPanel.ActivateSpells(true);

        // Marks every unit as not having taken its turn and records its start-of-round position
        // before the player plans.
        ResetExhaustion();

        data.managerTutorial.CheckForTutorials();
    }
    void PhaseEndOfPlanningPhase()
    {
    }

    void PhaseWin()
    {
        if (phaseWon)
        {
            return;
        }

        phaseWon = true;

        data.managerUI.controllerConfirmResetBattle.HidePanel();
        data.managerUI.controllerButtonResetBattle.buttonObj.SetActive(false);

        data.managerTutorial.CheckForTutorials();

        data.managerSound.SetMusicPitch(1);

        data.managerUI.controllerOutOfTime.ResetOutOfTimeEffect();
        SteamAchievments.BattleWon(data);

        // Both early returns skip summon removal, tile clearing, bonus objectives, the party save
        // and the end-of-battle sequence below.
        if (data.metaManagerAllScenes.isDemo && data.managerAreas.GetCurrentEntity().GetEntityData().isBossBattle)
        {
            PhaseWonDemo();
            return;
        }

        if (data.managerAreas.GetCurrentEntity().GetEntityData().useDefeatAbaddonPanel)
        {
            PhaseWonDefeatedAbaddon();
            return;
        }

        data.managerBattleSceneActions.RemoveSummonedUnits();

        // Each cell is dereferenced with no null check, so every position in the tile grid must
        // hold a tile.
        ControllerTile[,] tileArray = data.tiles;
        int tileArrayCulumnUpperBound = tileArray.GetUpperBound(0);
        int tileArrayRowUpperBound = tileArray.GetUpperBound(1);
        for (int i = tileArray.GetLowerBound(0); i <= tileArrayCulumnUpperBound; i++)
        {
            for (int j = tileArray.GetLowerBound(1); j <= tileArrayRowUpperBound; j++)
            {
                ControllerTile tile = tileArray[i, j];
                tile.RemoveTileEffect();
            }
        }

        data.managerBonusObjectives.CheckBonusObjectivesVictory();

        data.managerBattleSceneActions.CreateRoundTitle("Round_Victory", true);

        TrackBossDamage(true);

        data.managerResources.UpdateScoreStats(data);


        ResetExhaustion();

        data.managerUI.controllerPhaseInfo.SetPhase("Victory_Title", "Victory", data);
        data.managerUI.UpdateDisplayedUnitOrEquipment(null, null);


        data.managerBattleStats.SaveDataToCSV(true, data.managerSave.s.runData.runNumber, data.metaManagerAllScenes.GetGameVersion(), data);
        data.managerUI.controllerSpellPanel.ActivateSpells(false);
        data.managerResources.controllerFastForward.DisableButton();

        // Second pass over occupied tiles: flags every status effect as hasAttacked, then strips
        // non-permanent effects.
        tileArray = data.tiles;
        tileArrayCulumnUpperBound = tileArray.GetUpperBound(0);
        tileArrayRowUpperBound = tileArray.GetUpperBound(1);
        for (int i = tileArray.GetLowerBound(0); i <= tileArrayCulumnUpperBound; i++)
        {
            for (int j = tileArray.GetLowerBound(1); j <= tileArrayRowUpperBound; j++)
            {
                ControllerTile tile = tileArray[i, j];

                if (tile.unitController == null)
                {
                    continue;
                }

                foreach (CCStatusEffect se in tile.unitController.unit.statusEffects)
                {
                    se.hasAttacked = true;
                }

                tile.unitController.RemoveAllNonPermanentStatusEffects(data);
            }
        }

        data.managerBattleSceneActions.RemoveArmor();

        // The party is saved only after status effects and armor have been removed.
        data.managerSave.SaveParty(data.tiles, data);

        data.managerUI.endTurnButton.DisableButton(true, data);
        data.managerUI.controllerBottomButtonPanel.SlideButtonHide();

        data.managerSound.StopMusic();

        data.managerBattleSceneActions.EndOfBattleSequence();
        data.managerBattleSceneActions.EndOffBattleHeal();

    }

    /// <summary>
    /// Boss-defeat ending: no summon removal or tile clearing is done. The run is flagged both
    /// abaddonWasDefeated and runWasLost before the save file is written, then the defeat panel is
    /// shown.
    /// </summary>
    void PhaseWonDefeatedAbaddon()
    {
        data.managerSound.SetMusicPitch(1);

        data.managerUI.controllerOutOfTime.ResetOutOfTimeEffect();

        data.managerUI.controllerConfirmResetBattle.HidePanel();
        data.managerUI.controllerButtonResetBattle.buttonObj.SetActive(false);

        TrackBossDamage(true);

        data.managerSave.s.runData.abaddonWasDefeated = true;
        data.managerResources.UpdateScoreStats(data);

        ManagerAnalytics.RunEnded(true, data);

        ControllerTile[,] tileArray = data.tiles;
        int tileArrayCulumnUpperBound = tileArray.GetUpperBound(0);
        int tileArrayRowUpperBound = tileArray.GetUpperBound(1);
        for (int i = tileArray.GetLowerBound(0); i <= tileArrayCulumnUpperBound; i++)
        {
            for (int j = tileArray.GetLowerBound(1); j <= tileArrayRowUpperBound; j++)
            {
                ControllerTile tile = tileArray[i, j];

                if (tile.unitController == null)
                {
                    continue;
                }

                foreach (CCStatusEffect se in tile.unitController.unit.statusEffects)
                {
                    se.hasAttacked = true;
                }

                tile.unitController.RemoveAllNonPermanentStatusEffects(data);
            }
        }

        data.managerUI.controllerPhaseInfo.SetPhase("Victory_Title", "Victory", data);
        data.managerUI.UpdateDisplayedUnitOrEquipment(null, null);

        data.managerBattleStats.SaveDataToCSV(true, data.managerSave.s.runData.runNumber, data.metaManagerAllScenes.GetGameVersion(), data);
        data.managerResources.controllerFastForward.DisableButton();

        data.managerUI.endTurnButton.DisableButton(true, data);
        data.managerUI.controllerBottomButtonPanel.SlideButtonHide();

        data.managerSound.StopMusic();

        data.managerSave.s.runData.runWasLost = true;
        SaveGameSystem.SaveGame(data.metaManagerAllScenes.GetSaveFileName());

        data.managerUI.controllerDefeatAbaddon.SetPanel(data);
    }


    /// <summary>
    /// Demo boss ending: marks the run lost, saves and shows the demo-end panel, with no score,
    /// stats or CSV output.
    /// </summary>
    void PhaseWonDemo()
    {
        data.managerSound.SetMusicPitch(1);

        data.managerUI.controllerOutOfTime.ResetOutOfTimeEffect();

        data.managerUI.controllerConfirmResetBattle.HidePanel();
        data.managerUI.controllerButtonResetBattle.buttonObj.SetActive(false);

        data.managerSave.s.runData.runWasLost = true;
        SaveGameSystem.SaveGame(data.metaManagerAllScenes.GetSaveFileName());

        data.managerUI.controllerDemoEnd.ShowPanel(data);
    }

    void VictoryDialogue()
    {

    }

    /// <summary>
    /// The save with runWasLost happens before the fade-out and the loss dialogue are started.
    /// </summary>
    void PhaseLoss()
    {
        data.managerSound.SetMusicPitch(1);

        data.managerUI.controllerOutOfTime.ResetOutOfTimeEffect();

        data.managerUI.controllerConfirmResetBattle.HidePanel();
        data.managerUI.controllerButtonResetBattle.buttonObj.SetActive(false);

        TrackBossDamage(false);

        data.managerBonusObjectives.CheckBonusObjectivesLoss();

        ManagerAnalytics.RunEnded(false, data);

        ResetExhaustion();

        data.managerUI.UpdateDisplayedUnitOrEquipment(null, null);

        data.managerUI.endTurnButton.DisableButton(true, data);
        data.managerUI.controllerBottomButtonPanel.SlideButtonHide();
        data.managerResources.controllerFastForward.DisableButton();

        data.managerBattleStats.SaveDataToCSV(false, data.managerSave.s.runData.runNumber, data.metaManagerAllScenes.GetGameVersion(), data);
        data.managerUI.controllerSpellPanel.ActivateSpells(false);

        data.managerUI.controllerSpellPanel.HideSpells();

        data.managerSave.s.runData.runWasLost = true;
        SaveGameSystem.SaveGame(data.metaManagerAllScenes.GetSaveFileName());

        data.managerSound.StopMusic();

        data.managerBattleSceneActions.ActionWait();
        data.managerBattleSceneActions.ActionWait();

        data.managerBattleSceneActions.LoseBattleFadeOut();

        data.managerBattleSceneActions.ActionWait();
        data.managerBattleSceneActions.ActionWait();

        // Needs a ManagerLoss object in the scene; it is looked up each time a loss happens.
        GameObject.FindObjectOfType<ManagerLoss>().ShowLossDialogue(data);
        data.managerBattleSceneActions.UnlockNewUnit();
    }

    /// <summary>
    /// Scans every tile, resets per-turn stats on each unit found and collects it. The list is then
    /// sorted ascending with CompareTo and reversed, so the unit CompareTo ranks highest attacks
    /// first. With ranks 1, 3 and 2, the order becomes 3, 2, 1. List.Sort is not stable, so units
    /// that compare equal have no fixed order.
    /// </summary>
    public void ResetUnitList()
    {
        attackingUnitIndex = 0;

        allUnits = new List<ControllerUnit>();

        ControllerTile[,] tileArray = data.tiles;
        int tileArrayCulumnUpperBound = tileArray.GetUpperBound(0);
        int tileArrayRowUpperBound = tileArray.GetUpperBound(1);
        for (int i = tileArray.GetLowerBound(0); i <= tileArrayCulumnUpperBound; i++)
        {
            for (int j = tileArray.GetLowerBound(1); j <= tileArrayRowUpperBound; j++)
            {
                ControllerTile tile = tileArray[i, j];

                if (tile.unitController == null)
                {
                    continue;
                }

                tile.unitController.unit.ResetPerTurnStats();

                allUnits.Add(tile.unitController);

            }
        }

        allUnits.Sort((x, y) => { return x.CompareTo(y); });
        allUnits.Reverse();
    }

    /// <summary>
    /// Returns the live list, not a copy; changes made by a caller affect the attack order.
    /// </summary>
    public List<ControllerUnit> GetUnitList()
    {
        return allUnits;
    }

    public void CheckIfBattleIsOver()
    {
        // Before the battle starts (PreBattle) there is nothing to decide; this also covers the
        // frame in which the room is left and the next room's entity is already current.
        if (phase == Phase.Loss || phase == Phase.Win || phase == Phase.PreBattle)
        {
            return;
        }

        if (data.managerAreas.GetCurrentEntity().entityType != CSMapEntity.Type.Battle)
        {
            return;
        }

        // A room already marked visited never triggers a win or loss again.
        if (data.managerAreas.GetCurrentEntity().GetRoomVisited())
        {
            return;
        }

        bool win = false;

        // Winning means the enemy champion is gone. If battleIsLost is also true, Loss is chosen
        // instead.
        if (ManagerBoardInfo.GetEnemyChampionUnit(data) == null)
        {
            win = true;
        }
        
        if (battleIsLost)
        {
            SetPhase(Phase.Loss);
            return;
        }

        if (win)
        {
            SetPhase(Phase.Win);
            return;
        }
    }

    /// <summary>
    /// The checks are separate ifs, so one frame can chain several steps. If StartOfBattle queues
    /// nothing, SetUp → StartOfBattle → PlanningPhase all happen in the same frame, and
    /// EnvironmentAttack → EndOfAttackPhase → PlanningPhase can do the same.
    /// </summary>
    void Update()
    {
        if (phase == Phase.SetUp && data.managerActionQueue.ActionsAreRunning() == false)
        {
            SetPhase(Phase.StartOfBattle);
        }

        if (phase == Phase.StartOfBattle && data.managerActionQueue.ActionsAreRunning() == false)
        {
            SetPhase(Phase.PlanningPhase);
        }

        if (phase == Phase.EnvironmentAttack && data.managerActionQueue.ActionsAreRunning() == false)
        {
            SetPhase(Phase.EndOfAttackPhase);
        }

        if (phase == Phase.EndOfAttackPhase && data.managerActionQueue.ActionsAreRunning() == false)
        {
            SetPhase(Phase.PlanningPhase);
        }

        ControlsStartAttackPhase();

        QueueAttacks();
    }

    void ControlsStartAttackPhase()
    {
        if (phase != Phase.PlanningPhase)
        {
            return;
        }

        // Non-short-circuit AND of two negations: this returns only when neither key was pressed
        // this frame.
        if (Input.GetKeyDown(KeyCode.Space) == false & Input.GetKeyDown(KeyCode.KeypadEnter) == false)
        {
            return;
        }

        if (data == null)
        {
            return;
        }

        if (data.managerUI.endTurnButton.ButtonIsActive() == false)
        {
            return;
        }

        // The end-turn key does nothing outside battle entities.
        if (data.managerAreas.GetCurrentEntity().GetEntityData().type != CSMapEntity.Type.Battle)
        {
            return;
        }

        StartAttackPhase();
    }

    /// <summary>
    /// Clears hasTakenTheirTurnThisRound, stores the current position as the start-of-round
    /// position and refreshes the status-effect display for every unit on the board.
    /// </summary>
    void ResetExhaustion()
    {
        ControllerTile[,] tileArray = data.tiles;
        int tileArrayCulumnUpperBound = tileArray.GetUpperBound(0);
        int tileArrayRowUpperBound = tileArray.GetUpperBound(1);
        for (int i = tileArray.GetLowerBound(0); i <= tileArrayCulumnUpperBound; i++)
        {
            for (int j = tileArray.GetLowerBound(1); j <= tileArrayRowUpperBound; j++)
            {
                ControllerTile tile = tileArray[i, j];
                
                if (tile.unitController == null)
                {
                    continue;
                }

                tile.unitController.unit.SetUnitPositionAtStartofRound(tile.unitController.unit.unitPosition);

                tile.unitController.unit.hasTakenTheirTurnThisRound = false;
                
                tile.unitController.ShowStatusEffects(data);
            }
        }
    }

    /// <summary>
    /// Does one step per idle frame. Dead units, and units whose last occupied tile is now empty,
    /// are skipped by advancing the index. Otherwise the unit's attacks are handed to the AI. When
    /// the index reaches the count (3 of 3 units) and the queue is idle, the environment phase
    /// starts.
    /// </summary>
    void QueueAttacks()
    {
        if (phase != Phase.AttackPhase)
        {
            return;
        }

        bool finishedAttacking = attackingUnitIndex >= allUnits.Count;
        
        if (finishedAttacking && !data.managerActionQueue.ActionsAreRunning())
        {
            SetPhase(Phase.EnvironmentAttack);
            return;
        }

        // Waits for queued attacks to finish before the next unit acts.
        if (data.managerActionQueue.ActionsAreRunning())
        {
            return;
        }

        if (allUnits[attackingUnitIndex].unit.isDead)
        {
            attackingUnitIndex++;
            return;
        }

        if (allUnits[attackingUnitIndex].GetLastTileOccupied(data).unitController == null)
        {
            attackingUnitIndex++;
            return;
        }

        bool addedAttackToQueue = UnitAI.AddAllAttacksToActionQueue(allUnits[attackingUnitIndex], data);

        data.managerDebug.UnitList(allUnits, allUnits[attackingUnitIndex]);

        // If the AI queued nothing, the index stays put and the same unit is tried again on the
        // next idle frame.
        if (addedAttackToQueue == true)
        {
            attackingUnitIndex++;
        }

        return;
    }

    public bool IsBattlePlanningPhase()
    {
        // With maxTurns 5, a lantern value of 5 gives false even during planning.
        if (data.managerResources.GetCurrentLantern() == data.metaManagerAllScenes.GetStartingData().maxTurns)
        {
            return false;
        }

        if (phase != Phase.PlanningPhase)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Saves boss damage only for entities flagged to add it to the score. A victory records the
    /// boss unit's full max HP at the current difficulty. A loss records max HP minus current HP of
    /// the enemy champion, so 120 max and 45 left records 75. If no champion exists, nothing is
    /// saved.
    /// </summary>
    void TrackBossDamage(bool isVictory)
    {
        if (data.managerAreas.GetCurrentEntity().GetEntityData().addDamageToEnemyHeroToScore == false)
        {
            return;
        }

        int bossDamage = 0;

        if (isVictory)
        {
            int difficultyLevel = ManagerDifficulty.GetCurrentDifficultyLevel(data.metaManagerAllScenes).difficultyLevel;

            bossDamage = data.managerAreas.GetCurrentEntity().GetEntityData().abaddonUnit.GetMaxHP(difficultyLevel);
        }
        else
        {
            ControllerUnit enemyHero = ManagerBoardInfo.GetEnemyChampionUnit(data);

            if (enemyHero == null)
            {
                return;
            }

            bossDamage = enemyHero.unit.GetMaxHP().value - enemyHero.unit.hp;
        }

        data.managerSave.s.runData.bossDamage = bossDamage;
    }
}
