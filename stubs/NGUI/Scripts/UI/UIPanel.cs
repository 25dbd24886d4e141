// Stand-in for NGUI (UIPanel): a clipped panel; keeps its view size and clip offset and gives the view's world corners.
using UnityEngine;

namespace NGUI.Scripts.UI
{
	public class UIPanel : MonoBehaviour
	{
		public Vector2 viewSize;
		public Vector2 clipOffset;

		public Transform cachedTransform
		{
			get { return transform; }
		}

		public GameObject cachedGameObject
		{
			get { return gameObject; }
		}

		// Bottom-left, top-left, top-right, bottom-right.
		public Vector3[] worldCorners
		{
			get
			{
				float x0 = clipOffset.x - viewSize.x * 0.5f, x1 = x0 + viewSize.x;
				float y0 = clipOffset.y - viewSize.y * 0.5f, y1 = y0 + viewSize.y;
				return new[]
				{
					transform.TransformPoint(new Vector3(x0, y0, 0f)),
					transform.TransformPoint(new Vector3(x0, y1, 0f)),
					transform.TransformPoint(new Vector3(x1, y1, 0f)),
					transform.TransformPoint(new Vector3(x1, y0, 0f))
				};
			}
		}

		public Vector2 GetViewSize()
		{
			return viewSize;
		}
	}
}
