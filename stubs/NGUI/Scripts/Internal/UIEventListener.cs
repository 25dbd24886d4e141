// Stand-in for NGUI (UIEventListener): a component that turns the OnClick and OnPress messages into delegate calls.
using UnityEngine;

namespace NGUI.Scripts.Internal
{
	public class UIEventListener : MonoBehaviour
	{
		public delegate void VoidDelegate(GameObject go);

		public delegate void BoolDelegate(GameObject go, bool state);

		public VoidDelegate onClick;
		public BoolDelegate onPress;

		private void OnClick()
		{
			if (onClick != null)
			{
				onClick(gameObject);
			}
		}

		private void OnPress(bool isPressed)
		{
			if (onPress != null)
			{
				onPress(gameObject, isPressed);
			}
		}

		public static UIEventListener Get(GameObject go)
		{
			var listener = go.GetComponent<UIEventListener>();
			if (listener == null)
			{
				listener = go.AddComponent<UIEventListener>();
			}

			return listener;
		}
	}
}
