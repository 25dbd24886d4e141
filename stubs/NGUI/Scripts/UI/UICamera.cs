// Stand-in for NGUI (UICamera): the UI event camera. Notify sends an input event message (OnClick, OnPress...) to an
// object; a press is remembered, so that moving the mouse drags it (OnDragStart, OnDrag) and the release goes back to it
// (OnPress(false)), ending the drag (OnDragEnd) and then dropping it (OnDrop) on the object it is released over, as NGUI does.
using UnityEngine;

namespace NGUI.Scripts.UI
{
	public class UICamera : MonoBehaviour
	{
		private static GameObject _pressed;
		private static Vector3 _lastMouse;
		private static bool _dragging;

		public static void Notify(GameObject go, string funcName, object obj)
		{
			if (funcName == "OnPress" && !(bool) obj && _pressed != null)
			{
				var pressed = _pressed;
				_pressed = null;
				Send(pressed, "OnPress", false);
				if (_dragging)
				{
					Send(pressed, "OnDragEnd", null);
					if (go != pressed)
					{
						Send(go, "OnDrop", pressed);
					}
				}

				return;
			}

			if (funcName == "OnPress" && (bool) obj)
			{
				_pressed = go;
				_lastMouse = Input.mousePosition;
				_dragging = false;
			}

			Send(go, funcName, obj);
		}

		private static void Send(GameObject go, string funcName, object obj)
		{
			if (go != null && go.activeInHierarchy)
			{
				go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
			}
		}

		private void Update()
		{
			if (_pressed == null || Input.mousePosition == _lastMouse)
			{
				return;
			}

			var delta = Input.mousePosition - _lastMouse;
			_lastMouse = Input.mousePosition;
			if (!_dragging)
			{
				_dragging = true;
				Send(_pressed, "OnDragStart", null);
			}

			Send(_pressed, "OnDrag", new Vector2(delta.x, delta.y));
		}
	}
}
