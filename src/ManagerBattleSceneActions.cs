/*
 * Builds battle-scene actions and queues them. Most public methods wrap one of the
 * inspector-assigned CSActionSequence assets (or a CSAttack template) in a new CCActionSequence,
 * fill in the unit, tile or values it needs, and pass it to data.managerActionQueue with a flag
 * that most callers leave false. SetData must run first, because every enqueue and every board
 * scan reads the shared scene context. A few helpers act at once instead of queuing: rising text,
 * heal markers, the negative sound and camera shake. A hidden environment unit is created on first
 * need and reused, so timer spawns and environment trigger checks share one owner.
 */
using System.Collections.Generic;
using UnityEngine;

public class ManagerBattleSceneActions : MonoBehaviour
{
    /// <summary>
    /// Picks the rising-text colour: Good is green, Bad is red and Neutral is yellow, matching the
    /// switch in both SpawnRisingText methods.
    /// </summary>
    public enum HoverTextCondition
    {
        Good,
        Bad,
        Neutral,
    }

    /// <summary>
    /// Only stored on the move-to-next-scene sequence by MoveToNextScene; nothing in this class
    /// branches on it.
    /// </summary>
    public enum NextScene
    {
        Inn,
        Other,
        MainMenu,
        ResetScene,
    }

    /// <summary>
    /// Each wrapper below builds a fresh CCActionSequence from one of these assets and labels it
    /// with a short debug name.
    /// </summary>
    [Header("ACTION SEQUENCES")]
    [SerializeField] private CSActionSequence wait;
    [SerializeField] private CSActionSequence actionIndicator;
    [SerializeField] private CSActionSequence endOfBattleSequence;
    [SerializeField] private CSActionSequence setUpCampfire;
    [SerializeField] private CSActionSequence showAttackRange;
    [SerializeField] private CSActionSequence moveToNextScene;
    [SerializeField] private CSActionSequence levelUp;
    [SerializeField] private CSActionSequence spawnItem;
    [SerializeField] private CSActionSequence showDialogue;
    [SerializeField] private CSActionSequence loseBattleFadeOut;
    [SerializeField] private CSActionSequence unlockNewUnit;
    [SerializeField] private CSActionSequence removeSceneBorders;
    [SerializeField] private CSActionSequence unitAICallSequence;
    [SerializeField] private CSActionSequence decreaseTurnTimer;
    [SerializeField] private CSActionSequence openSpellUnlockPanel;
    [SerializeField] private CSActionSequence clearBossPanel;
    [SerializeField] private CSActionSequence removeExpiredTileEffects;
    [SerializeField] private CSActionSequence createRoundTitle;
    [SerializeField] private CSActionSequence removeSummonedUnits;
    [SerializeField] private CSActionSequence showTutorial;

    [Header("EFFECTS")]
    public GameObject itemSpawnEffect;
    public GameObject healMarker;

    /// <summary>
    /// A new CCAttack is built around one of these templates for each use; RemoveArmor and
    /// EndOffBattleHeal then override its amount on that instance.
    /// </summary>
    [Header("ATTACKS")]
    [SerializeField] private CSAttack move;
    [SerializeField] private CSAttack moveToOtherLane;
    [SerializeField] private CSAttack endOfBattleHeal;
    [SerializeField] private CSAttack endOfRoundArmorLoss;
    [SerializeField] private CSAttack spawnEnemyType1AfterTimerRunsOut;
    [SerializeField] private CSAttack spawnEnemyType2AfterTimerRunsOut;
    /// <summary>
    /// Unit data used to generate the hidden environment controller.
    /// </summary>
    [SerializeField] private CSUnitData enemySpawner;

    /// <summary>
    /// Null until CreateEnvironementController first runs, then reused for every later environment
    /// spawn and trigger check.
    /// </summary>
    private ControllerUnit environmentController;

    [Header("AUDIO")]
    [SerializeField] private AudioClip negativeSound;

