// Stand-in for NGUI (UICamera): the UI event camera; Notify sends an input event message (OnClick, OnPress...) to an object.
using UnityEngine;

namespace NGUI.Scripts.UI
{
	public class UICamera : MonoBehaviour
	{
		public static void Notify(GameObject go, string funcName, object obj)
		{
			if (go != null && go.activeInHierarchy)
			{
				go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
