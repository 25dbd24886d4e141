// Stand-in for Unity's Object (UnityEngine): names, instance ids, destroyed objects comparing equal to null,
// Destroy at the end of the frame, Instantiate as a deep copy, FindObjectOfType(s) and DontDestroyOnLoad.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		private static int _nextId;

		private int _id = ++_nextId;

		private string _name;

		internal bool Destroyed;

		public virtual string name
		{
			get { return _name; }
			set { _name = value; }
		}

		// A copy of an asset (Instantiate of anything that is not a game object or component).
		internal virtual Object Copy()
		{
			var copy = (Object) MemberwiseClone();
			copy._id = ++_nextId;
			return copy;
		}

		public int GetInstanceID()
		{
			return _id;
		}

		public override string ToString()
		{
			return name + " (" + GetType().Name + ")";
		}

		public override int GetHashCode()
		{
			return _id;
		}

		public override bool Equals(object other)
		{
			var o = other as Object;
			if (other != null && o == null)
			{
				return false;
			}

			return this == o;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = ReferenceEquals(a, null) || a.Destroyed;
			bool bNull = ReferenceEquals(b, null) || b.Destroyed;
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

		public static implicit operator bool(Object o)
		{
			return o != null;
		}

		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			if (obj == null)
			{
				return;
			}

			Engine.PendingDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		public static void DestroyImmediate(Object obj)
		{
			if (obj == null)
			{
				return;
			}

			var go = obj as GameObject;
			if (go != null)
			{
				go.DestroyHierarchy();
				return;
			}

			var component = obj as Component;
			if (component != null)
			{
				component.gameObject.RemoveComponent(component);
				return;
			}

			obj.Destroyed = true;
		}

		public static void DontDestroyOnLoad(Object target)
		{
			var go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null)
			{
				go.transform.root.gameObject.KeepOnLoad = true;
			}
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T) Instantiate(original, null, null, null);
		}

		public static T Instantiate<T>(T original, Transform parent) where T : Object
		{
			return (T) Instantiate(original, parent, null, null);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T) Instantiate(original, null, position, rotation);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
		{
			return (T) Instantiate(original, parent, position, rotation);
		}

		private static Object Instantiate(Object original, Transform parent, Vector3? position, Quaternion? rotation)
		{
			if (original == null)
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}

			var go = original as GameObject ?? (original as Component)?.gameObject;
			if (go == null)
			{
				return original.Copy();
			}

			var copy = Prefabs.Clone(new List<GameObject> { go }, parent, false, false, position, rotation)[0];
			if (original is GameObject)
			{
				return copy;
			}

			int index = go.ComponentsSnapshot().IndexOf((Component) original);
			return copy.ComponentsSnapshot()[index];
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T) FindObjectOfType(typeof(T));
		}

		public static Object FindObjectOfType(Type type)
		{
			return FindObjectsOfType(type).FirstOrDefault();
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			var found = new List<Object>();
			foreach (var go in Engine.Objects.ToArray())
			{
				if (go == null || !go.activeInHierarchy)
				{
					continue;
				}

				if (type.IsInstanceOfType(go))
				{
					found.Add(go);
				}

				foreach (var component in go.ComponentsSnapshot())
				{
					if (type.IsInstanceOfType(component))
					{
						found.Add(component);
					}
				}
			}

			return found.ToArray();
		}
	}
}
