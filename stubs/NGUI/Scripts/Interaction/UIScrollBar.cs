// Stand-in for NGUI (UIScrollBar): a value from 0 to 1, snapped to numberOfSteps; onChange runs when it changes; dragging
// it sideways moves the value, a bar being 100 pixels long.
using System;
using System.Collections.Generic;
using NGUI.Scripts.Internal;
using UnityEngine;

namespace NGUI.Scripts.Interaction
{
	public class UIScrollBar : MonoBehaviour
	{
		public List<EventDelegate> onChange = new List<EventDelegate>();
		public int numberOfSteps;

		private float _value;

		public float value
		{
			get { return numberOfSteps > 1 ? (float) Math.Round(_value * (numberOfSteps - 1)) / (numberOfSteps - 1) : _value; }
			set
			{
				float before = this.value;
				_value = Mathf.Clamp01(value);
				if (this.value != before)
				{
					EventDelegate.Execute(onChange);
				}
			}
		}

		private void OnDrag(Vector2 delta)
		{
			value = _value + delta.x / 100f;
		}
	}
}
