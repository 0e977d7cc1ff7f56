// Stand-in for the engine's serialization (Unity itself is not here): which fields are serialized, the values an
// asset or a scene gives the fields it leaves out, Instantiate's deep copy, blank placeholders for engine objects that
// a prefab or a scene leaves empty, and the JSON files of Resources/ (the format is in the README).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	internal static class Serializer
	{
		/// <summary>
		/// Nesting stops after eight levels here, where Unity's serialization allows ten.
		/// </summary>
		private const int MaxDepth = 8;

		private static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

		private static readonly Type[] art = { typeof(Sprite), typeof(AudioClip), typeof(Material) };

		/// <summary>Unity's rule: public fields and [SerializeField] ones, not static, const, readonly or [NonSerialized].</summary>
		internal static FieldInfo[] Fields(Type type)
		{
			if (!fieldCache.TryGetValue(type, out FieldInfo[] fields))
			{
				List<FieldInfo> list = new List<FieldInfo>();
				for (Type t = type; t != null && t != typeof(object) && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
				{
					list.InsertRange(0, t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where(f => !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && IsSerializable(f.FieldType)));
				}
				fields = list.ToArray();
				fieldCache[type] = fields;
			}
			return fields;
		}

		internal static bool IsSerializable(Type type)
		{
			if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type))
			{
				return true;
			}
			Type element = Element(type);
			if (element != null)
			{
				return Element(element) == null && IsSerializable(element);
			}
			if (type.IsArray)
			{
				return false;
			}
			return type.IsDefined(typeof(SerializableAttribute), false) && !type.IsAbstract && !typeof(Delegate).IsAssignableFrom(type)
				&& !(type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>));
		}

		private static Type Element(Type type)
		{
			if (type.IsArray && type.GetArrayRank() == 1)
			{
				return type.GetElementType();
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				return type.GetGenericArguments()[0];
			}
			return null;
		}

		private static bool IsPlainClass(Type type)
		{
			return type.IsClass && type != typeof(string) && !typeof(Object).IsAssignableFrom(type) && Element(type) == null;
		}

		private static bool IsEngineType(Type type)
		{
			return type.Assembly == typeof(Object).Assembly && (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type) || art.Contains(type));
		}

		/// <summary>What Unity gives a serialized field that holds nothing: "" for strings, empty lists, new plain objects.</summary>
		internal static void Normalize(object target, int depth = 0)
		{
			foreach (FieldInfo f in Fields(target.GetType()))
			{
				object value = f.GetValue(target);
				if (value == null)
				{
					value = Empty(f.FieldType, depth);
					if (value != null)
					{
						f.SetValue(target, value);
					}
				}
				else if (IsPlainClass(f.FieldType) && depth < MaxDepth)
				{
					Normalize(value, depth + 1);
				}
				else if (value is IList list && !(value is Array) && IsPlainClass(Element(f.FieldType)) && depth < MaxDepth)
				{
					foreach (object item in list)
					{
						if (item != null)
						{
							Normalize(item, depth + 1);
						}
					}
				}
			}
		}

		private static object Empty(Type type, int depth)
		{
			if (type == typeof(string))
			{
				return "";
			}
			if (type.IsArray)
			{
				return Array.CreateInstance(type.GetElementType(), 0);
			}
			if (Element(type) != null)
			{
				return Activator.CreateInstance(type);
			}
			if (IsPlainClass(type) && depth < MaxDepth)
			{
				object value = New(type);
				Normalize(value, depth + 1);
				return value;
			}
			return null;
		}

		/// <summary>A plain object as the engine makes one: by its parameterless constructor, else with no constructor run.</summary>
		private static object New(Type type)
		{
			if (type.IsValueType || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
			{
				return Activator.CreateInstance(type, true);
			}
			return System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
		}

		/// <summary>Unity's defaults, then a blank engine object for each engine-type field left empty.</summary>
		internal static void FillBlanks(GameObject root)
		{
			foreach (GameObject go in Engine.Tree(root).ToList())
			{
				foreach (Component component in go.components.ToList())
				{
					Normalize(component);
					if (component.GetType().Assembly == typeof(Object).Assembly)
					{
						continue;
					}
					foreach (FieldInfo f in Fields(component.GetType()))
					{
						if (f.GetValue(component) == null && IsEngineType(f.FieldType))
						{
							f.SetValue(component, Blank(f.FieldType, f.Name, go));
						}
					}
				}
			}
		}

		private static object Blank(Type type, string name, GameObject parent)
		{
			if (art.Contains(type))
			{
				Object asset = (Object)Activator.CreateInstance(type, true);
				asset.name = name;
				return asset;
			}
			GameObject child = new GameObject(name);
			child.transform.SetParent(parent.transform, false);
			if (type == typeof(GameObject))
			{
				return child;
			}
			if (typeof(Transform).IsAssignableFrom(type))
			{
				return child.transform;
			}
			Component component = child.AddComponent(Concrete(type));
			Normalize(component);
			return component;
		}

		private static Type Concrete(Type type)
		{
			if (!type.IsAbstract && type != typeof(Component) && type != typeof(Behaviour) && type != typeof(Renderer))
			{
				return type;
			}
			if (typeof(TMPro.TMP_Text).IsAssignableFrom(type))
			{
				return typeof(TMPro.TextMeshProUGUI);
			}
			if (typeof(UI.Graphic).IsAssignableFrom(type))
			{
				return typeof(UI.Image);
			}
			if (typeof(UI.Selectable).IsAssignableFrom(type))
			{
				return typeof(UI.Button);
			}
			return typeof(SpriteRenderer);
		}

		// ----- Instantiate -----

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (original == null)
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			if (original is ScriptableObject)
			{
				ScriptableObject copy = (ScriptableObject)Activator.CreateInstance(original.GetType(), true);
				CopyFields(original, copy, new Dictionary<object, object>());
				copy.name = original.name + "(Clone)";
				return copy;
			}
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<object, object> map = new Dictionary<object, object>();
			GameObject clone = CloneTree(source, map);
			clone.name = source.name + "(Clone)";
			foreach (KeyValuePair<object, object> pair in map.ToList())
			{
				if (pair.Key is Component from && !(from is Transform))
				{
					CopyFields(from, pair.Value, map);
				}
			}
			if (position.HasValue)
			{
				clone.transform.position = position.Value;
			}
			if (rotation.HasValue)
			{
				clone.transform.rotation = rotation.Value;
			}
			Engine.Activate(clone);
			return original is GameObject ? clone : (Object)map[original];
		}

		private static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
		{
			GameObject go = new GameObject(source.name);
			go.activeSelfValue = source.activeSelfValue;
			map[source] = go;
			map[source.transform] = go.transform;
			go.transform.localPosition = source.transform.localPosition;
			go.transform.rotation = source.transform.rotation;
			go.transform.localScale = source.transform.localScale;
			foreach (Component component in source.components.Skip(1))
			{
				Component copy = go.Attach((Component)Activator.CreateInstance(component.GetType(), true));
				map[component] = copy;
			}
			foreach (Transform child in source.transform.children)
			{
				CloneTree(child.gameObject, map).transform.SetParent(go.transform, false);
			}
			return go;
		}

		private static void CopyFields(object from, object to, Dictionary<object, object> map, int depth = 0)
		{
			if (from.GetType().Assembly == typeof(Object).Assembly)
			{
				// Engine components get every instance field copied, runtime state such as an
				// AudioSource's start time included, where Unity copies only their serialized
				// settings.
				for (Type t = from.GetType(); t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				{
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						f.SetValue(to, CopyValue(f.GetValue(from), map, depth));
					}
				}
				return;
			}
			foreach (FieldInfo f in Fields(from.GetType()))
			{
				f.SetValue(to, CopyValue(f.GetValue(from), map, depth));
			}
		}

		private static object CopyValue(object value, Dictionary<object, object> map, int depth)
		{
			// Structs are copied whole, non-serialized fields included, whereas Unity's copy goes
			// through serialization and leaves those fields at their defaults.
			if (value == null || value is string || value is Delegate || value.GetType().IsValueType)
			{
				return value;
			}
			if (value is Object o)
			{
				return map.TryGetValue(o, out object mapped) ? mapped : o;
			}
			if (depth >= MaxDepth)
			{
				return null;
			}
			if (value is Array array)
			{
				Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
				{
					copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
				}
				return copy;
			}
			if (value is IList list && Element(value.GetType()) != null)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list)
				{
					copy.Add(CopyValue(item, map, depth + 1));
				}
				return copy;
			}
			if (value.GetType().IsDefined(typeof(SerializableAttribute), false))
			{
				object copy = New(value.GetType());
				CopyFields(value, copy, map, depth + 1);
				return copy;
			}
			return value;
		}

		// ----- Resources/ JSON -----

		internal static Object LoadAsset(JsonElement json, string path, Func<string, Object> load)
		{
			string name = path.Substring(path.LastIndexOf('/') + 1);
			if (json.TryGetProperty("components", out _))
			{
				Engine.buildingAsset = true;
				try
				{
					List<(Component, JsonElement)> fill = new List<(Component, JsonElement)>();
					GameObject root = BuildObject(json, name, fill);
					foreach ((Component component, JsonElement values) in fill)
					{
						SetFields(component, values, root, load);
					}
					FillBlanks(root);
					return root;
				}
				finally
				{
					Engine.buildingAsset = false;
				}
			}
			Type type = FindType(json.GetProperty("type").GetString());
			Object asset = (Object)Activator.CreateInstance(type, true);
			asset.name = name;
			Resources.cache[path] = asset;
			SetFields(asset, json, null, load);
			Normalize(asset);
			return asset;
		}

		private static GameObject BuildObject(JsonElement json, string name, List<(Component, JsonElement)> fill)
		{
			GameObject go = new GameObject(json.TryGetProperty("name", out JsonElement n) ? n.GetString() : name);
			if (json.TryGetProperty("active", out JsonElement active))
			{
				go.activeSelfValue = active.GetBoolean();
			}
			if (json.TryGetProperty("components", out JsonElement components))
			{
				foreach (JsonElement c in components.EnumerateArray())
				{
					Type type = FindType(c.GetProperty("type").GetString());
					Component component = type == typeof(Transform) || type == typeof(RectTransform) ? go.transform : go.Attach((Component)Activator.CreateInstance(type, true));
					fill.Add((component, c));
				}
			}
			if (json.TryGetProperty("children", out JsonElement children))
			{
				foreach (JsonElement c in children.EnumerateArray())
				{
					BuildObject(c, "Child", fill).transform.SetParent(go.transform, false);
				}
			}
			return go;
		}

		private static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

		/// <summary>A component or asset class of the game or of the stand-in, by its name.</summary>
		internal static Type FindType(string name)
		{
			if (!types.TryGetValue(name, out Type type))
			{
				type = AppDomain.CurrentDomain.GetAssemblies()
					.Where(a => a == typeof(Object).Assembly || a.GetReferencedAssemblies().Any(r => r.Name == typeof(Object).Assembly.GetName().Name))
					.SelectMany(a => a.GetTypes()).FirstOrDefault(t => t.Name == name && typeof(Object).IsAssignableFrom(t))
					?? throw new ArgumentException("Unknown type in Resources: " + name);
				types[name] = type;
			}
			return type;
		}

		private static void SetFields(object target, JsonElement json, GameObject root, Func<string, Object> load)
		{
			Type type = target.GetType();
			foreach (JsonProperty p in json.EnumerateObject())
			{
				if (p.Name == "type")
				{
					continue;
				}
				string name = p.Name.TrimStart('@');
				FieldInfo field = Fields(type).FirstOrDefault(f => f.Name == name);
				if (field != null)
				{
					field.SetValue(target, Read(p.Value, field.FieldType, root, load));
					continue;
				}
				PropertyInfo property = type.Assembly == typeof(Object).Assembly ? type.GetProperty(name) : null;
				if (property != null && property.CanWrite)
				{
					property.SetValue(target, Read(p.Value, property.PropertyType, root, load));
					continue;
				}
				throw new ArgumentException("No serialized field " + type.Name + "." + p.Name);
			}
		}

		private static object Read(JsonElement json, Type type, GameObject root, Func<string, Object> load)
		{
			if (json.ValueKind == JsonValueKind.Null)
			{
				return type.IsValueType ? Activator.CreateInstance(type) : null;
			}
			if (type == typeof(string))
			{
				return json.ValueKind == JsonValueKind.String ? json.GetString() : json.GetRawText();
			}
			if (type.IsEnum)
			{
				return json.ValueKind == JsonValueKind.Number ? Enum.ToObject(type, json.GetInt32()) : Enum.Parse(type, json.GetString());
			}
			if (type == typeof(bool))
			{
				return json.ValueKind == JsonValueKind.Number ? json.GetInt32() != 0 : json.GetBoolean();
			}
			if (type.IsPrimitive)
			{
				return Convert.ChangeType(json.GetDouble(), type, CultureInfo.InvariantCulture);
			}
			if (type == typeof(Color))
			{
				return new Color(Number(json, "r", 0), Number(json, "g", 1), Number(json, "b", 2), Number(json, "a", 3, 1f));
			}
			if (type == typeof(Vector2))
			{
				return new Vector2(Number(json, "x", 0), Number(json, "y", 1));
			}
			if (type == typeof(Vector3))
			{
				return new Vector3(Number(json, "x", 0), Number(json, "y", 1), Number(json, "z", 2));
			}
			Type element = Element(type);
			if (element != null)
			{
				List<object> items = json.EnumerateArray().Select(e => Read(e, element, root, load)).ToList();
				if (type.IsArray)
				{
					Array array = Array.CreateInstance(element, items.Count);
					for (int i = 0; i < items.Count; i++)
					{
						array.SetValue(items[i], i);
					}
					return array;
				}
				IList list = (IList)Activator.CreateInstance(type);
				items.ForEach(i => list.Add(i));
				return list;
			}
			if (typeof(Object).IsAssignableFrom(type) || type == typeof(object))
			{
				Object found;
				if (json.ValueKind == JsonValueKind.Object)
				{
					string path = json.GetProperty("ref").GetString();
					found = root;
					foreach (string part in path.Split('/', StringSplitOptions.RemoveEmptyEntries))
					{
						found = ((GameObject)found).transform.children.First(c => c.name == part).gameObject;
					}
				}
				else if (art.Contains(type))
				{
					// Art named in JSON is not loaded: a new blank Sprite, AudioClip or Material
					// with that name stands in. Two fields naming the same art therefore get
					// different objects that compare unequal, whereas in Unity both would
					// reference one shared asset.
					Object blank = (Object)Activator.CreateInstance(type, true);
					blank.name = json.GetString();
					return blank;
				}
				else
				{
					found = load(json.GetString());
					if (found == null)
					{
						throw new ArgumentException("Resources path not found: " + json.GetString());
					}
				}
				if (typeof(Component).IsAssignableFrom(type) && found is GameObject go)
				{
					found = go.GetComponent(type) ?? throw new ArgumentException(go.name + " has no " + type.Name);
				}
				return found;
			}
			object value = New(type);
			SetFields(value, json, root, load);
			return value;
		}

		private static float Number(JsonElement json, string name, int index, float fallback = 0f)
		{
			if (json.ValueKind == JsonValueKind.Array)
			{
				return index < json.GetArrayLength() ? json[index].GetSingle() : fallback;
			}
			return json.TryGetProperty(name, out JsonElement value) ? value.GetSingle() : fallback;
		}
	}
}
