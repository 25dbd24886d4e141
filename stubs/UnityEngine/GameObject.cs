// Stand-in for Unity's GameObject (UnityEngine): components, activation with Awake/OnEnable/OnDisable, tags and
// layers, component lookups in children and parents, Find and SendMessage.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		private readonly List<Component> _components = new List<Component>();

		private List<Component> _snapshot;

		private bool _activeSelf = true;

		internal bool KeepOnLoad;

		// A prefab asset loaded from a description: never live, never sent messages.
		internal bool IsAsset;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, false)
		{
		}

		public GameObject(string name, params Type[] components) : this(name, false)
		{
			foreach (var type in components)
			{
				AddComponent(type);
			}
		}

		internal GameObject(string name, bool asset)
		{
			this.name = name;
			IsAsset = asset;
			tag = "Untagged";
			transform = new Transform();
			transform.gameObject = this;
			_components.Add(transform);
			if (!asset)
			{
				Engine.Objects.Add(this);
			}
		}

		public Transform transform { get; private set; }

		public GameObject gameObject
		{
			get { return this; }
		}

		/// <summary>
		/// Any string is accepted as a tag here, while Unity throws when the tag being set is not
		/// defined in the Tag Manager.
		/// </summary>
		public string tag { get; set; }

		/// <summary>
		/// Any int is accepted here, while Unity only allows layers 0 to 31 and reports an error
		/// for other values.
		/// </summary>
		public int layer { get; set; }

		public bool activeSelf
		{
			get { return _activeSelf; }
		}

		public bool activeInHierarchy
		{
			get
			{
				if (Destroyed || IsAsset || !_activeSelf)
				{
					return false;
				}

				var parent = transform.parent;
				return parent == null || parent.gameObject.activeInHierarchy;
			}
		}

		internal void SetActiveSelf(bool value)
		{
			_activeSelf = value;
		}

		public bool CompareTag(string value)
		{
			return tag == value;
		}

		public void SetActive(bool value)
		{
			if (_activeSelf == value)
			{
				return;
			}

			var wasActive = Subtree().Where(go => go.activeInHierarchy).ToList();
			_activeSelf = value;
			foreach (var go in Subtree())
			{
				bool now = go.activeInHierarchy;
				bool before = wasActive.Contains(go);
				if (now != before)
				{
					go.ActivationChanged(now);
				}
			}
		}

		internal List<GameObject> Subtree()
		{
			var list = new List<GameObject> { this };
			for (int i = 0; i < list.Count; i++)
			{
				foreach (var child in list[i].transform.Children)
				{
					list.Add(child.gameObject);
				}
			}

			return list;
		}

		internal void ActivationChanged(bool active)
		{
			foreach (var behaviour in ComponentsSnapshot().OfType<MonoBehaviour>())
			{
				if (active)
				{
					behaviour.OnActivated();
				}
				else
				{
					behaviour.OnDeactivated();
				}
			}
		}

		internal List<Component> ComponentsSnapshot()
		{
			return _snapshot ?? (_snapshot = new List<Component>(_components));
		}

		public T AddComponent<T>() where T : Component
		{
			return (T) AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (GetComponent(require.Required) == null)
				{
					AddComponent(require.Required);
				}
			}

			// The stub adds a type even if this object already has one, a Transform included,
			// while Unity refuses a second Transform or a second copy of a type marked
			// DisallowMultipleComponent.
			var component = (Component) Activator.CreateInstance(type, true);
			component.gameObject = this;
			Prefabs.ApplySerializerDefaults(component);
			AttachComponent(component);
			if (activeInHierarchy)
			{
				(component as MonoBehaviour)?.OnActivated();
			}

			return component;
		}

		internal void AttachComponent(Component component)
		{
			component.gameObject = this;
			_components.Add(component);
			_snapshot = null;
		}

		internal void RemoveComponent(Component component)
		{
			if (!_components.Contains(component))
			{
				return;
			}

			(component as MonoBehaviour)?.OnRemoved(activeInHierarchy);
			_components.Remove(component);
			_snapshot = null;
			component.Destroyed = true;
		}

		internal void DestroyHierarchy()
		{
			var subtree = Subtree();
			bool active = activeInHierarchy;
			for (int i = subtree.Count - 1; i >= 0; i--)
			{
				var go = subtree[i];
				bool goActive = active && go.activeInHierarchy;
				foreach (var behaviour in go.ComponentsSnapshot().OfType<MonoBehaviour>())
				{
					behaviour.OnRemoved(goActive);
				}
			}

			transform.SetParent(null, false);
			foreach (var go in subtree)
			{
				foreach (var component in go._components)
				{
					component.Destroyed = true;
				}

				go.Destroyed = true;
				Engine.Objects.Remove(go);
			}
		}

		public T GetComponent<T>()
		{
			return (T) (object) GetComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			foreach (var component in _components)
			{
				if (type.IsInstanceOfType(component) && !component.Destroyed)
				{
					return component;
				}
			}

			return null;
		}

		public T[] GetComponents<T>()
		{
			return _components.Where(c => c is T && !c.Destroyed).Cast<T>().ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			return GetComponentInChildren<T>(false);
		}

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var found = new List<T>();
			Collect(this, includeInactive, found);
			return found.ToArray();
		}

		private static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
		{
			if (!includeInactive && !go.activeInHierarchy && !go.IsAsset)
			{
				return;
			}

			if (!includeInactive && go.IsAsset && !go._activeSelf)
			{
				return;
			}

			found.AddRange(go.GetComponents<T>());
			foreach (var child in go.transform.Children)
			{
				Collect(child.gameObject, includeInactive, found);
			}
		}

		public T GetComponentInParent<T>()
		{
			// Parents are searched whether active or not, while Unity's GetComponentInParent
			// without includeInactive skips inactive objects.
			for (var t = transform; t != null; t = t.parent)
			{
				var component = t.gameObject.GetComponent<T>();
				if (component != null)
				{
					return component;
				}
			}

			return default(T);
		}

		public static GameObject Find(string name)
		{
			foreach (var go in Engine.Objects.ToArray())
			{
				if (go.activeInHierarchy && go.transform.parent == null)
				{
					var found = name.Contains("/") ? go.transform.FindPath(name, true) : go.transform.FindByName(name);
					if (found != null)
					{
						return found.gameObject;
					}
				}
			}

			return null;
		}

		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value)
		{
			SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			SendMessage(methodName, null, options);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!activeInHierarchy)
			{
				return;
			}

			bool received = false;
			foreach (var component in ComponentsSnapshot())
			{
				if (!component.Destroyed)
				{
					received |= Engine.Send(component, methodName, value);
				}
			}

			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}
	}

	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}
}
