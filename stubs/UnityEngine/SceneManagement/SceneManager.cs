// Stand-in for Unity's SceneManager (UnityEngine.SceneManagement): scenes are loaded by name or build index from the
// build list that the host registers. A load happens at the end of the frame: it destroys what is not
// DontDestroyOnLoad, creates the scene's objects, then sends OnLevelWasLoaded(index). An asynchronous load takes a
// few frames and reports its progress.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode
	{
		Single,
		Additive
	}

	public static class SceneManager
	{
		private static readonly List<KeyValuePair<string, Action>> _buildList = new List<KeyValuePair<string, Action>>();

		private static int _pendingIndex = -1;

		private static AsyncOperation _pendingOperation;

		public static int ActiveSceneIndex { get; private set; } = -1;

		public static string ActiveSceneName
		{
			get { return ActiveSceneIndex < 0 ? "" : _buildList[ActiveSceneIndex].Key; }
		}

		// Host side: the next build index gets this scene, whose builder creates its objects.
		public static void RegisterScene(string name, Action build)
		{
			_buildList.Add(new KeyValuePair<string, Action>(name, build));
		}

		public static void LoadScene(int index)
		{
			_pendingIndex = index;
			_pendingOperation = null;
		}

		public static void LoadScene(string name)
		{
			LoadScene(IndexOf(name));
		}

		public static void LoadScene(string name, LoadSceneMode mode)
		{
			LoadScene(name);
		}

		public static AsyncOperation LoadSceneAsync(string name)
		{
			LoadScene(name);
			_pendingOperation = new AsyncOperation();
			return _pendingOperation;
		}

		private static int IndexOf(string name)
		{
			int index = _buildList.FindIndex(scene => scene.Key == name);
			if (index < 0)
			{
				throw new ArgumentException("Scene '" + name + "' is not in the build list.");
			}

			return index;
		}

		internal static void ProcessPendingLoad()
		{
			if (_pendingIndex < 0)
			{
				return;
			}

			if (_pendingOperation != null && _pendingOperation.progress < 0.9f)
			{
				_pendingOperation.progress = Math.Min(0.9f, _pendingOperation.progress + 0.3f);
				return;
			}

			int index = _pendingIndex;
			var operation = _pendingOperation;
			_pendingIndex = -1;
			_pendingOperation = null;

			foreach (var go in Engine.Objects.ToArray())
			{
				if (go != null && go.transform.parent == null && !go.KeepOnLoad)
				{
					Object.DestroyImmediate(go);
				}
			}

			ActiveSceneIndex = index;
			_buildList[index].Value();
			foreach (var behaviour in Engine.LiveBehaviours().ToList())
			{
				Engine.Send(behaviour, "OnLevelWasLoaded", index);
			}

			if (operation != null)
			{
				operation.progress = 1f;
				operation.isDone = true;
			}
		}

		internal static void Reset()
		{
			_buildList.Clear();
			_pendingIndex = -1;
			_pendingOperation = null;
			ActiveSceneIndex = -1;
		}
	}
}
