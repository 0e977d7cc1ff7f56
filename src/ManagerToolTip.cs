/*
 * Shows, fills and hides the single tooltip object passed in through SetToolTip. UpdateToolTip
 * activates and positions the tooltip, then builds its text from the tooltip data. SetToolTip must
 * run before UpdateToolTip, while DisableToolTip copes with a tooltip that has not been set.
 */
using TMPro;
using UnityEngine;

public class ManagerToolTip : MonoBehaviour
{
	private ControllerToolTip tooltip;

	public void SetToolTip(ControllerToolTip _tooltip)
	{
		tooltip = _tooltip;
	}

	/// <summary>
	/// Only the TitleAndText format fills text; any other format logs an error and shows an empty tooltip.
	/// </summary>
	public void UpdateToolTip(CCToolTipData toolTipData)
	{
		tooltip.transform.gameObject.SetActive(true);
		tooltip.UpdatePosition();
		string text = "";
		switch (toolTipData.toolTipFormat)
		{
		case CCToolTipData.ToolTipFormat.TitleAndText:
			text = FormatToolTipLink(toolTipData);
			break;
		default:
			ManagerDebug.RecordError(string.Format("Invalid tool tip format: {0}", toolTipData.toolTipFormat));
			break;
		}
		tooltip.text.text = text;
	}

	public void DisableToolTip()
	{
		if (tooltip != null)
		{
			tooltip.transform.gameObject.SetActive(false);
		}
	}

	private string FormatToolTipLink(CCToolTipData toolTipData)
	{
		tooltip.text.alignment = TextAlignmentOptions.Center;
		// The trigger text in upper case becomes a bold title, followed by a blank line and then
		// the body. For example, trigger "fire" with text "Burns" gives <b>FIRE</b>, two newlines,
		// then Burns.
		return string.Format("<b>{1}</b>\n\n{0}", toolTipData.toolTipText, toolTipData.triggerText.ToUpper());
	}
}
