/*
 * Plays queued battle action sequences one step per frame. Update calls RunActions, which works
 * only on the head of the list. It runs the action at actionIndex through a static handler that
 * returns true once that action is finished. NextAction then moves the index on, and when the head
 * runs out of actions, NextSequence removes it, refreshes status effects on every occupied tile
 * and, if the queue is now empty, asks the turn manager whether the battle is over. actionIndex
 * always refers to the head sequence. SetData must run before AddActionSequence, which reads data
 * at once.
 */
using System.Collections.Generic;
using UnityEngine;

public class ManagerActionQueue : MonoBehaviour
{

    /// <summary>
    /// Stores the scene's shared manager hub. Adding a sequence and every step of processing
    /// dereference it.
    /// </summary>
    public void SetData(MetaManagerBattleScene _data)
    {
        data = _data;
    }

    /// <summary>
    /// List that is processed each frame based on the elements in the list
    /// 
    /// processed by iterating through it's actionSequences
    /// 
    /// </summary>
    private List<CCActionSequence> actionSequences = new List<CCActionSequence>();

    /// <summary>
    /// The index of the current action processing
    /// 
    /// increments each time an action is returned as complete
    /// </summary>
    private int actionIndex = 0;

    MetaManagerBattleScene data;

    //-------------------------------------------------------------------------------------//
    private void Update()
    {
        // Because this runs every frame, a handler that returns false is called again next frame
        // for the same action. This is how multi-frame actions such as movement or waiting
        // progress.
        RunActions();
    }

    /// <summary>
    /// Called from UI skill icons to initiate an attack, movement or status effect action
    /// </summary>
    public void AddActionSequence(CCActionSequence actionSequence, bool addNext)
    {


        data.managerUI.UpdateDisplayedUnitOrEquipment(null, null);

        if(actionSequence.attack != null)
        {
            // The damage grid is computed when the sequence is queued, from the target tile and
            // acting unit as they are now, not when the sequence later reaches the head of the
            // queue.
            actionSequence.damageGrid = CalculateDamage.GetDamageGrid(actionSequence.targetTile, actionSequence.actingUnit, actionSequence.attack, actionSequence.attack.isPositionBasedAttack, data);
        }

        // Inserting at index 1 puts the new sequence right after the one already running, so the
        // head is not interrupted and actionIndex still belongs to it. For example, [A, B] with C
        // added next becomes [A, C, B]. On an empty list, Insert(1) would throw, so that case
        // falls through to Add.
        if(addNext && actionSequences.Count > 0)
        {
            actionSequences.Insert(1, actionSequence);
        }

        else 
        {
            actionSequences.Add(actionSequence);
        }

        data.managerDebug.QueueAction(actionSequence.debugName);

        // A count of 1 means the queue was empty, so the new sequence starts at once with
        // actionIndex at 0, which NextSequence and ClearActionQueue leave there. The
        // null-conditional makes the comparison false when sequenceData is null.
        if (actionSequences.Count == 1 && actionSequence.sequenceData?.actions.Length > 0)
        {
            data.managerDebug.SetAction(actionSequences[0].sequenceData.actions[actionIndex].type.ToString(), actionSequence.debugName);
        }
    }

