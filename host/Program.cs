// The start: does the engine's part. It registers the game's scenes, loads the first one, then runs frames and reads
// typed commands from standard input, one a line, until `quit` or the end of input (see the README).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
	public static int Main(string[] args)
	{
		Engine.editor = args.Contains("--editor");
		string scene = args.FirstOrDefault(a => !a.StartsWith("--")) ?? Scenes.Title;
		Scenes.Register();
		Engine.Start(scene);
		Engine.Frame();
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null)
		{
			try
			{
				Run(line);
			}
			catch (Exception e)
			{
				Console.WriteLine("? " + e.Message);
			}
		}
		return 0;
	}

	/// <summary>Runs one typed command.</summary>
	public static void Run(string line)
	{
		string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith("#"))
		{
			return;
		}
		switch (words[0])
		{
			case "wait":
				Engine.Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
				break;
			case "key":
				Press(Key(words[1]));
				break;
			case "hold":
				Engine.PressKey(Key(words[1]));
				Engine.Frame();
				break;
			case "release":
				Engine.ReleaseKey(Key(words[1]));
				Engine.Frame();
				break;
			case "mouse":
				Engine.mousePosition = new Vector3(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture), 0f);
				Engine.Frame();
				break;
			case "tile":
				Engine.mousePosition = Scenes.TilePosition(int.Parse(words[1]), int.Parse(words[2]));
				Engine.Frame();
				break;
			case "click":
				Press(KeyCode.Mouse0);
				break;
			case "rclick":
				Press(KeyCode.Mouse1);
				break;
			case "call":
				Call(words[1], words.Skip(2).ToArray());
				Engine.Frame();
				break;
			case "set":
				Set(Find(words[1]).GetComponent<Selectable>(), words[2]);
				Engine.Frame();
				break;
			case "point":
				Point(words.Length > 1 ? Find(words[1]).gameObject : null);
				Engine.Frame();
				break;
			case "show":
				Console.Write(Show());
				break;
			case "quit":
				Engine.quit = true;
				break;
			default:
				throw new ArgumentException("unknown command: " + words[0]);
		}
	}

	private static KeyCode Key(string name)
	{
		return (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
	}

	/// <summary>Down for one frame, up the next.</summary>
	private static void Press(KeyCode key)
	{
		Engine.PressKey(key);
		Engine.Frame();
		Engine.ReleaseKey(key);
		Engine.Frame();
	}

	/// <summary>What a button's onClick does: calls a public method of the N-th active component of that type.</summary>
	public static void Call(string target, string[] args)
	{
		int dot = target.LastIndexOf('.');
		Component component = Find(target.Substring(0, dot));
		string name = target.Substring(dot + 1);
		MethodInfo method = component.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
			.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length)
			?? throw new ArgumentException(component.GetType().Name + " has no public " + name + " taking " + args.Length);
		object[] values = method.GetParameters().Select((p, i) => Argument(args[i], p.ParameterType)).ToArray();
		// A click does nothing on a button that is not interactable: a method that the scene's buttons call runs only
		// through one that is active and interactable and passes these arguments.
		Func<UnityEngine.Events.PersistentCall, bool> calls = c => c.method == name && (c.target == component || c.target == component.gameObject);
		Button[] buttons = UnityEngine.Object.FindObjectsOfType<Button>(true).Where(b => b.onClick.calls.Any(calls)).ToArray();
		if (buttons.Length > 0 && !buttons.Any(b => b.gameObject.activeInHierarchy && b.interactable
			&& b.onClick.calls.Any(c => calls(c) && (c.argument == null || c.argument.Equals(values.FirstOrDefault())))))
		{
			Console.WriteLine("? the button of " + target + " is not interactable");
			return;
		}
		Engine.Catch(() =>
		{
			object result = method.Invoke(component, values);
			if (method.ReturnType != typeof(void))
			{
				Console.WriteLine(result);
			}
		});
	}

	/// <summary>What a drag or a click on a slider, toggle or dropdown does: sets its value, which calls its listeners.</summary>
	private static void Set(Selectable widget, string text)
	{
		if (!widget.interactable)
		{
			Console.WriteLine("? " + widget.name + " is not interactable");
			return;
		}
		PropertyInfo property = widget.GetType().GetProperty(widget is Toggle ? "isOn" : "value");
		Engine.Catch(() => property.SetValue(widget, Argument(text, property.PropertyType)));
	}

	private static GameObject pointed;

	/// <summary>
	/// What the event system does when the pointer moves onto a UI object (off every one, for null): OnPointerExit to
	/// the handlers of the object it leaves and its parents, OnPointerEnter to those of the one it enters and its
	/// parents, except the parents the two share.
	/// </summary>
	private static void Point(GameObject target)
	{
		List<MonoBehaviour> left = Handlers(pointed), entered = Handlers(target);
		PointerEventData data = new PointerEventData();
		pointed = target;
		Engine.Catch(() =>
		{
			left.Except(entered).OfType<IPointerExitHandler>().ToList().ForEach(h => h.OnPointerExit(data));
			entered.Except(left).OfType<IPointerEnterHandler>().ToList().ForEach(h => h.OnPointerEnter(data));
		});
	}

	private static List<MonoBehaviour> Handlers(GameObject go)
	{
		List<Transform> chain = new List<Transform>();
		for (Transform t = go != null ? go.transform : null; t != null; t = t.parent)
		{
			chain.Add(t);
		}
		return UnityEngine.Object.FindObjectsOfType<MonoBehaviour>().Where(mb => chain.Contains(mb.transform)).ToList();
	}

	/// <summary>TYPE or TYPE#N: the N-th (from 0) active component of that type.</summary>
	private static Component Find(string text)
	{
		string[] parts = text.Split('#');
		Type type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes())
			.FirstOrDefault(t => t.Name == parts[0] && typeof(Component).IsAssignableFrom(t))
			?? throw new ArgumentException("no component type " + parts[0]);
		int index = parts.Length > 1 ? int.Parse(parts[1]) : 0;
		Component[] found = UnityEngine.Object.FindObjectsOfType<Component>().Where(type.IsInstanceOfType).ToArray();
		if (index >= found.Length)
		{
			throw new ArgumentException("no active " + text);
		}
		return found[index];
	}

	private static object Argument(string text, Type type)
	{
		if (typeof(Component).IsAssignableFrom(type))
		{
			return Find(text);
		}
		if (type.IsEnum)
		{
			return Enum.Parse(type, text, true);
		}
		if (type == typeof(string))
		{
			return text;
		}
		return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
	}

	/// <summary>The text of every active text component (TextMesh Pro and UI), with its object's name.</summary>
	public static string Show()
	{
		IEnumerable<(string name, string text)> texts = UnityEngine.Object.FindObjectsOfType<UnityEngine.UI.Graphic>().Where(g => g.enabled && g.color.a > 0)
			.Select(g => (g.name, (g as TMP_Text)?.text ?? (g as UnityEngine.UI.Text)?.text)).Where(t => !string.IsNullOrWhiteSpace(t.Item2));
		return string.Concat(texts.Select(t => t.name + ": " + t.text.Replace("\n", " / ") + "\n")) + "--\n";
	}
}
