// Stand-in for NGUI (UIScrollView, UIDragScrollView): the scroll view over the UIPanel on its object, which
// ResetPosition moves back to where it started (clip offset moved the other way); the drag forwarder keeps its scroll view.
using NGUI.Scripts.UI;
using UnityEngine;

namespace NGUI.Scripts.Interaction
{
	public class UIScrollView : MonoBehaviour
	{
		public bool canMoveHorizontally = true;
		public bool canMoveVertically = true;

		private Vector3 _startPosition;

		public UIPanel panel
		{
			get { return GetComponent<UIPanel>(); }
		}

		private void Awake()
		{
			_startPosition = transform.localPosition;
		}

		public void ResetPosition()
		{
			Vector3 shift = _startPosition - transform.localPosition;
			transform.localPosition = _startPosition;
			panel.clipOffset -= new Vector2(shift.x, shift.y);
		}
	}

	public class UIDragScrollView : MonoBehaviour
	{
		public UIScrollView scrollView;
	}
}
