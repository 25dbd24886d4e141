// Stand-in for NGUI (UIWidget): the base of drawn widgets; keeps colour, alpha, size and the bottom anchor offset.
using System;
using UnityEngine;

namespace NGUI.Scripts.Internal
{
	public class UIWidget : MonoBehaviour
	{
		public enum Pivot
		{
			TopLeft,
			Center
		}

		public class AnchorPoint
		{
			public int absolute;
		}

		public Color color = Color.white;
		public int width = 100;
		public int height = 100;
		public AnchorPoint bottomAnchor = new AnchorPoint();

		public float alpha
		{
			get { return color.a; }
			set { color.a = value; }
		}

		public void SetDimensions(int w, int h)
		{
			width = w;
			height = h;
		}

		// Puts the widget on whole pixels.
		public void MakePixelPerfect()
		{
			Vector3 p = transform.localPosition;
			transform.localPosition = new Vector3((float) Math.Round(p.x), (float) Math.Round(p.y), p.z);
		}
	}
}