    //-------------------------------------------------------------------------------------//
    public bool ActionsAreRunning()
    {
        // Returns true while any sequence is queued, including ones waiting behind the head, not
        // only while an action is being played.
        if(actionSequences.Count == 0)
        {
            return false;
        }
        return true;
    }//-------------------------------------------------------------------------------------//
    private void RunActions()
    {
        // Try to move to a new action queue
        if(actionSequences.Count == 0)
        {
            return;
        }

        // A broken sequence is skipped through NextAction. With no data, or no actions (the index
        // goes to 1, which is past the end), NextSequence removes the sequence.
        if(ActionSequenceHasError())
        {
            NextAction();
            return;
        }

        // This is a small spagetti code snippet that allows for a clear notification of the move on the screen
        if(actionSequences[0].hoverTextBeforeSequence != null)
        {
            // The acting tile's position takes priority over the acting unit's position. If
            // neither exists, no text is spawned, but the text is still cleared below.
            int[] spawnPos = null;
            if(actionSequences[0].actingTile != null)
            {
            spawnPos = actionSequences[0].actingTile.position;
            }
            else if(actionSequences[0].actingUnit != null)
            {
                spawnPos = actionSequences[0].actingUnit.unit.unitPosition;
            }

            if(spawnPos != null)
            {
                // Converts the grid position to world space and treats hoverTextBeforeSequence as
                // a localization key, not as display text.
                data.managerBattleSceneActions.SpawnRisingTextString(GridLocation.GridSpaceToWorldSpace(spawnPos[0], spawnPos[1], spawnPos[1], data), data.managerLocalization.GetString(actionSequences[0].hoverTextBeforeSequence), ManagerBattleSceneActions.HoverTextCondition.Neutral);
            }
            // Clearing the key means this block runs only on the first frame of the sequence, even
            // though RunActions is entered every frame while the sequence is at the head.
            actionSequences[0].hoverTextBeforeSequence = null;
        }


        // Indexing is in range here: the error check above has ruled out null data and empty
        // action arrays, and NextAction removes a sequence once actionIndex reaches its length. A
        // null entry in the array is skipped like a completed action.
        CSAction currentAction = actionSequences[0].sequenceData.actions[actionIndex];
        if (currentAction == null)
        {
            NextAction();
            return;
        }
        // Stays false unless a handler reports completion. An unhandled type hits the default
        // branch, so the same action is reached again each frame and its error is recorded each
        // time.
        bool actionComplete = false;
        switch (currentAction.type)
        {
            case CSAction.Type.Wait:
                actionComplete = ActionWait.WaitFor(actionSequences[0], currentAction, data);
                break;

            case CSAction.Type.MoveToActor_Jump:
                // Movement speeds are a base value multiplied by managerResources.GetSpeed(). For
                // example, the walk below uses 10, so a speed of 2 gives 20.
                actionComplete = ActionMove.MoveActorInFrontOfActorParabola(actionSequences[0], 1, 20 * data.managerResources.GetSpeed(), data.tiles);
                break;

            case CSAction.Type.MoveToActor_Walk:
                actionComplete = ActionMove.MoveActorInFrontOfActor(actionSequences[0], 10 * data.managerResources.GetSpeed(), data.tiles);
                break;

            case CSAction.Type.MoveToObjectOfInterest:
                actionComplete = ActionMove.MoveActorInFrontOfObjectOfInterest(actionSequences[0], 7.5f * data.managerResources.GetSpeed(), data.tiles);
                break;

            case CSAction.Type.MoveToHomeTile:
                actionComplete = ActionMove.MoveActorToHomeTile(actionSequences[0], 6 * data.managerResources.GetSpeed(), data);
                break;

            case CSAction.Type.ImpactTarget:
                actionComplete = ActionMove.ImpactTarget(actionSequences[0], data);
                break;

            case CSAction.Type.MoveTargetToHomeTile:
                actionComplete = ActionMove.MoveTargetToHomeTile(actionSequences[0], 6 * data.managerResources.GetSpeed(), data);
                break;

            case CSAction.Type.SlideAwayFromAttacker:
                actionComplete = ActionMove.SlideTargetAwayFromAttacer(actionSequences[0], 5 * data.managerResources.GetSpeed(), data);
                break;


            case CSAction.Type.ChangeHomeTile:
                actionComplete = ActionChangeUnitData.ChangeHomeTileOfActorUnitToTargeTile(actionSequences[0], data.tiles);
                break;

            case CSAction.Type.ProjectileLinear:
                // Projectile speed comes from the action's own valueSpeed, scaled the same way.
                // The four projectile cases differ only in the reverse flag (true just for
                // ProjectileReverse) and the movement type.
                actionComplete = ActionProjectile.ShootProjectileToTarget(actionSequences[0], currentAction, data, currentAction.valueSpeed * data.managerResources.GetSpeed(), false, ActionProjectile.MovementType.Linear);
                break;

            case CSAction.Type.ProjectileReverse:
                actionComplete = ActionProjectile.ShootProjectileToTarget(actionSequences[0], currentAction, data, currentAction.valueSpeed * data.managerResources.GetSpeed(), true, ActionProjectile.MovementType.Linear);
                break;

            case CSAction.Type.ProjectileArc:
                actionComplete = ActionProjectile.ShootProjectileToTarget(actionSequences[0], currentAction, data, currentAction.valueSpeed * data.managerResources.GetSpeed(), false, ActionProjectile.MovementType.Parabolic);
                break;

            case CSAction.Type.ProjectileSin:
                actionComplete = ActionProjectile.ShootProjectileToTarget(actionSequences[0], currentAction, data, currentAction.valueSpeed * data.managerResources.GetSpeed(), false, ActionProjectile.MovementType.Sin);
                break;

            case CSAction.Type.DrawLineBetweenActorAndTarget:
                actionComplete = ActionProjectile.DrawLineBetweenActorAndTarget(actionSequences[0], currentAction, data);
                break;

            case CSAction.Type.CreateAnimationAtTargetActor:
                // The animation cases hand the handler the prefab or object stored on the action
                // itself, not anything on the sequence.
                actionComplete = ActionCreateAnimation.CreateAnimationAtTargetActor(actionSequences[0], currentAction.animationObj);
                break;


                case CSAction.Type.CreateAnimationAtTargetTile:
                actionComplete = ActionCreateAnimation.CreateAnimationAtTargetTile(actionSequences[0], currentAction.animationObj);
                break;
            case CSAction.Type.CreateAnimationAtActor:
                actionComplete = ActionCreateAnimation.CreateAnimationAtActor(actionSequences[0], currentAction.animationObj);
                break;
            
            case CSAction.Type.CreateAnimationGlobal:
                actionComplete = ActionCreateAnimation.CreateAnimationGlobal(actionSequences[0], currentAction.animationObj);
                break;
            case CSAction.Type.CreateAnimationAOE:
                actionComplete = ActionCreateAnimation.CreateAnimationAOE(actionSequences[0], currentAction.animationObj, data);
                break;
            case CSAction.Type.CreateAnimationAtTargetAndWaitForCompletion:
                actionComplete = ActionCreateAnimation.CreateAnimationAtTargetAndWaitForCompletion(actionSequences[0], currentAction.animationObj);
                break;
            

            case CSAction.Type.TargetTakesAttackDamage:
                // Damage and healing share one handler; the flag is true only for healing.
                actionComplete = ActionDamage.TargetsTakesDamageOrHealing(actionSequences[0], false, data);
                break;
            case CSAction.Type.TargetsTakeHealing:
                actionComplete = ActionDamage.TargetsTakesDamageOrHealing(actionSequences[0], true, data);
                break;
            case CSAction.Type.RemoveActingActor:
                actionComplete = ActionDamage.RemoveActingActor(actionSequences[0], data);
                break;
            case CSAction.Type.RemoveTargetActors:
                actionComplete = ActionDamage.RemoveTargetActors(actionSequences[0], data);
                break;
            case CSAction.Type.RemoveAllSummonedUnits:
                actionComplete = ActionDamage.RemoveAllSummonedUnits(actionSequences[0], data);
                break;

            case CSAction.Type.TeleportToTarget:
                actionComplete = ActionMove.TeleportToSquare(actionSequences[0], data);
                break;

            case CSAction.Type.TeleporToHomeTile:
                actionComplete = ActionMove.TeleportToHomeTile(actionSequences[0], data);
                break;
            case CSAction.Type.TeleportInFrontOfTarget:
                actionComplete = ActionMove.TeleportInFrontOfTarget(actionSequences[0], data);
                break;

            case CSAction.Type.WinChangeScene:
                actionComplete = ActionEndBattle.ChangeSceneWin(actionSequences[0], data);
                break;
            case CSAction.Type.SpawnOutro:
                // The battle-end handlers below take only data, not the sequence, so they act on
                // scene-wide state.
                actionComplete = ActionEndBattle.SpawnOutro(data);
                break;
            case CSAction.Type.ReviveAllFriendlyDeadUnits:
                actionComplete = ActionSummon.ReviveFriendlyDeadUnits(data);
                break;
            case CSAction.Type.ShowNextRoomButtons:
                actionComplete = ActionEndBattle.ShowNextRoomButtons(data);
                break;
            case CSAction.Type.SpawnRewards:
                actionComplete = ActionEndBattle.SpawnRewards(data);
                break;
            case CSAction.Type.SpawnItem:
                actionComplete = ActionEndBattle.SpawnItem(data);
                break;


            case CSAction.Type.Summon:
                actionComplete = ActionSummon.SummonUnit(actionSequences[0], data);
                break;
            case CSAction.Type.ReturnFromIce:
                actionComplete = ActionSummon.ReturnUnit(actionSequences[0], data);
                break;

            case CSAction.Type.ShowAttackRange:
                actionComplete = ActionTileEffects.ShowAttackRange(actionSequences[0], data);
                break;

            case CSAction.Type.PlaySound:
                // The sound handlers read their settings straight from the action and need only
                // the all-scenes manager.
                actionComplete = ActionSound.PlaySound(currentAction.clip, currentAction.volume, currentAction.pitchMin, currentAction.pitchMax, data.metaManagerAllScenes);
                break;

            case CSAction.Type.PlayMusic:
                actionComplete = ActionSound.PlayMusic(currentAction.valueInt, currentAction.valueBool, data.metaManagerAllScenes);
                break;
            
            case CSAction.Type.ApplyStatusEffect:
                actionComplete = ActionStatusEffect.ApplyStatusEffect(actionSequences[0], data);
                break;

            case CSAction.Type.ReplaceUnitWithLeveledUpVersion:
                actionComplete = ActionXP.ReplaceUnitWithLeveledUpVersion(actionSequences[0], data);
                break;
            case CSAction.Type.LevelUpEffect:
                actionComplete = ActionXP.LevelUpEffect(actionSequences[0],currentAction.valueBool,  data);
                break;

            case CSAction.Type.ChangeSpeaker:
                actionComplete = ActionDialogue.ChangeSpeaker(actionSequences[0], data);
                break;

            case CSAction.Type.ShowDialogue:
                actionComplete = ActionDialogue.ShowDialogue(actionSequences[0], data);
                break;

            case CSAction.Type.OpenDialoguePanel:
                actionComplete = ActionDialogue.OpenDialogueBox(actionSequences[0], data);
                break;

            case CSAction.Type.CloseDialoguePanel:
                actionComplete = ActionDialogue.CloseDialogueBox(actionSequences[0], data);
                break;

            case CSAction.Type.TriggerObjectOfInterest:
                actionComplete = ActionDialogue.TriggerObjectOfInterest(actionSequences[0], data);
                break;

            case CSAction.Type.LoseBattleEffect:
                actionComplete = ActionEndBattle.FadeOutLoss(actionSequences[0], data);
                break;

            case CSAction.Type.UnlockNewUnit:
                actionComplete = ActionEndBattle.UnlockUnit(data);
                break;

            case CSAction.Type.RemoveSceneBorders:
                actionComplete = ActionUI.RemoveSceneBorders(data);
                break;

            case CSAction.Type.ClearBossPanel:
                actionComplete = ActionUI.ClearBossPanel(data);
                break;
            case CSAction.Type.CallUnitAttackAI:
                actionComplete = ActionAI.CallUnitActionAI(actionSequences[0], data);
                break;
            case CSAction.Type.DecreaseTurnTimer:
                actionComplete = ActionEndBattle.DecreaseTurnTimer(data);
                break;
            case CSAction.Type.OpenSpellUnlockPanel:
                actionComplete = ActionEndBattle.OpenSpellUnlockPanel(actionSequences[0], data);
                break;

            case CSAction.Type.GiveUnitsXP:
                actionComplete = ActionXP.GiveUnitsXP(data);
                break;

            case CSAction.Type.TransformTargetUnit:
                actionComplete = ActionSummon.TransformTargetUnit(actionSequences[0], true, data);
                break;

            case CSAction.Type.RemoveExpiredTileEffects:
                actionComplete = ActionTileEffects.RemoveExpiredTileEffects(data);
                break;
            case CSAction.Type.RoundTitle:
                actionComplete = ActionUI.CreateRoundtitle(actionSequences[0], data);
                break;
            case CSAction.Type.CompressActor:
                actionComplete = ActionMove.CompressActor(actionSequences[0], data);
                break;
            case CSAction.Type.RemoveBossDeathEffect:
                actionComplete = ActionEndBattle.RemoveBossDeathEffect(data);
                break;
            case CSAction.Type.ShowTutorial:
                actionComplete = ActionDialogue.ShowTutorial(actionSequences[0], data);
                break;

            case CSAction.Type.DissapearTarget:
                actionComplete = ActionSummon.DissapearTargetUnit(actionSequences[0], data);
                break;

            default:
                ManagerDebug.RecordError($"Action type {currentAction.type} hasn't been integrated!");
                break;
        }

        //----------------------------------//
        if (actionComplete)
        {
            // Only a completed action advances the queue. Until then the sequence keeps its
            // substep and float scratch values from frame to frame.
            NextAction();
        }
    }

