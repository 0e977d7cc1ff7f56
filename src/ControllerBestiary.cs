/*
 * Builds a paged bestiary from every bestiary unit. SetWindow makes one entry per unit with its
 * localized name and inn level, sorts them, and splits them into pages that each hold a single
 * level and at most 16 entries. SetPage destroys every preview in the scene, instantiates one
 * preview prefab per entry on the chosen page, and sets the heading from the page's level. A
 * clicked preview calls back UpdateUnitDisplay with that unit's level forms, and ShowLevel
 * switches between those forms. SetWindow must run first because it stores the manager that every
 * other method uses.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One bestiary row: a unit with its localized name and inn level, kept for sorting and paging.
/// </summary>
internal class BestiaryEntry
{
    public BestiaryEntry(string _localizedName, int _innLevel, CSUnitData _unitData)
    {
        this.localizedName = _localizedName;
        this.innLevel = _innLevel;
        this.unitData = _unitData;
    }

    public int CompareTo(BestiaryEntry compare)
    {
        // Compares the text of level followed by name. For example, level 1 "Rat" gives "1Rat",
        // which sorts before level 2 "Bat" as "2Bat", and entries of equal level fall in name
        // order.
        return (this.innLevel + this.localizedName).CompareTo(compare.innLevel + compare.localizedName);
    }

    public int innLevel;

    public string localizedName;

    public CSUnitData unitData;
}

/// <summary>
/// One page of at most 16 entries. areaNumber holds the inn level of the entries it was opened for.
/// </summary>
internal class BestiaryPage
{
    public BestiaryPage(int _areaNumber)
    {
        this.areaNumber = _areaNumber;
    }

    public int areaNumber;

    public List<BestiaryEntry> bestiaryEntries = new List<BestiaryEntry>();
}

public class ControllerBestiary : MonoBehaviour
{
    public void ShowPanel()
    {
        this.meta.managerSound.PlayPageTurn();
        this.windowObj.SetActive(true);
    }

    public void SetWindow(MetaManagerBattleScene _meta)
    {
        this.meta = _meta;
        this.windowIsSet = true;
        List<CSUnitData> allBestiaryUnits = this.meta.managerAssets.GetAllBestiaryUnits();
        foreach (CSUnitData unitData in allBestiaryUnits)
        {
            this.bestiaryEntries.Add(new BestiaryEntry(this.meta.managerLocalization.GetString(unitData.GetNameID()), unitData.GetInnLevel(), unitData));
        }
        this.bestiaryEntries.Sort((BestiaryEntry x, BestiaryEntry y) => x.CompareTo(y));
        // Starting at -1 guarantees that the first entry opens the first page.
        int previousLevel = -1;
        Debug.Log(" bestiaryEntries = " + this.bestiaryEntries.Count);
        foreach (BestiaryEntry bestiaryEntry in this.bestiaryEntries)
        {
            // Entries are sorted, so all entries of one level are contiguous and a level change
            // always starts a fresh page.
            if (previousLevel != bestiaryEntry.innLevel)
            {
                this.bestiaryPages.Add(new BestiaryPage(bestiaryEntry.innLevel));
            }
            BestiaryPage bestiaryPage = this.bestiaryPages[this.bestiaryPages.Count - 1];
            // A full page opens another page of the same level. For example, 20 level-1 units
            // become pages of 16 and 4.
            if (bestiaryPage.bestiaryEntries.Count >= 16)
            {
                this.bestiaryPages.Add(new BestiaryPage(bestiaryEntry.innLevel));
                bestiaryPage = this.bestiaryPages[this.bestiaryPages.Count - 1];
            }
            bestiaryPage.bestiaryEntries.Add(bestiaryEntry);
            // GetInnLevel here returns the same value the entry stored as innLevel when it was
            // built.
            previousLevel = bestiaryEntry.unitData.GetInnLevel();
        }
        Debug.Log(" bestiaryPages = " + this.bestiaryPages.Count);
        this.SetPage(0, true);
        this.CheckIfPageButtonsShouldBeDisabled();
    }

    private void SetPage(int pageNumber, bool showFirstUnit)
    {
        // The modulo wraps the index into the page count. The page buttons hide at both ends, so
        // currentPage normally stays in range anyway.
        pageNumber %= this.bestiaryPages.Count;
        // This finds every preview component in the scene, not only those under unitPreviewHolder.
        foreach (ControllerBestiaryUnitPreview controllerBestiaryUnitPreview in UnityEngine.Object.FindObjectsOfType<ControllerBestiaryUnitPreview>())
        {
            UnityEngine.Object.Destroy(controllerBestiaryUnitPreview.gameObject);
        }
        this.unitPreviews = new List<ControllerBestiaryUnitPreview>();
        foreach (BestiaryEntry bestiaryEntry in this.bestiaryPages[pageNumber].bestiaryEntries)
        {
            ControllerBestiaryUnitPreview unitPreview = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/UI/BestiaryUnitPreview") as GameObject).GetComponent<ControllerBestiaryUnitPreview>();
            unitPreview.SetController(bestiaryEntry.unitData, this, this.meta.metaManagerAllScenes);
            this.unitPreviews.Add(unitPreview);
            unitPreview.transform.SetParent(this.unitPreviewHolder, false);
            // Rebuilding after each add positions the new child in the holder's layout
            // immediately.
            LayoutRebuilder.ForceRebuildLayoutImmediate(this.unitPreviewHolder);
        }
        // Passing true suppresses the click sound. A locked first unit does nothing, so the
        // display is left unchanged.
        if (this.unitPreviews.Count > 0 & showFirstUnit)
        {
            this.unitPreviews[0].DisplayUnit(true);
        }
        // The heading comes from the page's inn level: 1 gives "ALL AREAS", 2 gives "UNDERNEATH
        // AND ABYSS", 3 gives "ABYSS", and any other level gives an empty heading.
        switch (this.bestiaryPages[pageNumber].areaNumber)
        {
            case 1:
                this.areaName.text = "ALL AREAS";
                return;
            case 2:
                this.areaName.text = "UNDERNEATH AND ABYSS";
                return;
            case 3:
                this.areaName.text = "ABYSS";
                return;
            default:
                this.areaName.text = "";
                return;
        }
    }

    public bool PanelIsOpen()
    {
        return this.windowObj.activeSelf;
    }

    public void CloseWindow(bool sound)
    {
        if (sound)
        {
            this.meta.managerSound.PlayClick();
        }
        this.windowObj.SetActive(false);
    }

    public void ClearGlows()
    {
        foreach (ControllerBestiaryUnitPreview controllerBestiaryUnitPreview in this.unitPreviews)
        {
            controllerBestiaryUnitPreview.ToggleGlow(false);
        }
    }

    /// <summary>
    /// A null or empty list leaves the display untouched. Otherwise the list is stored for
    /// ShowLevel, all three level buttons are hidden, and one is re-shown per level present; for
    /// example, forms at levels 1 and 2 show two buttons. The first form is then displayed.
    /// </summary>
    public void UpdateUnitDisplay(List<CSUnitData> units)
    {
        if (units == null)
        {
            return;
        }
        if (units.Count == 0)
        {
            return;
        }
        this.currentlyDisplayedUnit = units;
        this.showLevel1.gameObject.SetActive(false);
        this.showLevel2.gameObject.SetActive(false);
        this.showLevel3.gameObject.SetActive(false);
        foreach (CSUnitData unitForm in units)
        {
            if (unitForm.GetInnLevel() == 1)
            {
                this.showLevel1.gameObject.SetActive(true);
            }
            if (unitForm.GetInnLevel() == 2)
            {
                this.showLevel2.gameObject.SetActive(true);
            }
            if (unitForm.GetInnLevel() == 3)
            {
                this.showLevel3.gameObject.SetActive(true);
            }
        }
        this.DisplayUnit(units[0]);
    }

    /// <summary>
    /// Every level button is re-enabled, then the one for the shown unit's level is made
    /// non-interactable so the current form cannot be re-selected. A CCUnit is then built from the
    /// unit's loc ID and the saved run difficulty and passed to the info panel.
    /// </summary>
    private void DisplayUnit(CSUnitData unit)
    {
        this.showLevel1.interactable = true;
        this.showLevel2.interactable = true;
        this.showLevel3.interactable = true;
        if (unit.GetInnLevel() == 1)
        {
            this.showLevel1.interactable = false;
        }
        if (unit.GetInnLevel() == 2)
        {
            this.showLevel2.interactable = false;
        }
        if (unit.GetInnLevel() == 3)
        {
            this.showLevel3.interactable = false;
        }
        CCUnit card = new CCUnit(unit.GetLocID(), 0, 0, false, this.meta.managerSave.s.runData.currentDifficulty);
        this.unitDisplay.SetPanelInfoImmediate(null, card, this.meta);
    }

    public void IncreasePage()
    {
        // The button visibility is checked before the page is built. Passing false keeps the
        // previously selected unit on the display rather than selecting one on the new page.
        this.currentPage++;
        this.CheckIfPageButtonsShouldBeDisabled();
        this.meta.managerSound.PlayPageTurn();
        this.SetPage(this.currentPage, false);
    }

    public void DecreasePage()
    {
        this.currentPage--;
        this.CheckIfPageButtonsShouldBeDisabled();
        this.meta.managerSound.PlayPageTurn();
        this.SetPage(this.currentPage, false);
    }

    /// <summary>
    /// If several forms share the level, the last match wins. If none matches, the display stays as
    /// it was, but the page-turn sound still plays.
    /// </summary>
    public void ShowLevel(int level)
    {
        CSUnitData unitAtLevel = null;
        this.meta.managerSound.PlayPageTurn();
        foreach (CSUnitData unitForm in this.currentlyDisplayedUnit)
        {
            if (unitForm.GetInnLevel() == level)
            {
                unitAtLevel = unitForm;
            }
        }
        if (unitAtLevel != null)
        {
            this.DisplayUnit(unitAtLevel);
        }
    }

    /// <summary>
    /// The decrease button is hidden on page 0 and the increase button on the last page. For
    /// example, with 3 pages, page 2 hides increase.
    /// </summary>
    private void CheckIfPageButtonsShouldBeDisabled()
    {
        if (this.currentPage <= 0)
        {
            this.decreasePage.gameObject.SetActive(false);
        }
        else
        {
            this.decreasePage.gameObject.SetActive(true);
        }
        if (this.currentPage >= this.bestiaryPages.Count - 1)
        {
            this.increasePage.gameObject.SetActive(false);
            return;
        }
        this.increasePage.gameObject.SetActive(true);
    }

    /// <summary>
    /// Previews that exist for the current page, rebuilt by SetPage and used by ClearGlows.
    /// </summary>
    private List<ControllerBestiaryUnitPreview> unitPreviews = new List<ControllerBestiaryUnitPreview>();

    private List<BestiaryEntry> bestiaryEntries = new List<BestiaryEntry>();

    private List<BestiaryPage> bestiaryPages = new List<BestiaryPage>();

    private MetaManagerBattleScene meta;

    private bool windowIsSet;

    public Button increasePage;

    public Button decreasePage;

    public Button showLevel1;

    public Button showLevel2;

    public Button showLevel3;

    private int currentPage;

    /// <summary>
    /// The level forms of the last unit selected, searched by ShowLevel.
    /// </summary>
    private List<CSUnitData> currentlyDisplayedUnit = new List<CSUnitData>();

    public GameObject windowObj;

    public RectTransform unitPreviewHolder;

    public ControllerUIInfoPanel unitDisplay;

    public TextMeshProUGUI areaName;
}
