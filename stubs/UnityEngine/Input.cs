// Stand-in for Unity's Input (UnityEngine): keys, mouse buttons, the mouse position and touches as the host feeds them;
// a key or button is "down" on the first frame it is held and "up" on the frame after it is released.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		private static readonly HashSet<KeyCode> _held = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> _down = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> _up = new HashSet<KeyCode>();
		private static readonly bool[] _buttons = new bool[3];
		private static readonly bool[] _buttonsDown = new bool[3];

		public static Vector3 mousePosition { get; private set; }

		public static Touch[] touches { get; private set; } = new Touch[0];

		public static bool GetKey(KeyCode key)
		{
			return _held.Contains(key);
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return _down.Contains(key);
		}

		public static bool GetKeyUp(KeyCode key)
		{
			return _up.Contains(key);
		}

		public static bool GetMouseButton(int button)
		{
			return _buttons[button];
		}

		public static bool GetMouseButtonDown(int button)
		{
			return _buttonsDown[button];
		}

		// Host side: hold or release a key.
		public static void SetKey(KeyCode key, bool held)
		{
			if (held && _held.Add(key))
			{
				_down.Add(key);
			}
			else if (!held && _held.Remove(key))
			{
				_up.Add(key);
			}
		}

		// Host side: move the mouse; the given button is held, the others released (-1 releases all).
		public static void SetMouse(Vector3 position, int button)
		{
			mousePosition = position;
			for (int i = 0; i < _buttons.Length; i++)
			{
				bool held = i == button;
				_buttonsDown[i] |= held && !_buttons[i];
				_buttons[i] = held;
			}
		}

		internal static void EndFrame()
		{
			_down.Clear();
			_up.Clear();
			for (int i = 0; i < _buttonsDown.Length; i++)
			{
				_buttonsDown[i] = false;
			}
		}

		internal static void Reset()
		{
			_held.Clear();
			EndFrame();
			SetMouse(Vector3.zero, -1);
			EndFrame();
		}
	}

	public struct Touch
	{
		public int fingerId { get; set; }

		public Vector2 position { get; set; }

		public TouchPhase phase { get; set; }
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public enum KeyCode
	{
		None,
		A,
		D,
		E,
		I,
		Q,
		S,
		W,
		Space,
		LeftShift
	}

	public static class Screen
	{
		public static int width
		{
			get { return 1920; }
		}

		public static int height
		{
			get { return 1080; }
		}

		public static float dpi
		{
			get { return 320f; }
		}
	}
}