    /// <summary>
    /// Checks only the head sequence, so callers must make sure the list is not empty first, as
    /// RunActions does. A true result makes RunActions skip the sequence through NextAction.
    /// </summary>
    public bool ActionSequenceHasError()
    {

        if(actionSequences[0].sequenceData == null)
        {
            ManagerDebug.RecordError($"Action sequence ({actionSequences[0].debugName}) data is null!");
            return true;
        }

        if(actionSequences[0].sequenceData.actions.Length == 0)
        {
            ManagerDebug.RecordError($"Action sequence ({actionSequences[0].debugName}) has no actions!");
            return true;
        }
        return false;
    }

    /// <summary>
    /// Attempts to move to the next action. 
    /// 
    /// Some actions will move onto nothing specific, in which case it calls the next sequence
    /// 
    /// </summary>
    public void NextAction()
    {
        // The index moves first, and the party limit is refreshed after every finished action, not
        // only at the end of a sequence.
        actionIndex++;
        data.managerResources.UpdatePartyLimit(data);

        // Used for more complicated logic that requires multiple frames, potentially allowing the engine to only do one part of the logic per frame
        actionSequences[0].substep = 0;
        // These per-action scratch fields are zeroed on the current head so the next action's
        // handler starts from substep 0. The reset happens even when the head is about to be
        // removed below.
        actionSequences[0].valueFloat = 0;
        actionSequences[0].valueFloat2 = 0;

        // For example, a sequence with 3 actions finishes its last one when actionIndex becomes 3,
        // and 3 >= 3 removes it. The null check covers broken sequences sent here from the error
        // path in RunActions.
        if (actionSequences[0].sequenceData == null || actionIndex >= actionSequences[0].sequenceData.actions.Length)
        {
            NextSequence();
        }

        // After NextSequence, the queue may be empty, or the new head may have null data or a null
        // first action. Any of these shows the "no action" placeholder instead of indexing into
        // the array.
        if (actionSequences.Count != 0 && actionSequences[0].sequenceData?.actions.Length > actionIndex && actionSequences[0].sequenceData.actions[actionIndex] != null)
        {
            data.managerDebug.SetAction(actionSequences[0].sequenceData.actions[actionIndex].type.ToString() + " " + actionSequences[0].substep, actionSequences[0].debugName);
        }
        else
        {
            data.managerDebug.SetAction ("no action", "NO SEQUENCE");

        }

    }
    //-------------------------------------------------------------------------------------//
    /// <summary>
    /// Resets the actionIndex and removes the current element from the list that we are working on
    /// </summary>
    private void NextSequence()
    {
        // Resetting before removal makes the new head, if any, start at its first action.
        actionIndex = 0;
        actionSequences.RemoveAt(0);
        // Walks the whole tile grid using inclusive lower and upper bounds, refreshing
        // status-effect display for each unit that sits on a tile. This runs once per finished
        // sequence.
        ControllerTile[,] tiles = data.tiles;
        int maxX = tiles.GetUpperBound(0);
        int maxY = tiles.GetUpperBound(1);
        for (int x = tiles.GetLowerBound(0); x <= maxX; x++)
        {
            for(int y = tiles.GetLowerBound(1); y <= maxY; y++)
            {
                ControllerTile tile = tiles[x, y];
                if (tile.unitController == null)
                {
                    continue;
                }
                tile.unitController.ShowStatusEffects(data);
            }
        }
        // The battle-over check runs only when the queue has fully drained, not after each
        // sequence.
        if (actionSequences.Count == 0)
        {
            data.managerTurn.CheckIfBattleIsOver();
        }
    }

    //-------------------------------------------------------------------------------------//
    public void ClearActionQueue()
    {
        // Swaps in a new empty list. Unlike NextSequence, this skips the status-effect refresh,
        // the battle-over check and the debug display update.
        actionIndex = 0;
        actionSequences = new List<CCActionSequence>();
    }
}
