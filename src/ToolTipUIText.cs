/*
 * Shows a tooltip for a UI text element after the pointer rests on it. While the pointer is over
 * the element, Update calls ShowTooltip every 0.2 seconds. That call builds tooltip data either
 * from a TextMeshPro link under the mouse or from the preset title and text, and starts a 0.2
 * second delay. When the delay ends, EnableToolTip sends the data to the tool tip manager once.
 * Leaving the element resets the delay and the latch and disables the tooltip.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

public class ToolTipUIText : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    private float toolTipTimerMax = .2f;
    /// <summary>
    /// Counts down from toolTipTimerMax; only HideToolTip resets it, not StartToolTipTimer.
    /// </summary>
    private float toolTipTimer;
    private bool mouseIsOverLink;
    private float checkMousePositionTimerMax = .2f;
    /// <summary>
    /// Starts at 0, so the first frame with the pointer over the element checks immediately.
    /// </summary>
    private float checkMousePositionTimer;

    [Header("SETTINGS")]
    public bool disableTooltip;

    public CCToolTipData.ToolTipType toolTipType;
    public CCToolTipData.ToolTipFormat toolTipFormat;

    [Header("SET TEXT")]
    [SerializeField] private string ttTitle = "";
    [SerializeField] private string ttText = "";
    private bool toolTipTimerOn;
    private bool toolTipShown;
    private CCToolTipData toolTipData;

    private void Awake()
    {
        toolTipTimer = toolTipTimerMax;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        mouseIsOverLink = true;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        mouseIsOverLink = false;
        HideToolTip();
    }

    void Update()
    {
        // Start tooltip timer
        if (toolTipTimerOn && toolTipTimer > 0)
        {
            toolTipTimer -= Time.deltaTime;
        }
        else if (toolTipTimerOn && toolTipTimer <= 0)
        {
            // Runs every frame once the delay ends; toolTipShown, set by EnableToolTip, stops
            // repeat updates until the pointer leaves.
            EnableToolTip();
        }

        // Start mouse position check timer
        if (checkMousePositionTimer > 0 && mouseIsOverLink)
        {
            checkMousePositionTimer -= Time.deltaTime;
        }
        else if (mouseIsOverLink)
        {
            ShowTooltip();
            checkMousePositionTimer = checkMousePositionTimerMax;
        }
    }

    private void StartToolTipTimer(CCToolTipData _toolTipData)
    {
        // Calling this again while the delay runs replaces the data without restarting the
        // countdown.
        toolTipData = _toolTipData;
        toolTipTimerOn = true;
    }
    private void EnableToolTip()
    {
        // toolTipShown is a latch: set after the first update and cleared by HideToolTip.
        if (disableTooltip || toolTipShown) { return; }
        FindObjectOfType<MetaManagerAllScenes>().managerToolTip.UpdateToolTip(toolTipData);
        toolTipShown = true;
    }
    private void HideToolTip()
    {
        // Restoring the full delay here means the next hover waits the whole 0.2 seconds again.
        toolTipTimer = toolTipTimerMax;
        toolTipTimerOn = false;
        toolTipShown = false;
        FindObjectOfType<MetaManagerAllScenes>().managerToolTip.DisableToolTip();
    }

    private void ShowTooltip()
    {
        TextMeshProUGUI text = GetComponent<TextMeshProUGUI>();
        switch (toolTipType)
        {
            case CCToolTipData.ToolTipType.Link:
                {
                    ShowToolTipLink(text);
                    break;
                }
            case CCToolTipData.ToolTipType.SetText:
                {
                    ShowToolTipPresetText();
                    break;
                }
            default:
                {
                    ManagerDebug.RecordError($"Invalid tool tip type: {toolTipData.toolTipType}");
                    break;
                }
        }
    }

    private void ShowToolTipLink(TextMeshProUGUI text)
    {
        if (text == null)
        {
            // FORGOT TO CHANGE THE TOOLTOP TYPE
            ManagerDebug.RecordError($"No TextMeshProUGUI detected. Should {name} this be using ToolTipType.SetText?");
            return;
        }
        int linkIndex = TMPro.TMP_TextUtilities.FindIntersectingLink(text, Input.mousePosition, Camera.main);
        // FindIntersectingLink returns -1 when the mouse is not over any link, and in that case
        // nothing happens.
        if (linkIndex > -1)
        {
            string linkId = text.textInfo.linkInfo[linkIndex].GetLinkID();
            string linkText = text.textInfo.linkInfo[linkIndex].GetLinkText();
            // The link id must split on '#' into exactly two parts: "ability#Heals allies" gives
            // category "ability" and text "Heals allies". The visible link text is passed where
            // the preset path passes the title.
            string[] linkParts = linkId.Split('#');
            if (linkParts.Length != 2)
            {
                // FORMMATTED WRONG
                ManagerDebug.RecordError($"Tooltip link {linkId} is not properly formatted. Should be of the form <b><link=category#Tooltip text>Trigger text</link></b>");
                return;
            }
            string category = linkParts[0];
            switch (category)
            {
                // Only the "ability" category starts a tooltip; any other category is logged.
                case "ability":
                    {
                        StartToolTipTimer(new CCToolTipData(linkText, linkParts[1], toolTipType, toolTipFormat));
                        break;
                    }
                default:
                    {
                        ManagerDebug.RecordError($"Invalid link category: {linkParts[0]}");
                        break;
                    }
            }
        }
    }

    private void ShowToolTipPresetText()
    {
        // If both preset strings are empty, no tooltip is started.
        if (ttTitle == "" && ttText == "") { return; }
        StartToolTipTimer(new CCToolTipData(ttTitle, ttText, toolTipType, toolTipFormat));
    }

    public void SetTooltipText(string title, string text)
    {
        // The new strings are read the next time ShowTooltip runs for the SetText type.
        ttTitle = title;
        ttText = text;
    }
}
