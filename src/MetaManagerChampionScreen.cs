/*
 * Champion-screen counterpart of the battle scene's meta manager. On Start it finds or creates
 * MetaManagerAllScenes, looks up the shared managers, passes itself to ManagerChampionGameScreen
 * through SetMeta, and then calls StartScene. That order is required, because StartScene reads
 * managerSound and managerLocalization through the reference set here.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MetaManagerChampionScreen : MonoBehaviour
{
    [Header("SCENE MANAGERS")]
    public ManagerChampionGameScreen managerChampionGameScreen;

    [Header("OTHER MANAGERS")]
    public MetaManagerAllScenes metaManagerAllScenes;
    public ManagerLocalization managerLocalization;
    public ManagerDebug managerDebug;
    public ManagerAreas managerAreas;
    public ManagerToolTip managerToolTip;
    public ManagerSave managerSave;
    public ManagerResources managerResources;
    public ManagerSound managerSound;
    public ManagerAssets managerAssets;

    [Header("DEBUG DATA")]
    public List<string> missingLoc = new List<string>();

    void Start()
    {
        LoadManagers();
        managerChampionGameScreen.StartScene();
    }

    public void LoadManagers()
    {
        metaManagerAllScenes = FindObjectOfType<MetaManagerAllScenes>();
        if (metaManagerAllScenes == null)
        {
            // Created from the Resources prefab only when none exists, and its LoadManagers is
            // called explicitly.
            GameObject metaManagerGameObject = Instantiate(Resources.Load("Prefabs/MetaManagerAllScenes") as GameObject);
            metaManagerAllScenes = metaManagerGameObject.GetComponent<MetaManagerAllScenes>();
            metaManagerAllScenes.LoadManagers();
        }

        managerLocalization = FindObjectOfType<ManagerLocalization>();
        managerDebug = FindObjectOfType<ManagerDebug>();
        managerAreas = FindObjectOfType<ManagerAreas>();
        managerToolTip = FindObjectOfType<ManagerToolTip>();
        managerSave = FindObjectOfType<ManagerSave>();
        managerResources = FindObjectOfType<ManagerResources>();
        managerSound = FindObjectOfType<ManagerSound>();
        managerAssets = FindObjectOfType<ManagerAssets>();

        // Assigned by scene search, replacing any value set in the Inspector.
        managerChampionGameScreen = FindObjectOfType<ManagerChampionGameScreen>();

        managerChampionGameScreen.SetMeta(this);
    }
}
