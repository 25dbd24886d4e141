// Stand-in for the Unity engine's player loop (not a Unity type): it keeps the live objects, sends the Unity messages
// by reflection, runs frames (Start, FixedUpdate and triggers, Update, coroutines, LateUpdate, end of frame, destroys,
// scene loads) with a fixed time step, and is what the host drives.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>
		/// Each frame advances game time by exactly this step, however much real time passes; in
		/// Unity deltaTime follows the real frame time.
		/// </summary>
		public const float FrameTime = 1f / 30f;

		internal static readonly List<GameObject> Objects = new List<GameObject>();
		internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
		internal static readonly List<KeyValuePair<Object, float>> PendingDestroys = new List<KeyValuePair<Object, float>>();
		internal static readonly List<MonoBehaviour> PendingStarts = new List<MonoBehaviour>();

		private static readonly Dictionary<string, MethodInfo> _methods = new Dictionary<string, MethodInfo>();

		public static bool Quitting { get; private set; }

		// One frame of the player loop.
		public static void Step()
		{
			Time.Advance(FrameTime);
			RunStarts();
			// FixedUpdate and the physics step run exactly once per frame with the frame's step,
			// where Unity runs them zero or more times per frame at its own fixed interval.
			ForEachBehaviour("FixedUpdate");
			Physics.Simulate(FrameTime);
			ForEachBehaviour("Update");
			RunCoroutines(false);
			ForEachBehaviour("LateUpdate");
			RunCoroutines(true);
			Input.EndFrame();
			ProcessDestroys();
			SceneManagement.SceneManager.ProcessPendingLoad();
		}

		public static void Run(float seconds)
		{
			int frames = Mathf.CeilToInt(seconds / FrameTime - 0.0001f);
			for (int i = 0; i < frames && !Quitting; i++)
			{
				Step();
			}
		}

		public static void Quit()
		{
			if (Quitting)
			{
				return;
			}

			Quitting = true;
			foreach (var behaviour in LiveBehaviours())
			{
				Send(behaviour, "OnApplicationQuit", null);
			}

			PlayerPrefs.Save();
		}

		// Sends a Unity message to one component when its type (or a base type) declares it.
		public static bool Send(Component target, string message, object argument)
		{
			var method = FindMethod(target.GetType(), message);
			if (method == null)
			{
				return false;
			}

			var parameters = method.GetParameters();
			try
			{
				method.Invoke(target, parameters.Length == 0 ? null : new[] { argument ?? DefaultOf(parameters[0].ParameterType) });
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
			}

			return true;
		}

		internal static MethodInfo FindMethod(Type type, string message)
		{
			string key = type.FullName + ":" + message;
			MethodInfo method;
			if (_methods.TryGetValue(key, out method))
			{
				return method;
			}

			for (var t = type; t != null && t != typeof(Component); t = t.BaseType)
			{
				foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == message && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition)
					{
						method = m;
						break;
					}
				}

				if (method != null)
				{
					break;
				}
			}

			_methods[key] = method;
			return method;
		}

		private static object DefaultOf(Type type)
		{
			return type.IsValueType ? Activator.CreateInstance(type) : null;
		}

		internal static IEnumerable<MonoBehaviour> LiveBehaviours()
		{
			foreach (var go in Objects.ToArray())
			{
				if (go == null || !go.activeInHierarchy)
				{
					continue;
				}

				foreach (var component in go.ComponentsSnapshot())
				{
					var behaviour = component as MonoBehaviour;
					if (behaviour != null && behaviour.enabled && behaviour.gameObject.activeInHierarchy)
					{
						yield return behaviour;
					}
				}
			}
		}

		private static void ForEachBehaviour(string message)
		{
			foreach (var behaviour in LiveBehaviours())
			{
				if (behaviour.Started)
				{
					Send(behaviour, message, null);
				}
			}
		}

		private static void RunStarts()
		{
			while (PendingStarts.Count > 0)
			{
				var batch = PendingStarts.ToArray();
				PendingStarts.Clear();
				foreach (var behaviour in batch)
				{
					if (behaviour == null || behaviour.Started)
					{
						continue;
					}

					if (!behaviour.enabled || !behaviour.gameObject.activeInHierarchy)
					{
						continue;
					}

					behaviour.Started = true;
					Send(behaviour, "Start", null);
				}
			}
		}

		internal static void QueueStart(MonoBehaviour behaviour)
		{
			if (!behaviour.Started && !PendingStarts.Contains(behaviour))
			{
				PendingStarts.Add(behaviour);
			}
		}

		private static void RunCoroutines(bool endOfFrame)
		{
			foreach (var coroutine in Coroutines.ToArray())
			{
				if (coroutine.Finished)
				{
					continue;
				}

				if (coroutine.Owner == null || !coroutine.Owner.gameObject.activeInHierarchy)
				{
					coroutine.Finished = true;
					continue;
				}

				if (coroutine.WaitsForEndOfFrame == endOfFrame && coroutine.Ready())
				{
					coroutine.MoveNext();
				}
			}

			Coroutines.RemoveAll(c => c.Finished);
		}

		private static void ProcessDestroys()
		{
			var due = new List<Object>();
			for (int i = PendingDestroys.Count - 1; i >= 0; i--)
			{
				if (PendingDestroys[i].Value <= Time.time + 0.0001f)
				{
					due.Add(PendingDestroys[i].Key);
					PendingDestroys.RemoveAt(i);
				}
			}

			for (int i = due.Count - 1; i >= 0; i--)
			{
				Object.DestroyImmediate(due[i]);
			}
		}

		// Clears every object, for a fresh start (tests).
		public static void Reset()
		{
			foreach (var go in Objects.ToArray())
			{
				if (go != null && go.transform.parent == null)
				{
					Object.DestroyImmediate(go);
				}
			}

			Objects.Clear();
			Coroutines.Clear();
			PendingDestroys.Clear();
			PendingStarts.Clear();
			Quitting = false;
			Time.Reset();
			Input.Reset();
			Resources.Reset();
			SceneManagement.SceneManager.Reset();
			PlayerPrefs.Reload();
		}
	}
}
