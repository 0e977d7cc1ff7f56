/*
 * Editor-only debug panel, toggled with the D key, that lists unlocked units and offers buttons to
 * delete the save, unlock the starting units, switch to testing data or continue with debug
 * enemies. It gets MetaManagerAllScenes through SetData or, failing that, by a scene search in
 * Start. The button methods assume that reference is set. Several actions destroy the persistent
 * manager object and then load the title scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ManagerDebugMenu : MonoBehaviour
{
    public GameObject menuObj;
    public RectTransform menuHolder;
    public Text version;
    public Text unlockedUnitsText;
    MetaManagerAllScenes meta;

    public void SetData(MetaManagerAllScenes _meta)
    {
        meta = _meta;
        menuObj.SetActive(false);
        version.text = $"{meta.GetGameVersion()}";
    }

    public void Start()
    {
        if (meta == null)
            meta = FindObjectOfType<MetaManagerAllScenes>();
    }

    void Update()
    {
        // Outside the editor the component removes itself on its first frame, so none of the key
        // handling runs in builds.
        if (!Application.isEditor)
        {
            Destroy(this);
            return;
        }

        if (Input.GetKeyDown(KeyCode.D))
        {
            menuObj.SetActive(!menuObj.activeSelf);
            // Rebuilds the layout in the same frame the panel is toggled.
            LayoutRebuilder.ForceRebuildLayoutImmediate(menuHolder);
            
            if(meta != null)
            {
                List<CSUnitData> units = meta.managerAssets.GetAllUnlockedUnits();
                // Produces a count line followed by one localization ID per unit, e.g. "2:
                // \nA\nB\n".
                string unitList = units.Count.ToString() +": \n";
                foreach (CSUnitData unitData in units)
                {
                    unitList = unitList + unitData.GetLocID()+"\n";
                }
                unlockedUnitsText.text = unitList;
            }
        }
    }

    public void DeleteAccountData()
    {
        SaveGameSystem.DeleteSaveGame(meta.GetSaveFileName());
        Destroy(FindObjectOfType<MetaManagerAllScenes>().gameObject);
        SceneLoader.LoadSceneFromName("TitleScene");
    }

    public void UnlockAllUnits()
    {
        var titleScreenMenu = FindObjectOfType<ControllerTitleScreenMenu>();
        // A new game is started first; then each non-null starting unit is unlocked on the save,
        // and the save is written.
        titleScreenMenu.StartNewGame();

        CSStartingData startingData = meta.GetStartingData();

        foreach (CSUnitData startingUnit in startingData.unlockedUnits)
        {
            if (startingUnit != null)
            {
                meta.managerSave.s.UnlockUnit(startingUnit.GetLocID());
            }
        }

        SaveGameSystem.SaveGame(meta.GetSaveFileName());
    }

    public void UseTestingData()
    {
        meta.managerSave.SetAccountData(FindObjectOfType<MetaManagerAllScenes>());
        // Any existing run is marked lost before the testing flag is saved.
        if (meta.managerSave.s.runData != null)
        {
            meta.managerSave.s.runData.runWasLost = true;
        }
        meta.managerSave.s.accountData.useTestingData = true;

        SaveGameSystem.SaveGame(meta.GetSaveFileName());
        Destroy(FindObjectOfType<MetaManagerAllScenes>().gameObject);
        SceneLoader.LoadSceneFromName("TitleScene");
    }

    public void UseDebugEnemyGroup()
    {
        // Sets the test-units flag before the saved game is continued, so the flag is in place
        // when the run resumes.
        meta.useTestUnits = true;
        var titleScreenMenu = FindObjectOfType<ControllerTitleScreenMenu>();
        titleScreenMenu.ContinueSavedGame();
        menuObj.SetActive(false);
    }

}
