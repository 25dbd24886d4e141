// Stand-in for NGUI (UICenterOnChild, with this game's CenterOnChildByIndex and GetClosestChildIndex): finds the child
// nearest the centre of the panel above it, and raises CenterOnChildByIndex when that child changes.
using System;
using NGUI.Scripts.UI;
using UnityEngine;

namespace NGUI.Scripts.Interaction
{
	public class UICenterOnChild : MonoBehaviour
	{
		public event Action<int> CenterOnChildByIndex;

		private int _centered = -1;

		private void LateUpdate()
		{
			int index = GetClosestChildIndex();
			if (index >= 0 && index != _centered)
			{
				_centered = index;
				if (CenterOnChildByIndex != null)
				{
					CenterOnChildByIndex(index);
				}
			}
		}

		public int GetClosestChildIndex()
		{
			Vector3[] corners = GetComponentInParent<UIPanel>().worldCorners;
			Vector3 center = (corners[0] + corners[2]) * 0.5f;
			int closest = -1;
			float best = float.MaxValue;
			for (int i = 0; i < transform.childCount; i++)
			{
				Transform child = transform.GetChild(i);
				float distance = (child.position - center).sqrMagnitude;
				if (child.gameObject.activeSelf && distance < best)
				{
					best = distance;
					closest = i;
				}
			}

			return closest;
		}
	}
}
