/*
 * Battle-scene composition root. On Start it creates fresh board stats, locates the scene's
 * managers, hands itself to those that take it, then starts the game scene. It also holds
 * per-battle state (the tile grid, hazard, enemy champion, and units to resummon) that managers
 * reach through the reference they receive. The cross-scene MetaManagerAllScenes is found in the
 * scene, or created from a prefab when none exists.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MetaManagerBattleScene : MonoBehaviour
{
    [Header("SCENE DATA")]
    public Text debugText;

    [Header("TEMPORARY DATA")]
    public ControllerTile[,] tiles;
    public CCBoardStats boardStats;
    public CSHazardRoom hazard;
    public CCUnit enemyChampion;
    public List<CCUnit> unitsToResummonAtEndOfBattle = new List<CCUnit>();

    [Header("SCENE MANAGERS")]
    public ManagerGameScene managerGameScene;
    public ManagerUI managerUI;
    public ManagerActionQueue managerActionQueue;
    public ManagerTurn managerTurn;
    public ManagerBoardInfo managerBoardInfo;
    public ManagerDeploy managerDeploy;
    public ManagerStatusEffects managerStatusEffects;
    public ManagerBattleSceneActions managerBattleSceneActions;
    public ManagerBattleStats managerBattleStats;
    public ManagerDialogue managerDialogue;
    public ManagerLoss managerLoss;
    public ManagerTutorial managerTutorial;
    public ManagerBonusObjectives managerBonusObjectives;

    [Header("OTHER MANAGERS")]
    public MetaManagerAllScenes metaManagerAllScenes;
    public ManagerLocalization managerLocalization;
    public ManagerDebug managerDebug;
    public ManagerAreas managerAreas;
    public ManagerToolTip managerToolTip;
    public ManagerSave managerSave;
    public ManagerCampfire managerCampfire;
    public ManagerResources managerResources;
    public ManagerSound managerSound;
    public ManagerAssets managerAssets;
    public ManagerRandom managerRandom;

    [Header("DEBUG DATA")]
    public List<string> missingLoc = new List<string>();

    void Start()
    {
        // Board stats exist before any manager gets this object. StartGameScene is called only
        // after every SetData call below has run.
        boardStats = new CCBoardStats();
        LoadManagers();
        managerGameScene.StartGameScene();
    }

    public void LoadManagers()
    {
        metaManagerAllScenes = FindObjectOfType<MetaManagerAllScenes>();
        if (metaManagerAllScenes == null)
        {
            // Created from the Resources prefab only when none exists. Its LoadManagers is called
            // explicitly so its managers are ready before this scene looks them up.
            GameObject metaManagerGameObject = Instantiate(Resources.Load("Prefabs/MetaManagerAllScenes") as GameObject);
            metaManagerAllScenes = metaManagerGameObject.GetComponent<MetaManagerAllScenes>();
            metaManagerAllScenes.LoadManagers();
        }

        // Each manager is taken as the first active instance of its type, so each is expected once
        // across loaded scenes. A missing one leaves its field null, and a SetData call on it
        // below throws.
        managerGameScene = FindObjectOfType<ManagerGameScene>();
        managerUI = FindObjectOfType<ManagerUI>();
        managerActionQueue = FindObjectOfType<ManagerActionQueue>();
        managerTurn = FindObjectOfType<ManagerTurn>();
        managerLocalization = FindObjectOfType<ManagerLocalization>();
        managerBoardInfo = FindObjectOfType<ManagerBoardInfo>();
        managerDebug = FindObjectOfType<ManagerDebug>();
        managerAreas = FindObjectOfType<ManagerAreas>();
        managerDeploy = FindObjectOfType<ManagerDeploy>();
        managerStatusEffects = FindObjectOfType<ManagerStatusEffects>();
        managerToolTip = FindObjectOfType<ManagerToolTip>();
        managerSave = FindObjectOfType<ManagerSave>();
        managerCampfire = FindObjectOfType<ManagerCampfire>();
        managerResources = FindObjectOfType<ManagerResources>();
        managerSound = FindObjectOfType<ManagerSound>();
        managerBattleSceneActions = FindObjectOfType<ManagerBattleSceneActions>();
        managerBattleStats = FindObjectOfType<ManagerBattleStats>();
        managerAssets = FindObjectOfType<ManagerAssets>();
        managerDialogue = FindObjectOfType<ManagerDialogue>();
        managerLoss = FindObjectOfType<ManagerLoss>();
        managerTutorial = FindObjectOfType<ManagerTutorial>();
        managerRandom = FindObjectOfType<ManagerRandom>();
        managerBonusObjectives = FindObjectOfType<ManagerBonusObjectives>();

        // Only these managers receive this object; the others are only referenced from here.
        managerGameScene.SetData(this);
        managerUI.SetData(this);
        managerActionQueue.SetData(this);
        managerTurn.SetData(this);
        managerBoardInfo.SetData(this);
        managerDeploy.SetData(this);
        managerCampfire.SetData(this);
        managerBattleStats.SetData(this);
        managerBattleSceneActions.SetData(this);
        managerTutorial.SetData(this);
        managerBonusObjectives.SetData(this);


        // Routes debug output to this scene's text element.
        managerDebug.SetDebugText(debugText);
    }
}