    [Header("DIALOGUE")]
    [SerializeField] private List<RoomDialogueData> timeIsUpWarning;
    [SerializeField] private List<RoomDialogueData> timeIsUp;

    /// <summary>
    /// Scene context set by SetData; every non-static method except the rising-text spawners and
    /// SpawnHealMarker reads it, and ShowAttackRange uses its own parameter of the same name
    /// instead.
    /// </summary>
    private MetaManagerBattleScene data;
    public void SetData(MetaManagerBattleScene _data)
    {
        data = _data;
    }

    /// <summary>
    /// Appended at the back of the queue; the board sweeps call it after each action to space them
    /// out, and ShowDoorsCampfire repeats it to build a delay.
    /// </summary>
    public void ActionWait()
    {
        CCActionSequence actionSequence = new CCActionSequence(wait, "Wait");
        data.managerActionQueue.AddActionSequence(actionSequence, false);
    }

    public void ActionIndicator(ControllerTile attackingTile, ControllerUnit attackingUnit)
    {
        // The tile and unit stored here are the ones the indicator sequence acts on.
        CCActionSequence actionSequence = new CCActionSequence(actionIndicator, "ActionIndicator");
        actionSequence.actingTile = attackingTile;
        actionSequence.actingUnit = attackingUnit;

        data.managerActionQueue.AddActionSequence(actionSequence, false);
    }

