// Stand-in for UnityEngine.Object and ScriptableObject (the engine is not here): names, "fake null" for destroyed
// objects, Destroy at the end of the frame, DontDestroyOnLoad, FindObject(s)OfType and Instantiate (a deep copy).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		private string objectName = "";

		internal bool destroyed;

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		public static implicit operator bool(Object o)
		{
			return !IsNull(o);
		}

		private static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = IsNull(a);
			bool bNull = IsNull(b);
			if (aNull || bNull)
			{
				return aNull && bNull;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			if (other == null)
			{
				return IsNull(this);
			}
			return other is Object o && this == o;
		}

		public override int GetHashCode()
		{
			return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
		}

		public override string ToString()
		{
			// Uses the short type name, giving Cube (GameObject), where Unity prints the full one,
			// Cube (UnityEngine.GameObject).
			return name + " (" + GetType().Name + ")";
		}

		public static void Destroy(Object obj)
		{
			Engine.Destroy(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null)
			{
				go.transform.root.gameObject.kept = true;
			}
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return Engine.FindAll(typeof(T)).OfType<T>().FirstOrDefault();
		}

		public static T[] FindObjectsOfType<T>(bool includeInactive = false) where T : Object
		{
			return Engine.FindAll(typeof(T), includeInactive).OfType<T>().ToArray();
		}

		public static Object Instantiate(Object original)
		{
			return Serializer.Clone(original, null, null);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Serializer.Clone(original, position, rotation);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Serializer.Clone(original, null, null);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)Serializer.Clone(original, position, rotation);
		}
	}

	public class ScriptableObject : Object
	{
	}
}
