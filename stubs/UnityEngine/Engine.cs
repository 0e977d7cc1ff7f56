// Stand-in for the engine's player loop (Unity itself is not here). The start program (host/) and the tests drive it:
// they register scenes, load one, feed input and run frames. It calls the MonoBehaviour messages by reflection as the
// engine does (Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy), runs Invoke and LeanTween, destroys
// objects at the end of the frame and loads a requested scene there.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>Every live GameObject of the loaded scene and the kept ones, in creation order.</summary>
		internal static readonly List<GameObject> objects = new List<GameObject>();

		/// <summary>The behaviours of those objects, in the order they were added.</summary>
		private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();

		private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();

		private static readonly List<Object> toDestroy = new List<Object>();

		private static readonly List<(MonoBehaviour target, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();

		private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

		internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();

		internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

		internal static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();

		/// <summary>While true, new objects are prefab assets, outside the scene.</summary>
		internal static bool buildingAsset;

		/// <summary>While a scene is being built, messages wait until it is complete.</summary>
		private static bool buildingScene;

		private static string pendingScene;

		/// <summary>Exceptions thrown by the game's messages and callbacks; the engine logs them and goes on.</summary>
		public static readonly List<Exception> errors = new List<Exception>();

		public static bool editor;

		public static bool quit;

		public static float time;

		public static string sceneName;

		public static Vector3 mousePosition;

		public static void RegisterScene(string name, Action build)
		{
			scenes[name] = build;
		}

		/// <summary>Unloads everything (kept objects too), resets the engine's state and loads the scene at once.</summary>
		public static void Start(string scene)
		{
			foreach (GameObject go in objects.ToList())
			{
				DestroyNow(go);
			}
			toDestroy.Clear();
			invokes.Clear();
			errors.Clear();
			held.Clear();
			down.Clear();
			up.Clear();
			LeanTween.Reset();
			Resources.UnloadAll();
			Time.timeScale = 1f;
			quit = false;
			time = 0f;
			Load(scene);
		}

		internal static void RequestScene(string scene)
		{
			pendingScene = scene;
		}

		private static void Load(string scene)
		{
			pendingScene = null;
			foreach (GameObject go in objects.Where(o => o.transform.parent == null && !o.kept).ToList())
			{
				DestroyNow(go);
			}
			if (!scenes.TryGetValue(scene, out Action build))
			{
				throw new ArgumentException("No scene registered as " + scene);
			}
			sceneName = scene;
			int first = objects.Count;
			buildingScene = true;
			try
			{
				build();
			}
			finally
			{
				buildingScene = false;
			}
			List<GameObject> built = objects.Skip(first).ToList();
			foreach (GameObject go in built.Where(o => o.transform.parent == null))
			{
				Serializer.FillBlanks(go);
			}
			foreach (GameObject go in built.Where(o => o.transform.parent == null))
			{
				Activate(go);
			}
		}

		/// <summary>One frame: Start, Update, Invoke, tweens, LateUpdate; then destroys and scene loads.</summary>
		public static void Frame()
		{
			foreach (MonoBehaviour mb in Running())
			{
				if (!mb.started)
				{
					mb.started = true;
					Send(mb, "Start");
				}
			}
			foreach (MonoBehaviour mb in Running())
			{
				if (mb.started)
				{
					Send(mb, "Update");
				}
			}
			foreach (var call in invokes.Where(i => i.due <= time + Time.deltaTime / 2f).ToList())
			{
				invokes.Remove(call);
				if (call.target)
				{
					Send(call.target, call.method);
				}
			}
			Catch(LeanTween.Tick);
			foreach (MonoBehaviour mb in Running())
			{
				if (mb.started)
				{
					Send(mb, "LateUpdate");
				}
			}
			time += Time.deltaTime;
			foreach (Object o in toDestroy.ToList())
			{
				DestroyNow(o);
			}
			toDestroy.Clear();
			if (pendingScene != null)
			{
				Load(pendingScene);
			}
			down.Clear();
			up.Clear();
		}

		/// <summary>Runs frames for that much game time (at least one frame).</summary>
		public static void Wait(float seconds)
		{
			int frames = Math.Max(1, (int)Math.Round(seconds * 60f));
			for (int i = 0; i < frames && !quit; i++)
			{
				Frame();
			}
		}

		public static void PressKey(KeyCode key)
		{
			held.Add(key);
			down.Add(key);
		}

		public static void ReleaseKey(KeyCode key)
		{
			if (held.Remove(key))
			{
				up.Add(key);
			}
		}

		/// <summary>The active, enabled behaviours of the scene, in creation order.</summary>
		private static List<MonoBehaviour> Running()
		{
			return behaviours.Where(mb => mb.enabled && mb.awoken && !mb.destroyed && mb.gameObject.activeInHierarchy).ToList();
		}

		internal static IEnumerable<Component> FindAll(Type type, bool includeInactive = false)
		{
			IEnumerable<Component> candidates = typeof(MonoBehaviour).IsAssignableFrom(type) ? behaviours : objects.SelectMany(o => o.components);
			return candidates.Where(c => type.IsInstanceOfType(c) && !c.destroyed && (includeInactive || c.gameObject.activeInHierarchy)).ToList();
		}

		internal static void Register(GameObject go)
		{
			if (!buildingAsset)
			{
				go.inScene = true;
				objects.Add(go);

			}
		}

		internal static void Attached(Component component)
		{
			if (component.gameObject.inScene && component is MonoBehaviour behaviour)
			{
				behaviours.Add(behaviour);
			}
		}

		internal static void Added(Component component)
		{

			if (component.gameObject.inScene && !buildingScene && component.gameObject.activeInHierarchy)
			{
				Wake(component as MonoBehaviour);
			}
		}

		internal static void ActiveChanged(GameObject go, bool wasActive)
		{
			if (!go.inScene || buildingScene || go.activeInHierarchy == wasActive)
			{
				return;
			}
			if (wasActive)
			{
				foreach (MonoBehaviour mb in Tree(go).SelectMany(o => o.components.OfType<MonoBehaviour>()))
				{
					Disable(mb);
				}
			}
			else
			{
				Activate(go);
			}
		}

		internal static void EnabledChanged(Behaviour behaviour)
		{
			MonoBehaviour mb = behaviour as MonoBehaviour;
			if (mb == null || !mb.gameObject.inScene || buildingScene || !mb.gameObject.activeInHierarchy)
			{
				return;
			}
			if (mb.enabled)
			{
				Wake(mb);
			}
			else
			{
				Disable(mb);
			}
		}

		/// <summary>Awake and OnEnable for every active behaviour of this object and its children.</summary>
		internal static void Activate(GameObject go)
		{
			if (!go.inScene || buildingScene)
			{
				return;
			}
			foreach (GameObject o in Tree(go).ToList())
			{
				if (!o.activeInHierarchy || o.destroyed)
				{
					continue;
				}
				foreach (MonoBehaviour mb in o.components.OfType<MonoBehaviour>().ToList())
				{
					Wake(mb);
				}
			}
		}

		private static void Wake(MonoBehaviour mb)
		{
			if (mb == null || mb.destroyed || !mb.gameObject.activeInHierarchy)
			{
				return;
			}
			if (!mb.awoken)
			{
				mb.awoken = true;
				Send(mb, "Awake");
			}
			if (mb.enabled && !mb.onEnableCalled && mb.gameObject.activeInHierarchy)
			{
				mb.onEnableCalled = true;
				Send(mb, "OnEnable");
			}
		}

		private static void Disable(MonoBehaviour mb)
		{
			if (mb.onEnableCalled)
			{
				mb.onEnableCalled = false;
				Send(mb, "OnDisable");
			}
		}

		internal static IEnumerable<GameObject> Tree(GameObject go)
		{
			yield return go;
			foreach (Transform child in go.transform.children.ToList())
			{
				foreach (GameObject o in Tree(child.gameObject))
				{
					yield return o;
				}
			}
		}

		internal static void Destroy(Object obj)
		{
			if (obj != null && !toDestroy.Contains(obj))
			{
				toDestroy.Add(obj);
			}
		}

		private static void DestroyNow(Object obj)
		{
			if (obj == null)
			{
				return;
			}
			if (obj is GameObject go)
			{
				List<GameObject> tree = Tree(go).ToList();
				foreach (MonoBehaviour mb in tree.SelectMany(o => o.components.OfType<MonoBehaviour>()))
				{
					Disable(mb);
				}
				foreach (MonoBehaviour mb in tree.SelectMany(o => o.components.OfType<MonoBehaviour>()))
				{
					if (mb.awoken)
					{
						Send(mb, "OnDestroy");
					}
				}
				foreach (GameObject o in tree)
				{
					o.destroyed = true;
					o.components.ForEach(c => c.destroyed = true);
					objects.Remove(o);
				}
				behaviours.RemoveAll(b => b.destroyed);
				go.transform.parentValue?.children.Remove(go.transform);
			}
			else if (obj is Transform)
			{
				Debug.LogError("Destroying the transform component is not permitted.");
			}
			else if (obj is Component component)
			{
				if (component is MonoBehaviour mb)
				{
					Disable(mb);
					if (mb.awoken)
					{
						Send(mb, "OnDestroy");
					}
				}
				component.destroyed = true;
				component.gameObject.components.Remove(component);
				behaviours.Remove(component as MonoBehaviour);
			}
			else
			{
				obj.destroyed = true;
			}
		}

		internal static void Invoke(MonoBehaviour target, string method, float delay)
		{
			invokes.Add((target, method, time + delay));
		}

		internal static void Send(MonoBehaviour mb, string message)
		{
			MethodInfo method = Message(mb.GetType(), message);
			if (method != null)
			{
				Catch(() => method.Invoke(mb, null));
			}
		}

		private static MethodInfo Message(Type type, string name)
		{
			if (!messages.TryGetValue((type, name), out MethodInfo method))
			{
				for (Type t = type; t != null && t != typeof(MonoBehaviour) && method == null; t = t.BaseType)
				{
					method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				}
				messages[(type, name)] = method;
			}
			return method;
		}

		/// <summary>Runs the game's code as the engine does: an exception is logged and the frame goes on.</summary>
		public static void Catch(Action action)
		{
			try
			{
				action();
			}
			catch (Exception e)
			{
				if (e is TargetInvocationException && e.InnerException != null)
				{
					e = e.InnerException;
				}
				errors.Add(e);
				Console.Error.WriteLine(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
			}
		}
	}
}
