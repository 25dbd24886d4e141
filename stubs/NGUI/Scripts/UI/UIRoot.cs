// Stand-in for NGUI (UIRoot): the live UI roots, with the fixed height the UI is laid out for.
using System.Collections.Generic;
using UnityEngine;

namespace NGUI.Scripts.UI
{
	public class UIRoot : MonoBehaviour
	{
		public static List<UIRoot> list = new List<UIRoot>();

		public int manualHeight = 720;

		// UI units per screen pixel.
		public float pixelSizeAdjustment
		{
			get { return (float) manualHeight / Screen.height; }
		}

		private void OnEnable()
		{
			list.Add(this);
		}

		private void OnDisable()
		{
			list.Remove(this);
		}
	}
}
