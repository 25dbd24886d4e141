// Stand-in for NGUI (SpringPanel): springs a panel's local position toward a target in game time, moving its clip
// offset the other way so the view stays put on screen.
using NGUI.Scripts.UI;
using UnityEngine;

namespace NGUI.Scripts.Internal
{
	public class SpringPanel : MonoBehaviour
	{
		public delegate void OnFinished();

		public Vector3 target;
		public float strength = 10f;
		public OnFinished onFinished;

		private void Update()
		{
			Vector3 before = transform.localPosition;
			Vector3 after = Vector3.Lerp(before, target, Mathf.Clamp01(strength * Time.deltaTime));
			if ((after - target).sqrMagnitude < 0.01f)
			{
				after = target;
				enabled = false;
			}

			transform.localPosition = after;
			GetComponent<UIPanel>().clipOffset -= new Vector2(after.x - before.x, after.y - before.y);
			if (!enabled && onFinished != null)
			{
				onFinished();
			}
		}

		public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
		{
			var spring = go.GetComponent<SpringPanel>();
			if (spring == null)
			{
				spring = go.AddComponent<SpringPanel>();
			}

			spring.target = pos;
			spring.strength = strength;
			spring.enabled = true;
			return spring;
		}
	}
}
