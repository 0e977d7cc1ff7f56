/*
 * Builds the battle scene for the current map entity and tears it down when the player leaves.
 * StartGameScene has a fixed order. It generates the run's map once, seeded for daily runs,
 * reseeds managerRandom from the current entity and instantiates that entity's scene objects and
 * room. Next it creates the party once per run and places units, resets the UI to a hidden state,
 * and dispatches on the entity type before refreshing resources, menus and music. MoveToNextScene
 * saves stats, gold, party and room equipment, then reloads BattleScene, and ResetScene reloads
 * the saved game once per room. SetData must run before any other method, since all of them read
 * the shared data object.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using System.Linq;
using UnityEngine.UI;
using UnityEngine.Analytics;

public class ManagerGameScene : MonoBehaviour
{
    public CSActionSequence endGameWin;

    [Header("TESTING")]
    public CSUnitData hero;

    public CSEquipment testEquipment;
    public CSEquipment testEquipment1;
    public CSEquipment testEquipment2;
    [Header("HOLDERS")]
    public GameObject tileHolder;

    public GameObject unitHolder;
    public GameObject deadUnitHolder;

    public GameObject projectileHolder;

    MetaManagerBattleScene data;

    public void SetData(MetaManagerBattleScene _data)
    {
        data = _data;
    }

    /// <summary>
    /// Later steps depend on the order here. The seed is set before party creation and dialogue
    /// draw from managerRandom, and the room and units exist before the per-type setup places
    /// groups and runs dialogue.
    /// </summary>
    public void StartGameScene()
    {
        //reset music
        data.managerSound.SetMusicPitch(1);

        //do intro UI animations
        GameObject intro = Resources.Load("Prefabs/SceneIntro") as GameObject;
        data.managerSound.PlayMagic();
        Instantiate(intro);

        //-then setup board
        if (!data.managerSave.s.runData.mapCreated)
        {
            if (!data.managerSave.s.runData.IsDailyRun())
            {
                data.managerAreas.GenerateMap();
            }
            else
            {
                data.managerAreas.GenerateMap(data.managerSave.s.runData.dailyRun.GetRandSeed());

            }
        }
        data.managerSave.s.runData.areaReached = data.managerAreas.GetCurrentArea().GetAreaNumber();

        // Reseeds from the current entity, so the managerRandom draws below start from the same
        // seed whenever this room is loaded.
        data.managerRandom.SetSeed(data.managerAreas.GetCurrentEntity().GetRandSeed());
        data.managerAreas.CheckCurrentEntityAgainstRequirements(data);

        GameObject sceneObjects = Instantiate(data.managerAreas.GetCurrentEntity().GetEntityData().sceneObjects);
        data.managerUI.controllerSceneObjects = sceneObjects.GetComponent<ControllerSceneObjects>();
        data.managerUI.controllerSceneObjects.SetBossStatues(data);

        // High-score statues are set only for scene objects that ask for them.
        if (data.managerUI.controllerSceneObjects.setHighScoreStatues)
        {
            data.managerUI.controllerSceneObjects.controllerStatues.SetStatues(data);
        }

        //get entity
        CCMapEntity mapEntity = data.managerAreas.GetCurrentEntity();
        Debug.Log(string.Format("[<color=purple>ROOM</color>] Map entity: {0}-{1} (was previously visited={2}, randSeed = {3}, areaNumber = {4})", 
            mapEntity.dataID,
            mapEntity.GetRandSeed(),
            mapEntity.GetRoomVisited(),
            data.managerAreas.GetCurrentDungeonRoom().roomEntity.GetRandSeed(),
            data.managerAreas.GetCurrentDungeonRoom().roomEntity.areaNumber
            ));

        //create room
        ManagerRoomCreator.CreateRoom(data);


        //create party
        if (!data.managerSave.s.runData.partyCreated)
        {
            CreatePartyData();
        }

        //set friendly champion, friendly units, enemy champion, enemy units
        //-friendly units
        ManagerSetUpUnits.SetFriendlyUnits(data);

        ManagerSetUpUnits.SetChampion(data);
        ManagerBoardInfo.GetEnemyChampionUnitData(data);

        //setup UI
        data.managerUI.controllerSpellPanel.HideSpells();

        // Queues four waits on the scene action sequence before the actions that follow.
        data.managerBattleSceneActions.ActionWait();
        data.managerBattleSceneActions.ActionWait();
        data.managerBattleSceneActions.ActionWait();
        data.managerBattleSceneActions.ActionWait();

        data.managerResources.ShowAttackOrderAndDamageUI(data, false);

        data.managerUI.controllerPhaseInfo.HidePhase();
        data.managerUI.controllerObjectives.HidePanel();
        data.managerUI.controllerHazardRoom.HidePanel();
        data.managerUI.controllerSceneBorders.gameObject.SetActive(true);
        data.managerUI.controllerSceneBorders.SetPanel();
        data.managerUI.controllerRoundTitle.panelObj.SetActive(false);
        data.managerUI.endTurnButton.HideButton();
        data.managerUI.controllerBottomButtonPanel.buttonBackground.SetActive(false);
        data.managerUI.controllerBossHealthBar.HidePanel();
        data.managerUI.refreshCampfireButton.HideButton();
        data.managerUI.controllerBottomButtonPanel.buttonBackground.SetActive(false);
        data.managerUI.refreshStoreButton.HideButton();
        data.managerUI.controllerBottomButtonPanel.buttonBackground.SetActive(false);
        data.managerUI.controllerConfirmResetBattle.HidePanel();
        data.managerUI.controllerButtonResetBattle.buttonObj.SetActive(false);
        data.managerUI.controllerDemoEnd.HidePanel();
        data.managerUI.controllerSellPanel.HidePanel();
        data.managerUI.controllerBestiary.CloseWindow(false);

        //-then load content based on entity type and if it was previously loaded
        if (mapEntity.GetRoomVisited() && mapEntity.GetEntityData().type != CSMapEntity.Type.Inn)
        {
            StartSceneEmpty(mapEntity);
        }

        else
        {
            switch (mapEntity.GetEntityData().type)
            {
                case CSMapEntity.Type.Battle:
                    StartGameSceneBattle(mapEntity);
                    break;
                case CSMapEntity.Type.Inn:
                    StartGameSceneInn(mapEntity);
                    break;
                case CSMapEntity.Type.Store:
                    StartGameSceneStore(mapEntity);
                    break;
                case CSMapEntity.Type.ItemRoom:
                    StartGameSceneItemRoom(mapEntity);
                    break;
                case CSMapEntity.Type.DialogueRoom:
                    StartGameSceneDialogueRoom(mapEntity);
                    break;
                case CSMapEntity.Type.SpellRoom:
                    StartGameSceneSpellRoom(mapEntity);
                    break;
                case CSMapEntity.Type.Empty:
                    StartSceneEmpty(mapEntity);
                    break;
                case CSMapEntity.Type.Campfire:
                    StartGameSceneCampfire(mapEntity);
                    break;

                default:
                    // An unhandled type is only logged, and the rest of the setup still runs with
                    // no type-specific content.
                    ManagerDebug.RecordError(String.Format("Entity type {0} is not handled!", mapEntity.GetEntityData().type));
                    break;
            }
        }

        //update highlights and tooltips
        Highlight.ResetHighlightsAndOutlines(null, null, data.tiles);
        data.managerUI.UpdateDisplayedUnitOrEquipment(null, null);

        //-update resource UI
        data.managerResources.ResetLantern(data.metaManagerAllScenes);
        data.managerResources.RefreshResources(data);

        data.managerUI.SetNextRoomButtons();

        data.managerUI.returnToInnButton.gameObject.SetActive(false);
        data.managerUI.controllerDialogue.gameObject.SetActive(false);
        data.managerUI.endTurnButton.DisableButton(false, data);

        //-enable menu
        data.managerUI.controllerBattleSceneMenu.DisableMenu();
        data.managerUI.controllerBattleSceneMenu.EnableMenu(data);

        data.managerResources.SetToolTips(data);
        data.managerResources.ShowRelics(data);
        data.managerResources.controllerFastForward.HideButton();

        data.managerUI.SetFogColor();

        data.managerUI.controllerConfirmResetBattle.SetPanel(data);
        data.managerUI.controllerConfirmAbandonRun.SetPanel(data);

        data.managerResources.ShowDifficulty(data);
        data.managerUI.controllerSceneBorders.FlashGameSaved(data);

        data.managerResources.HideLantern();

        data.managerResources.UpdateFloorNumber(data);

        data.managerUI.controllerBestiary.SetWindow(data);

        //play music
        CSMusicPack musicPackEntity = data.managerAreas.GetCurrentEntity().GetEntityData().musicPack;
        // An entity with no music pack leaves the current track playing.
        if (musicPackEntity != null)
        {
            data.managerSound.PlayMusicTrack(musicPackEntity);
        }

        ManagerDebug.DebugMissingLoc(data);

        //record Stats
        data.managerBattleStats.RecordUnitComposition(data);

        //show area title
        if (mapEntity.GetEntityData().showAreaTitle)
        {
            string areaTitle = data.managerAreas.GetCurrentArea().GetAreaLocID();
            data.managerBattleSceneActions.CreateRoundTitle(areaTitle, false);
        }
    }

    /// <summary>
    /// Sets up a fight. It places the enemy group and spells, enters the SetUp phase, shows the
    /// battle-only UI, creates hazards, runs every BeforeBattle trigger and finally checks Battle
    /// dialogue.
    /// </summary>
    void StartGameSceneBattle(CCMapEntity mapEntity)
    {
        CSEnemyGroup group = mapEntity.GetEntityData().enemyGroup;
        // When test units are on and a debug enemy group is set, that group replaces the entity's
        // own.
        if (data.metaManagerAllScenes.useTestUnits && data.metaManagerAllScenes.GetStartingData().debugEnemyGroup != null)
        {
            group = data.metaManagerAllScenes.GetStartingData().debugEnemyGroup;
        }
        ManagerSetUpUnits.SetUnitGroup(group, true, true, data);

        //-spells
        data.managerUI.controllerSpellPanel.SetSpells(data);
        data.managerUI.controllerSpellPanel.ActivateSpells(false);

        //-change to setup phase
        data.managerTurn.SetPhase(ManagerTurn.Phase.SetUp);

        data.managerUI.endTurnButton.ShowButton();
        data.managerUI.controllerBottomButtonPanel.buttonBackground.SetActive(true);

        //-show damage value
        data.managerResources.ShowAttackOrderAndDamageUI(data, true);

        data.managerUI.controllerBossHealthBar.SetPanel(data);

        data.managerUI.controllerButtonResetBattle.buttonObj.SetActive(true);
        data.managerUI.controllerButtonResetBattle.text.text = data.managerLocalization.GetString("ResetBattleButton").ToUpper();

        // Once the run's reset is used, the button stays visible but cannot be clicked, and its
        // label is struck through.
        if (data.managerSave.s.runData.resetUsed)
        {
            data.managerUI.controllerButtonResetBattle.button.interactable = false;
            data.managerUI.controllerButtonResetBattle.text.text = data.managerLocalization.GetString("ResetUsed").ToUpper();
            data.managerUI.controllerButtonResetBattle.text.fontStyle = FontStyles.Strikethrough;
        }

        // noReset hides the button even when it was set up above.
        if (mapEntity.GetEntityData().noReset)
        {
            data.managerUI.controllerButtonResetBattle.buttonObj.SetActive(false);
        }

        if (mapEntity.GetEntityData().ignoreTimeLimit)
        {
            data.managerResources.HideLantern();
        }

        data.managerUI.controllerObjectives.ShowPanel(data);
        data.managerUI.controllerPhaseInfo.SetPhase("Planning_Title", "Planning_Description", data);

        GenerateHazards.CreateHazards(data);

        //check before battle triggers for units
        foreach (ControllerTile tileController in data.tiles)
        {
            if (tileController.unitController != null)
            {
                ManagerBattleTriggers.CheckTriggers(tileController.unitController, CCBattleTrigger.Trigger.BeforeBattle, data);
            }
        }

        //check for before battle triggers for environment
        data.managerBattleSceneActions.CheckTriggerEnvironment(CCBattleTrigger.Trigger.BeforeBattle);

        //setup Boss preview
        CSUnitData boss = data.managerAreas.GetCurrentEntity().GetEntityData().enemyGroup.enemyHero;
        data.managerUI.GetBossPreview().SetPanel(boss, data);
        if (boss != null)
        {
            data.managerBattleSceneActions.ClearBossPanel();
        }

        data.managerBattleSceneActions.ActionWait(); //wait for board spawn in

        Dialogue(UnitDialogueData.DialogueTrigger.Battle, mapEntity);
    }

    /// <summary>
    /// Inn and Campfire both use the Inn dialogue trigger. Store and SpellRoom both use the
    /// ItemRoom trigger.
    /// </summary>
    void StartGameSceneInn(CCMapEntity mapEntity)
    {
        //other group
        ManagerSetUpUnits.SetUnitGroup(mapEntity.GetEntityData().enemyGroup, true, true, data);
        data.managerResources.HideLantern();


        Dialogue(UnitDialogueData.DialogueTrigger.Inn, mapEntity);
        // All non-battle rooms show the doors after 3 seconds. A revisited empty room passes 0.
        data.managerBattleSceneActions.ShowDoorsCampfire(3f);
    }

    void StartGameSceneCampfire(CCMapEntity mapEntity)
    {
        //other group
        ManagerSetUpUnits.SetUnitGroup(mapEntity.GetEntityData().enemyGroup, true, true, data);
        data.managerResources.HideLantern();
        data.managerResources.ShowAttackOrderAndDamageUI(data, true);

        data.managerUI.controllerPhaseInfo.SetPhase("Campfire_Title", "Campfire_Description", data);
        data.managerCampfire.UpdateRefreshButtons(data);
        data.managerTutorial.CheckForTutorials();

        Dialogue(UnitDialogueData.DialogueTrigger.Inn, mapEntity);
        data.managerBattleSceneActions.ShowDoorsCampfire(3f);
    }

    void StartGameSceneStore(CCMapEntity mapEntity)
    {
        //other group
        ManagerSetUpUnits.SetUnitGroup(mapEntity.GetEntityData().enemyGroup, true, true, data);
        data.managerResources.HideLantern();
        data.managerUI.controllerPhaseInfo.SetPhase("Store_Title", "Store_Description", data);
        data.managerCampfire.UpdateRefreshButtons(data);

        // Store equipment is set after the group, so the store's units are already on the board.
        ManagerSetUpUnits.SetEquipmentForStore(data);
        Dialogue(UnitDialogueData.DialogueTrigger.ItemRoom, mapEntity);
        data.managerBattleSceneActions.ShowDoorsCampfire(3f);
    }

    void StartGameSceneItemRoom(CCMapEntity mapEntity)
    {
        data.managerResources.HideLantern();
        data.managerUI.controllerBottomButtonPanel.buttonBackground.SetActive(true);
        data.managerUI.controllerBottomButtonPanel.SlideButtonHide();

        Dialogue(UnitDialogueData.DialogueTrigger.ItemRoom, mapEntity);
        // The item room spawns its item after the dialogue check.
        data.managerBattleSceneActions.ActionSpawnSingleItem();
        data.managerBattleSceneActions.ShowDoorsCampfire(3f);
    }

    void StartGameSceneDialogueRoom(CCMapEntity mapEntity)
    {
        data.managerResources.HideLantern();
        Dialogue(UnitDialogueData.DialogueTrigger.DialogueRoom, mapEntity);
        data.managerBattleSceneActions.ShowDoorsCampfire(3f);
    }

    private void StartGameSceneSpellRoom(CCMapEntity mapEntity)
    {
        ManagerSetUpUnits.SetUnitGroup(mapEntity.GetEntityData().enemyGroup, true, true, data);
        data.managerResources.HideLantern();
        Dialogue(UnitDialogueData.DialogueTrigger.ItemRoom, mapEntity);
        ManagerSetUpUnits.SetEquipmentForStore(data);

        data.managerBattleSceneActions.ShowDoorsCampfire(3f);
    }

    /// <summary>
    /// Used for Empty rooms and for revisited rooms other than Inns. It restores the equipment
    /// saved for this entity when the room was last left.
    /// </summary>
    void StartSceneEmpty(CCMapEntity mapEntity)
    {
        ManagerSetUpUnits.CreateExistingEquipment(data.managerAreas.GetCurrentEntity().equipmentLeftInRoom, data);
        data.managerResources.HideLantern();

        Dialogue(UnitDialogueData.DialogueTrigger.EmptyRoom, mapEntity);
        data.managerBattleSceneActions.ShowDoorsCampfire(0f);

        //remove objects that cant be reacquired
        ControllerObjectOfInterest[] oois = FindObjectsOfType<ControllerObjectOfInterest>();
        foreach (ControllerObjectOfInterest ooi in oois)
        {
            if (ooi.removeIfRoomIsRevisited)
            {
                ooi.gameObject.SetActive(false);
            }
        }
    }

    void Dialogue(UnitDialogueData.DialogueTrigger trigger, CCMapEntity mapEntity)
    {
        ManagerDialogue.CheckDialogue(trigger, mapEntity, data);
    }

    /// <summary>
    /// Ends the current room. Per-battle stats, relic trigger counts and the reset flag are
    /// cleared, so the next room starts fresh and allows one reset again.
    /// </summary>
    public void MoveToNextScene(bool returnToInn)
    {
        ControllerTile[,] tiles = data.tiles;

        //reset per battle stats for all units
        int upperX = tiles.GetUpperBound(0);
        int upperY = tiles.GetUpperBound(1);
        for (int i = tiles.GetLowerBound(0); i <= upperX; i++)
        {
            for (int j = tiles.GetLowerBound(1); j <= upperY; j++)
            {
                ControllerTile tileController = tiles[i, j];
                if (tileController.unitController != null)
                {
                    tileController.unitController.unit.ResetPerBattleStats();
                }
            }
        }

        // The hazard's loc ID is appended each time a room with a hazard is left, so repeats are
        // kept.
        if (data.hazard != null)
        {
            data.managerSave.s.runData.hazardsEncountered.Add(data.hazard.locID);
        }

        data.managerSave.s.runData.resetUsed = false;

        foreach (CCEquipment relic in data.managerSave.s.runData.relics)
        {
            relic.ResetTimesTriggered();
        }

        //-dont add inn
        if (!data.managerAreas.GetCurrentEntity().GetRoomVisited() && data.managerAreas.GetCurrentEntity().entityType != CSMapEntity.Type.Inn)
        {
            data.managerSave.s.accountData.roomsCompleted++;
        }
        data.managerAreas.GetCurrentEntity().MarkRoomAsVisited();

        //collect gold left on the board
        tiles = data.tiles;
        upperX = tiles.GetUpperBound(0);
        upperY = tiles.GetUpperBound(1);

        // Gold lying on any tile is added to the player's gold. The tile's reference is cleared
        // before SaveEquipmentInRoom runs.
        for (int i = tiles.GetLowerBound(0); i <= upperX; i++)
        {
            for (int j = tiles.GetLowerBound(1); j <= upperY; j++)
            {
                ControllerTile tileController = tiles[i, j];
                if (tileController.equipmentController != null)
                {
                    if (tileController.equipmentController.equipment.IsGold())
                    {
                        data.managerResources.ChangeGold(tileController.equipmentController.equipment.GetGoldAmount(), data.metaManagerAllScenes);
                        tileController.equipmentController = null;
                    }
                }
            }
        }

        data.managerSave.SaveParty(data.tiles, data);
        data.managerSave.SaveEquipmentInRoom(data);

        // Rooms left by returning to the Inn, and Inn rooms themselves, do not count toward rooms
        // completed in the area.
        if (!returnToInn && data.managerAreas.GetCurrentEntity().entityType != CSMapEntity.Type.Inn)
        {
            data.managerSave.s.runData.roomsCompletedInCurrentArea++;
        }

        data.managerSave.s.runData.returnedToInn = returnToInn;

        // The save is written before the reload, so every change above persists.
        SaveGameSystem.SaveGame(data.metaManagerAllScenes.GetSaveFileName());
        SceneManager.LoadScene("BattleScene");
    }

    /// <summary>
    /// Returns quietly if there is no data or save, or if the reset was already used. Otherwise it
    /// reloads the last save and the scene.
    /// </summary>
    public void ResetScene()
    {
        if (data == null)
            return;
        if (data.managerSave.s == null)
            return;
        if (data.managerSave.s.runData == null)
            return;
        if (data.managerSave.s.runData.resetUsed == true)
            return;

        data.managerSave.LoadGameData(data.metaManagerAllScenes);
        // Set after LoadGameData. MoveToNextScene clears it when the room is left, which allows
        // one reset per room.
        data.managerSave.s.runData.resetUsed = true;
        SceneManager.LoadScene("BattleScene");
    }

    /// <summary>
    /// A daily run takes its starting party from the daily run data, and other runs use the
    /// starting data.
    /// </summary>
    void CreatePartyData()
    {

        if (!data.managerSave.s.runData.IsDailyRun())
        {
            CreateData(data.metaManagerAllScenes.GetStartingData().startingParty);
        }
        else
        {
            CreateData(data.managerSave.s.runData.dailyRun.GetDailyRunData().startingParty);
        }
    }

    /// <summary>
    /// Each member's possibleUnits must be non-empty. One is drawn with managerRandom, which was
    /// just seeded from the current entity. For example, a list of 2 gives index 0 or 1.
    /// </summary>
    void CreateData(List<InitialPartyMember> partyMembers)
    {
        //hero is in (0, 0)
        foreach (InitialPartyMember partyMember in partyMembers)
        {
            CCUnit newUnit = GenerateUnit.CreateUnitFromUnitData(partyMember.pos[0], partyMember.pos[1], partyMember.possibleUnits[data.managerRandom.Range(0, partyMember.possibleUnits.Count)], false, false, data);
            
            // Stores the member's relative slot as the unit's saved position for later placement.
            newUnit.SetSavedPositionUsingRelativePosition(partyMember.pos);
            newUnit.permanentPartyMember = true;
            data.managerSave.s.runData.partyUnits.Add(newUnit);
        }

        // Saves right away, so the new party and the partyCreated flag persist even if the room is
        // never finished.
        data.managerSave.s.runData.partyCreated = true;
        SaveGameSystem.SaveGame(data.metaManagerAllScenes.GetSaveFileName());
    }

    

    void TestingFeatures()
    {
    }
}
