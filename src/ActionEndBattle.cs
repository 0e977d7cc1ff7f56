/*
 * Runs the end-of-battle steps, each a static function that takes the battle scene data and
 * returns true once it has finished; only OpenSpellUnlockPanel returns false, while it waits.
 * SpawnRewards reads the current area's loot table and passes it to SpawnRewardsFromLootTable.
 * That method drops items on shuffled free tiles in the enemy deploy area and flies each one from
 * the loot spawner along an arc. When a bonus objective was met, a bonus item follows one second
 * later through SpawnBonusReward and SpawnItem. The other steps change the scene, show panels,
 * update run data or lower the lantern.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// End battle actions are the actions that occur when the battle has been completed. The scene prefab coorespoinding is randomly spawned
/// to replace the old battlefield level. 
/// ChangeSceneWin: Changes the scenes after a number amount of time
/// SpawnOutro: The player has been victorious and sees characters awakening in their room
/// SpawnRewards: Gives the player a reward of weapons or armor
/// SpawnItem: Loots a specific item that matches a character in the scene
/// ShowNextRoomButtons: Gives the player options for where to go next inside the dungeon
/// FadeOutLoss: loses the battle
/// </summary>
public class ActionEndBattle : MonoBehaviour
{
    #region SCENE_OUTRO
    public static bool SpawnOutro(MetaManagerBattleScene data)
    {
        // The prefab is loaded from Resources on every call, and no reference to the new instance
        // is kept.
        Instantiate(Resources.Load("Prefabs/SceneOutro") as GameObject);
        data.managerSound.PlayMagic();
        return true;
    }
    #endregion

    #region SCENE_CHANGE
    public static bool ChangeSceneWin(CCActionSequence actionSequence, MetaManagerBattleScene data)
    {
        // NextScene values with no case here do nothing, and the step still completes. Inn passes
        // true to MoveToNextScene and Other passes false. MainMenu saves before loading the title
        // scene, so the save file reflects the run before this scene unloads.
        switch (actionSequence.nextScene)
        {
            case ManagerBattleSceneActions.NextScene.Inn:
                
                data.managerGameScene.MoveToNextScene(true);
                break;
            case ManagerBattleSceneActions.NextScene.MainMenu:
                    SaveGameSystem.SaveGame(data.metaManagerAllScenes.GetSaveFileName());
                    SceneLoader.LoadSceneFromName("TitleScene");
                break;
            case ManagerBattleSceneActions.NextScene.Other:
                    data.managerGameScene.MoveToNextScene(false);
                break;
            case ManagerBattleSceneActions.NextScene.ResetScene:
                    data.managerGameScene.ResetScene();
                break;

        }
        return true;
    }
    #endregion  

    #region LOOT_SPAWNING
    public static bool SpawnRewards(MetaManagerBattleScene data)
    {
        CSLootTable lootTable = data.metaManagerAllScenes.managerAreas.GetCurrentEntity().GetEntityData().lootTable;

        // The spawner's object is the start point of every reward arc.
        GameObject lootSpawner = FindObjectOfType<ControllerLootSpawner>().gameObject;

        if (data.managerBonusObjectives.BonusObjectiveWasAchieved())
        {
            // The delay matters: the main drops are assigned to their tiles synchronously, so when
            // the bonus runs a second later, SpawnBonusReward skips those tiles because they now
            // hold equipment.
            LeanTween.delayedCall(data.gameObject, 1f, () => {
                SpawnBonusReward(data);
            });             
        }

        return SpawnRewardsFromLootTable(lootTable, lootSpawner, false, data);

    }

    public static bool SpawnRewardsFromLootTable(CSLootTable lootTable, GameObject spawnPoint, bool silent, MetaManagerBattleScene data)
    {
        if (lootTable == null)
        {
            ManagerDebug.RecordError("Missing loot table (SpawnRewardsFromLootTable)!");
            return true;
        }

        // A candidate tile must be a valid enemy deploy space with no unit on it. Equipment
        // already on the tile does not exclude it.
        List<ControllerTile> validTilesToLootOn = new List<ControllerTile>();
        foreach (ControllerTile tile in data.tiles)
        {
            
            if (GridLocation.ValidDeploySpaceEnemy(tile.position, data) &&
                tile.unitController == null)
            {
                    validTilesToLootOn.Add(tile);                
            }
        }

        // Shuffling decides at random which tile receives which drop list.
        data.managerRandom.ShuffleList(validTilesToLootOn);
        
        bool rewardsSpawned = false;
        // Tile i takes from drop list i+1, so at most four items spawn. With only two free tiles,
        // drop3 and drop4 are never read.
        for (int i = 0; i < validTilesToLootOn.Count && i < 4; i++)
        {
            CSEquipment reward = null;
            List<CSEquipment> rewards = null;

            switch (i)
            {
                case 0:
                    rewards = lootTable.drop1;
                    break;
                case 1:
                    rewards = lootTable.drop2;
                    break;
                case 2:
                    rewards = lootTable.drop3;
                    break;
                case 3:
                    rewards = lootTable.drop4;
                    break;
            }

            // A null or empty drop list leaves its tile empty. That tile is not reused for a later
            // list, because the same index chooses both the tile and the list.
            if (rewards == null || rewards.Count == 0)
                continue;

            reward = rewards[data.managerRandom.Range(0, rewards.Count)]; 

            if (reward == null)
                continue;

            validTilesToLootOn[i].equipmentController = GenerateEquipment.CreateEquipmentController(validTilesToLootOn[i], reward, data);

            // The item flies in an arc only when there is a spawner and an equipment controller
            // was created; otherwise the spawn effect plays at the tile's world position.
            if(spawnPoint != null && validTilesToLootOn[i].equipmentController != null) {
                MoveRewardInArc(spawnPoint, validTilesToLootOn[i]);
            }else{
                int[] position = validTilesToLootOn[i].position;
                Instantiate(data.managerBattleSceneActions.itemSpawnEffect, GridLocation.GridSpaceToWorldSpace(position[0], position[1], position[1], data), Quaternion.identity);            
            }
            rewardsSpawned = true;
        }

        // silent only suppresses the explosion. The magic sound still plays whenever at least one
        // reward was placed.
        if(!silent)
            data.managerSound.PlayExplosion();
        
        if(rewardsSpawned)
            data.managerSound.PlayMagic();

        return true;
    }

    /// <summary>
    /// Animation for loot spawning from the chest object
    /// </summary>
    /// <param name="startPoint"></param>
    /// <param name="rewardTile"></param>
    public static void MoveRewardInArc(GameObject startPoint, ControllerTile rewardTile)
    {
        Vector3 startVector = startPoint.transform.position;
        Vector3 endVector = rewardTile.transform.position;
        Vector3 peakDifference = new Vector3(0f, 0.5f, 0f);
        // The item is snapped to the spawner first so that the tween starts there, not from the
        // item's current position.
        rewardTile.equipmentController.gameObject.transform.position = startPoint.transform.position;

        // Both control points sit 0.5 units above the ends, so over 0.5 seconds the item rises,
        // then drops onto the tile.
        LTBezierPath path =  new LTBezierPath(new Vector3[]
        {
            startVector,
            endVector + peakDifference,
            startVector + peakDifference,
            endVector
        });

        LeanTween.move(rewardTile.equipmentController.gameObject, path, 0.5f).setEase(LeanTweenType.easeInOutQuad);
    }

    private static void SpawnBonusReward(MetaManagerBattleScene data)
    {
        List<ControllerTile> validTilesToLootOn = new List<ControllerTile>();
        foreach (ControllerTile tile in data.tiles)
        {
            // Tiles are also skipped if they already hold equipment, so the bonus never replaces a
            // reward placed earlier.
            if (tile.IsEnemyDeployArea() &&
                tile.unitController == null &&
                tile.equipmentController == null)
            {
                validTilesToLootOn.Add(tile);
            }
        }

        // With no free tile, or at 298 with no reward, the bonus is dropped silently.
        if (validTilesToLootOn.Count == 0)
            return;
        ListExtensions.Shuffle(validTilesToLootOn);

        CSEquipment reward = data.managerBonusObjectives.GetBonusObjectiveReward();

        if (reward == null)
            return;

        // The first tile after the shuffle gets the item, plus a localized "Bonus" text rising
        // from it.
        SpawnItem(reward, validTilesToLootOn[0].position, data);
        data.managerBattleSceneActions.SpawnRisingTextString(validTilesToLootOn[0].transform.position, data.managerLocalization.GetString("Bonus"), ManagerBattleSceneActions.HoverTextCondition.Good);
    }

    public static bool SpawnItem(MetaManagerBattleScene data)
    {
        CSLootTable lootTable = data.metaManagerAllScenes.managerAreas.GetCurrentEntity().GetEntityData().lootTable;

        int[] enemyDeployZone = data.managerAreas.GetCurrentEntity().GetRoomSize().enemyDeployZoneLowerLeftCorner;
        // The item goes one tile right and up from the enemy deploy zone's lower-left corner; for
        // example, a corner at (5,2) gives (6,3).
        int[] gridPoint = { enemyDeployZone[0] + 1, enemyDeployZone[1] + 1 };

        // A random entry from drop1 is chosen; the other drop lists are ignored here.
        return SpawnItem(lootTable.drop1[data.managerRandom.Range(0, lootTable.drop1.Count)], gridPoint, data);
    }

    public static bool SpawnItem(CSEquipment equipment, int[] itemPos, MetaManagerBattleScene data)
    {
        // The item appears instantly with a spawn effect, with no arc, and replaces the tile's
        // existing equipment reference.
        data.tiles[itemPos[0], itemPos[1]].equipmentController = GenerateEquipment.CreateEquipmentController(data.tiles[itemPos[0], itemPos[1]], equipment, data);
        Instantiate(data.managerBattleSceneActions.itemSpawnEffect, GridLocation.GridSpaceToWorldSpace(itemPos[0], itemPos[1], itemPos[1], data), Quaternion.identity);
        return true;
    }
    #endregion

    #region ROOM_EXITS
    public static bool ShowNextRoomButtons(MetaManagerBattleScene data)
    {
        data.managerUI.ShowNextRoomButtons();       
        return true;
    }
    #endregion

    #region PLAYER_LOST_BATTLE
    public static bool FadeOutLoss(CCActionSequence actionSequence, MetaManagerBattleScene data)
    {
        data.managerUI.controllerLoseBattlePanel.SetPanel(data);        
        return true;
    }
    #endregion

    public static bool UnlockUnit(MetaManagerBattleScene data)
    {
        return true;
    }

    public static bool DecreaseTurnTimer(MetaManagerBattleScene data)
    {
        // Each end-battle turn step lowers the lantern resource by one DecreaseLantern call.
        data.managerResources.DecreaseLantern(data);
        return true;
    }

    public static bool OpenSpellUnlockPanel(CCActionSequence actionSequence, MetaManagerBattleScene data)
    {
        // Substep 0 adds the spell of the dialogue option that queued the sequence, if any, to the
        // run and waits one frame, 1 waits until the unlock panel is inactive, and 2 finishes the
        // step.
        switch (actionSequence.substep)
        {
            case 0:
                // The spell is wrapped in a new CCSpell before it is added to the run's spell
                // list. A null unlockedSpell skips the add but still moves on to waiting.
                if (actionSequence.unlockedSpell != null)
                    data.managerSave.s.runData.spells.Add(new CCSpell(actionSequence.unlockedSpell));
                actionSequence.substep = 1;
                break;
            case 1:
                // The step keeps returning false until the unlock panel's object is hidden.
                if (data.managerUI.controllerSpellUnlockPanel.panelObj.activeSelf == false)
                    actionSequence.substep = 2;
                break;
            default:
                return true;
        }
        return false;
    }

    public static bool RemoveBossDeathEffect(MetaManagerBattleScene data)
    {
        // A gravestone is spawned and the boss health bar hidden in a single step.
        data.managerUI.controllerBossDeathEffect.SpawnGraveStone();
        data.managerUI.controllerBossHealthBar.HidePanel();
        return true;
    }
}
