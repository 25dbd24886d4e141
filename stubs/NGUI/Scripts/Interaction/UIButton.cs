// Stand-in for NGUI (UIButton): a click calls the delegates of its onClick list, as a prefab wires them.
using System.Collections.Generic;
using NGUI.Scripts.Internal;
using UnityEngine;

namespace NGUI.Scripts.Interaction
{
	public class UIButton : MonoBehaviour
	{
		public List<EventDelegate> onClick = new List<EventDelegate>();

		private void OnClick()
		{
			EventDelegate.Execute(onClick);
		}
	}
}
