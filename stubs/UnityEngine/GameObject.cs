// Stand-in for UnityEngine.GameObject, Component, Behaviour, MonoBehaviour, Transform and RectTransform (the engine
// is not here). Every object has a transform, which is a RectTransform so that UI code finds one. Positions are a
// plain sum of local positions up the hierarchy (no rotation or scale of the parents).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();

		internal bool activeSelfValue = true;

		internal bool inScene;

		internal bool kept;

		internal readonly int order;

		private static int created;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			order = ++created;
			Engine.Register(this);
			Attach(new RectTransform());
		}

		public Transform transform
		{
			get { return (Transform)components[0]; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public bool activeSelf
		{
			get { return activeSelfValue; }
		}

		public bool activeInHierarchy
		{
			get { return activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (value == activeSelfValue)
			{
				return;
			}
			bool wasActive = activeInHierarchy;
			activeSelfValue = value;
			Engine.ActiveChanged(this, wasActive);
		}

		internal Component Attach(Component component)
		{
			component.owner = this;
			components.Add(component);
			Engine.Attached(component);
			return component;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			Component component = Attach((Component)Activator.CreateInstance(type, true));
			Engine.Added(component);
			return component;
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public Component GetComponent(Type type)
		{
			return components.FirstOrDefault(type.IsInstanceOfType);
		}
	}

	public class Component : Object
	{
		internal GameObject owner;

		public GameObject gameObject
		{
			get { return owner; }
		}

		public Transform transform
		{
			get { return owner.transform; }
		}

		public override string name
		{
			get { return owner.name; }
			set { owner.name = value; }
		}

		public T GetComponent<T>()
		{
			return owner.GetComponent<T>();
		}

		public Component GetComponent(Type type)
		{
			return owner.GetComponent(type);
		}
	}

	public class Behaviour : Component
	{
		private bool enabledValue = true;

		public bool enabled
		{
			get { return enabledValue; }
			set
			{
				if (value != enabledValue)
				{
					enabledValue = value;
					Engine.EnabledChanged(this);
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;

		internal bool started;

		internal bool onEnableCalled;

		public void Invoke(string methodName, float time)
		{
			Engine.Invoke(this, methodName, time);
		}
	}

	public class Transform : Component
	{
		internal Transform parentValue;

		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition;

		/// <summary>
		/// Unlike Unity's world-space rotation, this is a plain field that ignores every parent.
		/// </summary>
		public Quaternion rotation = Quaternion.identity;

		public Vector3 localScale = Vector3.one;

		public Vector3 position
		{
			get { return parentValue == null ? localPosition : parentValue.position + localPosition; }
			set { localPosition = parentValue == null ? value : value - parentValue.position; }
		}

		public Transform parent
		{
			get { return parentValue; }
			set { SetParent(value); }
		}

		public Transform root
		{
			get { return parentValue == null ? this : parentValue.root; }
		}

		public int childCount
		{
			get { return children.Count; }
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}

		public void SetParent(Transform newParent)
		{
			SetParent(newParent, true);
		}

		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			Vector3 world = position;
			bool wasActive = gameObject.activeInHierarchy;
			parentValue?.children.Remove(this);
			parentValue = newParent;
			newParent?.children.Add(this);
			if (worldPositionStays)
			{
				position = world;
			}
			Engine.ActiveChanged(gameObject, wasActive);
		}

		public void Rotate(float xAngle, float yAngle, float zAngle)
		{
			// Adds Euler angles, where Unity turns about the local axes by quaternion product, so
			// the results agree only in simple cases, such as turning about z alone from a
			// rotation that has only a z angle.
			rotation = Quaternion.Euler(rotation.eulerAngles + new Vector3(xAngle, yAngle, zAngle));
		}

		public void Rotate(Vector3 eulers)
		{
			Rotate(eulers.x, eulers.y, eulers.z);
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta = new Vector2(100f, 100f);

		public Rect rect
		{
			// Always starts at (0, 0) and takes its size from sizeDelta alone; Unity offsets the
			// rect by the pivot and counts the anchors, so a centred 100 by 100 rect starts at
			// (-50, -50) there.
			get { return new Rect(0f, 0f, sizeDelta.x, sizeDelta.y); }
		}
	}
}
