// Stand-in for Unity's Component, Behaviour and MonoBehaviour (UnityEngine): the component side of the object model,
// the enabled flag with OnEnable/OnDisable, the Awake/Start bookkeeping, coroutines and Invoke.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public override string name
		{
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public string tag
		{
			get { return gameObject.tag; }
			set { gameObject.tag = value; }
		}

		public bool CompareTag(string value)
		{
			return gameObject.CompareTag(value);
		}

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		public Component GetComponent(System.Type type)
		{
			return gameObject.GetComponent(type);
		}

		public T[] GetComponents<T>()
		{
			return gameObject.GetComponents<T>();
		}

		public T GetComponentInChildren<T>()
		{
			return gameObject.GetComponentInChildren<T>(false);
		}

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			return gameObject.GetComponentInChildren<T>(includeInactive);
		}

		public T[] GetComponentsInChildren<T>()
		{
			return gameObject.GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return gameObject.GetComponentsInChildren<T>(includeInactive);
		}

		public T GetComponentInParent<T>()
		{
			return gameObject.GetComponentInParent<T>();
		}

		public void SendMessage(string methodName)
		{
			gameObject.SendMessage(methodName);
		}

		public void SendMessage(string methodName, object value)
		{
			gameObject.SendMessage(methodName, value);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			gameObject.SendMessage(methodName, value, options);
		}
	}

	public class Behaviour : Component
	{
		private bool _enabled = true;

		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value)
				{
					return;
				}

				_enabled = value;
				OnEnabledChanged();
			}
		}

		internal virtual void OnEnabledChanged()
		{
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool Awakened;

		internal bool Started;

		internal override void OnEnabledChanged()
		{
			if (!gameObject.activeInHierarchy || !Awakened)
			{
				return;
			}

			if (enabled)
			{
				Engine.Send(this, "OnEnable", null);
				Engine.QueueStart(this);
			}
			else
			{
				Engine.Send(this, "OnDisable", null);
			}
		}

		// The game object became active in the hierarchy (or the component was added to an active one).
		internal void OnActivated()
		{
			if (!Awakened)
			{
				Awakened = true;
				Engine.Send(this, "Awake", null);
			}

			if (enabled && gameObject.activeInHierarchy && !Destroyed)
			{
				Engine.Send(this, "OnEnable", null);
				Engine.QueueStart(this);
			}
		}

		internal void OnDeactivated()
		{
			StopAllCoroutines();
			if (enabled && Awakened)
			{
				Engine.Send(this, "OnDisable", null);
			}
		}

		internal void OnRemoved(bool wasActive)
		{
			if (wasActive)
			{
				OnDeactivated();
			}

			if (Awakened)
			{
				Engine.Send(this, "OnDestroy", null);
			}
		}

		/// <summary>
		/// Starts even when the game object is inactive, unlike Unity, which then logs an error and
		/// starts no coroutine.
		/// </summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var coroutine = new Coroutine(this, routine);
			Engine.Coroutines.Add(coroutine);
			coroutine.MoveNext();
			return coroutine;
		}

		public Coroutine StartCoroutine(string methodName)
		{
			var method = Engine.FindMethod(GetType(), methodName);
			return StartCoroutine((IEnumerator) method.Invoke(this, null));
		}

		public void StopCoroutine(IEnumerator routine)
		{
			foreach (var coroutine in Engine.Coroutines)
			{
				if (coroutine.Owner == this && coroutine.Routine == routine)
				{
					coroutine.Finished = true;
				}
			}
		}

		public void StopCoroutine(Coroutine routine)
		{
			if (routine != null && routine.Owner == this)
			{
				routine.Finished = true;
			}
		}

		public void StopAllCoroutines()
		{
			foreach (var coroutine in Engine.Coroutines)
			{
				if (coroutine.Owner == this)
				{
					coroutine.Finished = true;
				}
			}
		}
	}
}
