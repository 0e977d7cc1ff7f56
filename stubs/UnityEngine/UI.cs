// Stand-in for the engine's UI (UnityEngine.UI, EventSystems, Events), scene loading (SceneManagement) and Unity
// Analytics (the engine and its services are not here). Widgets hold their values and draw nothing; LoadScene asks the
// player loop to load a scene the start program registered; analytics events are recorded in memory.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;

		public RectTransform rectTransform => (RectTransform)transform;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Selectable : MonoBehaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable
	{
		public Events.UnityEvent onClick = new Events.UnityEvent();
	}

	public class Slider : Selectable
	{
		public float minValue;

		public float maxValue = 1f;

		public float value;
	}

	public class Toggle : Selectable
	{
		public bool isOn;
	}

	public static class LayoutRebuilder
	{
		public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
		{
		}
	}
}

namespace UnityEngine.EventSystems
{
	public class PointerEventData
	{
	}

	public interface IPointerEnterHandler
	{
		void OnPointerEnter(PointerEventData eventData);
	}

	public interface IPointerExitHandler
	{
		void OnPointerExit(PointerEventData eventData);
	}

	public interface IPointerClickHandler
	{
		void OnPointerClick(PointerEventData eventData);
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	[Serializable]
	public class UnityEvent
	{
		private readonly List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener(UnityAction call)
		{
			listeners.Add(call);
		}

		public void Invoke()
		{
			foreach (UnityAction call in listeners.ToArray())
			{
				call();
			}
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// <summary>At the end of the frame, every object not kept is destroyed and the registered scene is built.</summary>
		public static void LoadScene(string sceneName)
		{
			Engine.RequestScene(sceneName);
		}
	}
}

namespace UnityEngine.Analytics
{
	public enum AnalyticsResult
	{
		Ok
	}

	public static class AnalyticsEvent
	{
		/// <summary>Events sent, kept in memory: there is no analytics service here.</summary>
		public static readonly List<(string name, IDictionary<string, object> data)> sent = new List<(string, IDictionary<string, object>)>();

		public static AnalyticsResult Custom(string customEventName, IDictionary<string, object> eventData)
		{
			sent.Add((customEventName, eventData));
			return AnalyticsResult.Ok;
		}
	}
}

namespace UnityEngine.Assertions
{
	/// <summary>The game's scripts name this namespace and call nothing in it.</summary>
	public static class Assert
	{
	}
}
