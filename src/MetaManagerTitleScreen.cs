/*
 * Starts the title screen scene by gathering the managers it needs and then starting the
 * ManagerTitleScreen. Start runs LoadManagers before StartScene, so the title screen manager
 * already holds this object through SetMeta when it starts.
 */
using System.Collections.Generic;
using UnityEngine;

public class MetaManagerTitleScreen : MonoBehaviour
{
    [Header("SCENE MANAGERS")]
    public ManagerTitleScreen managerTitleScreen;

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

    private void Start()
    {
        LoadManagers();
        managerTitleScreen.StartScene();
    }

    public void LoadManagers()
    {
        metaManagerAllScenes = FindObjectOfType<MetaManagerAllScenes>();
        // When no MetaManagerAllScenes exists yet, one is created from the Resources prefab and
        // loaded before the lookups below run, so those lookups can find manager components that
        // object brings.
        if (metaManagerAllScenes == null)
        {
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
        managerTitleScreen = FindObjectOfType<ManagerTitleScreen>();
        // SetMeta must follow the lookup above; it hands the title screen manager this object with
        // its fields filled.
        managerTitleScreen.SetMeta(this);
    }
}
