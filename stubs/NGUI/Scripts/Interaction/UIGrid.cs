// Stand-in for NGUI (UIGrid): lays its active children out in cells, in lines of maxPerLine, sorted and placed
// around the pivot; on Start, on Reposition, and in the next Update after repositionNow is set.
using System;
using System.Collections.Generic;
using NGUI.Scripts.Internal;
using UnityEngine;

namespace NGUI.Scripts.Interaction
{
	public class UIGrid : MonoBehaviour
	{
		public enum Arrangement
		{
			Horizontal,
			Vertical
		}

		/// <summary>
		/// Only two orders exist here; NGUI's UIGrid can also sort by horizontal or vertical
		/// position or by a custom comparison.
		/// </summary>
		public enum Sorting
		{
			None,
			Alphabetic
		}

		public Arrangement arrangement = Arrangement.Horizontal;
		public Sorting sorting = Sorting.None;
		public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;
		public int maxPerLine;
		public float cellWidth = 200f;
		public float cellHeight = 200f;
		public bool repositionNow;

		private void Start()
		{
			Reposition();
		}

		private void Update()
		{
			if (repositionNow)
			{
				repositionNow = false;
				Reposition();
			}
		}

		public void Reposition()
		{
			var children = new List<Transform>();
			for (int i = 0; i < transform.childCount; i++)
			{
				if (transform.GetChild(i).gameObject.activeSelf)
				{
					children.Add(transform.GetChild(i));
				}
			}

			if (sorting == Sorting.Alphabetic)
			{
				children.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
			}

			var cells = new List<Vector2>();
			float maxX = 0f, maxY = 0f;
			for (int i = 0; i < children.Count; i++)
			{
				int line = maxPerLine > 0 ? i / maxPerLine : 0;
				int place = maxPerLine > 0 ? i % maxPerLine : i;
				var cell = arrangement == Arrangement.Horizontal
					? new Vector2(place * cellWidth, line * cellHeight)
					: new Vector2(line * cellWidth, place * cellHeight);
				maxX = Math.Max(maxX, cell.x);
				maxY = Math.Max(maxY, cell.y);
				cells.Add(cell);
			}

			float shiftX = (int) pivot % 3 * 0.5f * maxX;
			float shiftY = (int) pivot / 3 * 0.5f * maxY;
			for (int i = 0; i < children.Count; i++)
			{
				float z = children[i].localPosition.z;
				children[i].localPosition = new Vector3(cells[i].x - shiftX, shiftY - cells[i].y, z);
			}
		}
	}
}
