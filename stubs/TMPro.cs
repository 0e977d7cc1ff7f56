// Stand-in for TextMesh Pro (TMPro), the engine's text package (not here): texts hold their string and style and
// draw nothing, so no link is ever under the mouse.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
	public enum FontStyles
	{
		Normal = 0,
		Strikethrough = 64
	}

	public enum TextAlignmentOptions
	{
		Left = 513,
		Center = 514
	}

	public struct TMP_LinkInfo
	{
		internal string id { get; }

		internal string text { get; }

		public string GetLinkID()
		{
			return id;
		}

		public string GetLinkText()
		{
			return text;
		}
	}

	public class TMP_TextInfo
	{
		public TMP_LinkInfo[] linkInfo = new TMP_LinkInfo[0];
	}

	public class TMP_Text : Graphic
	{
		public string text = "";

		public float fontSize = 36f;

		public FontStyles fontStyle;

		public TextAlignmentOptions alignment = TextAlignmentOptions.Left;

		public TMP_TextInfo textInfo = new TMP_TextInfo();
	}

	public class TextMeshProUGUI : TMP_Text
	{
	}

	public class TextMeshPro : TMP_Text
	{
	}

	public static class TMP_TextUtilities
	{
		/// <summary>The index of the link under the position, or -1; nothing is laid out here, so always -1.</summary>
		public static int FindIntersectingLink(TMP_Text text, Vector3 position, Camera camera)
		{
			return -1;
		}
	}

	public class TMP_Dropdown : Selectable
	{
		public List<string> options = new List<string>();

		private int current;

		/// <summary>Set by a click on an option or by code: a change shows the option in captionText and calls onValueChanged.</summary>
		public int value
		{
			get => current;
			set
			{
				if (value != current && options.Count > 0)
				{
					current = Mathf.Clamp(value, 0, options.Count - 1);
					RefreshShownValue();
					onValueChanged.Invoke(current);
				}
			}
		}

		public TMP_Text captionText { get; set; }

		public UnityEngine.Events.UnityEvent<int> onValueChanged { get; set; } = new UnityEngine.Events.UnityEvent<int>();

		public void AddOptions(List<string> options)
		{
			this.options.AddRange(options);
		}

		public void ClearOptions()
		{
			options.Clear();
		}

		public void RefreshShownValue()
		{
			if (captionText != null)
			{
				captionText.text = current < options.Count ? options[current] : "";
			}
		}
	}
}
