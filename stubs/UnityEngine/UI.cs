// Stand-in for the engine's UI (UnityEngine.UI, EventSystems, Events), scene loading (SceneManagement) and Unity
// Analytics (the engine and its services are not here). Widgets hold their values, call their events' listeners and
// draw nothing; LoadScene asks the player loop to load a scene the start program registered; analytics events are
// recorded in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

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
		public Events.UnityEvent onClick { get; set; } = new Events.UnityEvent();
	}

	public class Slider : Selectable
	{
		public float minValue;

		public float maxValue = 1f;

		private float current;

		/// <summary>Set by a drag or by code: kept between minValue and maxValue; a change calls onValueChanged.</summary>
		public float value
		{
			get => current;
			set
			{
				value = Mathf.Clamp(value, minValue, maxValue);
				if (value != current)
				{
					current = value;
					onValueChanged.Invoke(value);
				}
			}
		}

		public Events.UnityEvent<float> onValueChanged { get; set; } = new Events.UnityEvent<float>();
	}

	public class Toggle : Selectable
	{
		private bool on;

		/// <summary>Set by a click or by code; a change calls onValueChanged.</summary>
		public bool isOn
		{
			get => on;
			set
			{
				if (value != on)
				{
					on = value;
					onValueChanged.Invoke(value);
				}
			}
		}

		public Events.UnityEvent<bool> onValueChanged { get; set; } = new Events.UnityEvent<bool>();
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

	/// <summary>
	/// A listener as a scene or a prefab saves it: the public method of the target (of the target object's component that
	/// has it), given the argument if one is set (an object gives its component of the method's parameter type), else
	/// the event's own value.
	/// </summary>
	[Serializable]
	public class PersistentCall
	{
		public Object target { get; set; }

		public string method { get; set; }

		public object argument { get; set; }

		internal void Invoke(object[] values)
		{
			(Component component, MethodInfo found) = (target is GameObject go ? go.components : new List<Component> { (Component)target })
				.Select(c => (c, c.GetType().GetMethods().FirstOrDefault(m => m.Name == method && m.GetParameters().Length <= 1)))
				.First(c => c.Item2 != null);
			object[] arguments = found.GetParameters().Select(p => argument is GameObject o ? o.GetComponent(p.ParameterType) : argument ?? values[0]).ToArray();
			found.Invoke(component, BindingFlags.DoNotWrapExceptions, null, arguments, null);
		}
	}

	[Serializable]
	public class UnityEventBase
	{
		/// <summary>The listeners saved with the scene or the prefab; they are called first.</summary>
		public List<PersistentCall> calls { get; set; } = new List<PersistentCall>();

		protected void InvokeCalls(params object[] values)
		{
			foreach (PersistentCall call in calls.ToArray())
			{
				call.Invoke(values);
			}
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		private readonly List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener(UnityAction call)
		{
			listeners.Add(call);
		}

		public void Invoke()
		{
			InvokeCalls();
			foreach (UnityAction call in listeners.ToArray())
			{
				call();
			}
		}
	}

	/// <summary>The event of a widget's value (a slider's, a toggle's, a dropdown's).</summary>
	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		public void Invoke(T0 arg0)
		{
			InvokeCalls(arg0);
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