    /// <summary>
    /// Sweeps the whole board and, for each unit with positive armour that can lose it, queues a
    /// self-targeted attack that cuts armour down to GetMaxArmorKeptBetweenRounds, followed by a
    /// wait.
    /// </summary>
    public void RemoveArmor()
    {

        ControllerTile[,] t = data.tiles;
        var cols = t.GetUpperBound(0);
        var rows = t.GetUpperBound(1);

        // Bounds come from GetLowerBound and GetUpperBound and are compared inclusively, so every
        // cell is visited; the order is by first index, then second, and the sequences queue in
        // that order.
        for (int i = t.GetLowerBound(0); i <= cols; i++)
        {
            for (int j = t.GetLowerBound(1); j <= rows; j++)
            {
                ControllerTile tile = t[i, j];

                if (tile.unitController != null)
                {
                    if (tile.unitController.unit.armor > 0 && !tile.unitController.unit.GetDoesNotLoseArmor())
                    {
                        // The excess is negated so it can be applied as an armour gain: armour 7
                        // with a cap of 3 gives (7 - 3) * -1 = -4, leaving 3; armour 2 with a cap
                        // of 3 gives +1 and is skipped.
                        int amountToRemove = (tile.unitController.unit.armor - tile.unitController.unit.GetMaxArmorKeptBetweenRounds().value) * -1;
                        // Only a unit above the cap gets an armour-loss attack (with a wait).
                        if (amountToRemove < 0)
                        {
                            CCAttack attack = new CCAttack(endOfRoundArmorLoss);
                            attack.OverrideAmorGain(amountToRemove);

                            // The tile is both source and target and the unit acts on itself, so
                            // the loss plays out on the unit's own tile.
                            CCAttacking attacking = new CCAttacking("armor loss", tile, tile, tile.unitController, attack);
                            CCActionSequence actionSequence = new CCActionSequence(attacking);
                            data.managerActionQueue.AddActionSequence(actionSequence, false);

                            ActionWait();
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Queues a heal-to-full for every damaged unit that is neither an enemy nor a champion, each
    /// followed by a wait; units already at full HP get nothing.
    /// </summary>
    public void EndOffBattleHeal()
    {

        ControllerTile[,] t = data.tiles;
        var cols = t.GetUpperBound(0);
        var rows = t.GetUpperBound(1);

        for (int i = t.GetLowerBound(0); i <= cols; i++)
        {
            for (int j = t.GetLowerBound(1); j <= rows; j++)
            {
                ControllerTile tile = t[i, j];

                if (tile.unitController != null)
                {
                    if (!tile.unitController.unit.enemy && !tile.unitController.unit.IsChampion())
                    {
                        // Missing HP becomes the heal amount: max HP 10 with hp 6 heals 4.
                        int amountToHeal = tile.unitController.unit.GetMaxHP().value - tile.unitController.unit.hp;
                        if(amountToHeal > 0)
                        {
                            CCAttack attack = new CCAttack(endOfBattleHeal);
                            attack.OverrideHealing(amountToHeal);

                            CCAttacking attacking = new CCAttacking("end of battle heal", tile, tile, tile.unitController, attack);
                            CCActionSequence actionSequence = new CCActionSequence(attacking);
                            data.managerActionQueue.AddActionSequence(actionSequence, false);

                            ActionWait();
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// The unit is both actor and target on its last occupied tile. This is the only wrapper here
    /// that always passes true as the queue flag.
    /// </summary>
    public void LevelUpUnit(ControllerUnit unitToLevel)
    {
        CCActionSequence actionSequence = new CCActionSequence(levelUp, "Level up");
        actionSequence.actingUnit = unitToLevel;
        actionSequence.actingTile = unitToLevel.GetLastTileOccupied(data);
        actionSequence.targetTile = unitToLevel.GetLastTileOccupied(data);
        actionSequence.targetUnit = unitToLevel;
        data.managerActionQueue.AddActionSequence(actionSequence, true);
    }
    public void EndOfBattleSequence()
    {
        CCActionSequence actionSequence = new CCActionSequence(endOfBattleSequence, "End of Battle");
        data.managerActionQueue.AddActionSequence(actionSequence, false);
    }

    /// <summary>
    /// Turns seconds into a count of waits, one per full 2 units of waitSeconds; the cast
    /// truncates. Adding 0.05 lets values just under an even number still count: 3.98 gives 2.015,
    /// so 2 waits; 1.9 gives 0.975, so 0 waits; zero or negative input queues no waits.
    /// </summary>
    public void ShowDoorsCampfire(float waitSeconds)
    {
        var actionsToWait = (int)((waitSeconds + 0.05f) / 2f);
        for(int i = 0; i < actionsToWait; i++)
        {
            ActionWait();
        }

        // Queued after the waits, so the doors appear only once they have played.
        CCActionSequence actionSequence = new CCActionSequence(setUpCampfire, "Showing doors (Campfire)");
        data.managerActionQueue.AddActionSequence(actionSequence, false);
    }

    /// <summary>
    /// Spawns a coloured floating number at a world position immediately, outside the action queue.
    /// </summary>
    public void SpawnRisingTextInt(Vector3 position, int value, HoverTextCondition hoverTextCondition)
    {
        // The default set here also covers any enum value the switch does not list.
        Color color = new Color(0.7058824f, 0.7058824f, 0.0f, 1f);

        switch (hoverTextCondition)
        {
            case HoverTextCondition.Bad:
                color = new Color(0.7058824f, 0.0f, 0.0f, 1f);
                break;
            case HoverTextCondition.Good:
                color = new Color(0.0f, 0.7058824f, 0.0f, 1f);
                break;
            case HoverTextCondition.Neutral:
                color = new Color(0.7058824f, 0.7058824f, 0.0f, 1f);
                break;
        }

        // The prefab is loaded from Resources on every call and must carry a ControllerRisingText
        // component.
        GameObject risingText = Instantiate(Resources.Load("Prefabs/Animations/RisingInt"), position, Quaternion.identity) as GameObject;
        risingText.GetComponent<ControllerRisingText>().SetTextInt(value, color);
    }

    /// <summary>
    /// Same as SpawnRisingTextInt, but loads the text prefab and shows a string.
    /// </summary>
    public void SpawnRisingTextString(Vector3 position, string _text, HoverTextCondition hoverTextCondition)
    {
        Color color = new Color(0.7058824f, 0.7058824f, 0.0f, 1f);

        switch (hoverTextCondition)
        {
            case HoverTextCondition.Bad:
                color = new Color(0.7058824f, 0.0f, 0.0f, 1f);
                break;
            case HoverTextCondition.Good:
                color = new Color(0.0f, 0.7058824f, 0.0f, 1f);
                break;
            case HoverTextCondition.Neutral:
                color = new Color(0.7058824f, 0.7058824f, 0.0f, 1f);
                break;
        }

        GameObject risingText = Instantiate(Resources.Load("Prefabs/Animations/RisingText"), position, Quaternion.identity) as GameObject;
        risingText.GetComponent<ControllerRisingText>().SetTextString(_text, color);
    }

    public void PlayNegativeSound()
    {
        // Plays negativeSound through the scene's sound manager right away.
        data.managerSound.PlaySFX(negativeSound, 1f, 0.9f, 1.1f);
    }

    /// <summary>
    /// The parameter named data hides the field of the same name. The attack is read when this is
    /// called, not when the sequence runs.
    /// </summary>
    public void ShowAttackRange(ControllerUnit attackingUnit, MetaManagerBattleScene data)
    {
        CCActionSequence actionSequence = new CCActionSequence(showAttackRange, "show attack range");
        actionSequence.actingUnit = attackingUnit;
        actionSequence.attack = attackingUnit.unit.GetCurrentAttack();
        data.managerActionQueue.AddActionSequence(actionSequence, false);
    }

    /// <summary>
    /// Hides the inn and direction buttons and disables the reset and confirm buttons before
    /// queuing, so no second scene change or reset can start while the transition waits in the
    /// queue.
    /// </summary>
    public void MoveToNextScene(NextScene nextScene)
    {
        data.managerUI.returnToInnButton.gameObject.SetActive(false);
        data.managerUI.controllerSceneObjects.buttonEast.gameObject.SetActive(false);
        data.managerUI.controllerSceneObjects.buttonNorth.gameObject.SetActive(false);
        data.managerUI.controllerSceneObjects.buttonWest.gameObject.SetActive(false);
        data.managerUI.controllerButtonResetBattle.button.interactable = false;
        data.managerUI.controllerConfirmResetBattle.buttonCancel.interactable = false;
        data.managerUI.controllerConfirmResetBattle.buttonConfirm.interactable = false;

        CCActionSequence actionSequence = new CCActionSequence(moveToNextScene, "move to next scene");
        actionSequence.nextScene = nextScene;

        data.managerActionQueue.AddActionSequence(actionSequence, false);
    }

    public void ActionSpawnSingleItem()
    {
        CCActionSequence actionSequence = new CCActionSequence(spawnItem, "Spawn Item");
        data.managerActionQueue.AddActionSequence(actionSequence, false);

    }

    /// <summary>
    /// Attaches a SpeakerData built from the arguments, so the dialogue plays with this portrait,
    /// colour, voice frequency and name; ShowDialogue leaves the speaker unset.
    /// </summary>
    public void ShowDialogueAndChangeSpeaker(DialogueData dialogue, Color color, Sprite sprite, string speakerName, float voiceFreq, ControllerUnit actingUnit)
    {
        CCActionSequence actionSequence = new CCActionSequence(showDialogue, "Show dialogue");
        actionSequence.actingUnit = actingUnit;
        actionSequence.dialogueData = dialogue;
        actionSequence.speaker = new SpeakerData(actingUnit, sprite, color, voiceFreq, speakerName);
        data.managerActionQueue.AddActionSequence(actionSequence, false);
    }

    /// <summary>
    /// Lets the caller choose the queue flag through showImmediately.
    /// </summary>
    public void ShowDialogue(DialogueData dialogue, ControllerUnit actingUnit, bool showImmediately)
    {
        CCActionSequence actionSequence = new CCActionSequence(showDialogue, "Show dialogue");
        actionSequence.actingUnit = actingUnit;
        actionSequence.dialogueData = dialogue;
        data.managerActionQueue.AddActionSequence(actionSequence, showImmediately);
    }

    public void LoseBattleFadeOut()
    {
        CCActionSequence actionSequence = new CCActionSequence(loseBattleFadeOut, "Lose Battle");
        data.managerActionQueue.AddActionSequence(actionSequence, false);

    }

    public void UnlockNewUnit()
    {
        CCActionSequence actionSequence = new CCActionSequence(unlockNewUnit, "Unlocking Unit");
        data.managerActionQueue.AddActionSequence(actionSequence, false);
    }

    public void RemoveSceneBorders()
    {
        CCActionSequence actionSequence = new CCActionSequence(removeSceneBorders, "Removing Borders");
        data.managerActionQueue.AddActionSequence(actionSequence, false);

    }

    public void ClearBossPanel()
    {
        CCActionSequence actionSequence = new CCActionSequence(clearBossPanel, "Removing Boss Panel");
        data.managerActionQueue.AddActionSequence(actionSequence, false);
    }

    /// <summary>
    /// Wraps an AI call in its own sequence; skipQueue is passed straight on as the queue flag.
    /// </summary>
    public void AddUnitAICall(CCUnitAICall unitAICall, bool skipQueue)
    {
        CCActionSequence actionSequence = new CCActionSequence(unitAICallSequence, "Unit AI Call");
        actionSequence.unitAICall = unitAICall;

        data.managerActionQueue.AddActionSequence(actionSequence, skipQueue);
    }
    public void DecreaseTurnTimer()
    {
        CCActionSequence actionSequence = new CCActionSequence(decreaseTurnTimer, "Decrease Turn Timer");
        data.managerActionQueue.AddActionSequence(actionSequence, false);
    }

    /// <summary>
    /// Makes sure the environment controller exists, because every spawn is issued as an AI call
    /// owned by it; all type-1 spawns are queued before type-2, and a count of zero or less queues
    /// none of that type.
    /// </summary>
    public void SpawnEnemiesAfterTimerRunsOut(int type1, int type2)
    {
        CreateEnvironementController(null);

        for (int i = 0; i < type1; i++)
        {
            // Each spawn gets its own CCUnitAICall and CCAttack and goes through
            // UnitAI.AddUnitAICallToActionQueue with the flag false.
            UnitAI.AddUnitAICallToActionQueue(new CCUnitAICall(new CCAttack(spawnEnemyType1AfterTimerRunsOut), environmentController, true, null), false, data);
        }

        for (int i = 0; i < type2; i++)
        {
            UnitAI.AddUnitAICallToActionQueue(new CCUnitAICall(new CCAttack(spawnEnemyType2AfterTimerRunsOut), environmentController, true, null), false, data);
        }
    }

    /// <summary>
    /// Picks from the warning dialogue list through the dialogue manager; the time-is-up method
    /// below does the same with its own list.
    /// </summary>
    public void TimeIsUpWarningDialogue()
    {
        ManagerDialogue.UseRoomDialogue(timeIsUpWarning, data);
    }

    public void TimeIsUpDialogue()
    {
        ManagerDialogue.UseRoomDialogue(timeIsUp, data);
    }

    public void OpenSpellUnlockPanel()
    {
        CCActionSequence actionSequence = new CCActionSequence(openSpellUnlockPanel, "Open Spell Unlock Panel");
        data.managerActionQueue.AddActionSequence(actionSequence, false);
    }

    public void RemoveExpiredTileEffects()
    {
        CCActionSequence actionSequence = new CCActionSequence(removeExpiredTileEffects, "RemoveExpiredTileEffects");
        data.managerActionQueue.AddActionSequence(actionSequence, false);
    }

    /// <summary>
    /// Queues the move template as an AI call for the given unit; MoveUnitToOtherLane does the same
    /// with the lane-change template.
    /// </summary>
    public void MoveUnitToRandomTile(ControllerUnit attackingUnit)
    {
        UnitAI.AddUnitAICallToActionQueue(new CCUnitAICall(new CCAttack(move), attackingUnit, true, null), false, data);
    }
    public void MoveUnitToOtherLane(ControllerUnit attackingUnit)
    {
        UnitAI.AddUnitAICallToActionQueue(new CCUnitAICall(new CCAttack(moveToOtherLane), attackingUnit, true, null), false, data);
    }

    // Calls camera shake
    public static void CameraShake(float amount, MetaManagerBattleScene meta)
    {
        // Follows the account's screen-shake setting: when it is off, nothing is looked up or
        // shaken.
        if (!meta.managerSave.s.accountData.screenShake)
        {
            return;
        }

        // FindObjectOfType searches the scene for the CameraShake component on every call.
        FindObjectOfType<CameraShake>().Shake(amount);
    }

    #region Triggers
    /// <summary>
    /// Runs only once: after the controller exists, later calls return at once and ignore their
    /// hazardRoom, so hazard triggers must be supplied before any null-argument call from
    /// SpawnEnemiesAfterTimerRunsOut or CheckTriggerEnvironment.
    /// </summary>
    public void CreateEnvironementController(CSHazardRoom hazardRoom)
    {
        if (environmentController != null)
        {
            return;
        }

        // The unit is generated at the room's environment position, then moved to a fixed point
        // far from the board.
        int[] pos = data.managerAreas.GetCurrentEntity().GetRoomSize().environmentPos;
        environmentController = GenerateUnit.GenerateUnitForBattleScene(pos[0], pos[1], enemySpawner, true, true, true, data);
        environmentController.transform.position = new Vector3(200, 200, 0);

        // A new list replaces any earlier triggers; bonus-objective triggers are added first and
        // hazard-room triggers after them.
        environmentController.unit.additionalTriggers = new List<CCBattleTrigger>();
        if (data.managerBonusObjectives.BonusObjectiveExists())
        {
            foreach (CCBattleTrigger trigger in data.managerBonusObjectives.GetBattleTriggers())
            {
                environmentController.unit.additionalTriggers.Add(trigger);
            }
        }
        if (hazardRoom != null)
        {
            foreach (CCBattleTrigger trigger in hazardRoom.battleTriggers)
            {
                environmentController.unit.additionalTriggers.Add(trigger);
            }
        }
    }

    /// <summary>
    /// Ensures the environment controller exists, then lets ManagerBattleTriggers test the given
    /// trigger against its triggers.
    /// </summary>
    public void CheckTriggerEnvironment(CCBattleTrigger.Trigger trigger)
    {
        CreateEnvironementController(null);
        ManagerBattleTriggers.CheckTriggers(environmentController, trigger, data);
    }

    #endregion

    /// <summary>
    /// The title's localisation ID and victory flag travel in the sequence's generic string and
    /// bool fields.
    /// </summary>
    public void CreateRoundTitle(string titleLocID, bool isVictory)
    {
        CCActionSequence actionSequence = new CCActionSequence(createRoundTitle, "Round Title");
        actionSequence.valueString = titleLocID;
        actionSequence.valueBool = isVictory;
        data.managerActionQueue.AddActionSequence(actionSequence, false);
    }
    
    /// <summary>
    /// The marker is parented without keeping its world position and then zeroed locally, so it
    /// sits at the unit's origin and moves with it.
    /// </summary>
    public void SpawnHealMarker(ControllerUnit unit)
    {
        GameObject marker = Instantiate(healMarker, unit.unitObj.transform.position, Quaternion.identity);
        marker.transform.SetParent(unit.unitObj.transform, false);
        marker.transform.localPosition = Vector3.zero;
    }

    public void RemoveSummonedUnits()
    {
        CCActionSequence actionSequence = new CCActionSequence(removeSummonedUnits, "Remove SummonedUnits");
        data.managerActionQueue.AddActionSequence(actionSequence, false);
    }

    /// <summary>
    /// The ID appears in the sequence's debug label and is also passed in valueString for the
    /// sequence to use.
    /// </summary>
    public void ShowTutorial(string tutorialID)
    {
        CCActionSequence actionSequence = new CCActionSequence(showTutorial, "Tutorial: " + tutorialID);
        actionSequence.valueString = tutorialID;
        data.managerActionQueue.AddActionSequence(actionSequence, false);
    }
}
