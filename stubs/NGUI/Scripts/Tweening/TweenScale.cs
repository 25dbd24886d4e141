// Stand-in for NGUI (UITweener, TweenScale): steps a tween in game time while enabled (once, looping or ping-pong)
// and scales the object between from and to.
using UnityEngine;

namespace NGUI.Scripts.Tweening
{
	public abstract class UITweener : MonoBehaviour
	{
		public enum Style
		{
			Once,
			Loop,
			PingPong
		}

		public Style style = Style.Once;
		public float duration = 1f;

		private float _time;

		private void Update()
		{
			_time += Time.deltaTime / duration;
			float factor = Mathf.Clamp01(_time);
			if (style == Style.Once && _time >= 1f)
			{
				enabled = false;
			}
			else if (style == Style.Loop)
			{
				factor = _time % 1f;
			}
			else if (style == Style.PingPong)
			{
				factor = _time % 2f > 1f ? 2f - _time % 2f : _time % 2f;
			}

			OnUpdate(factor);
		}

		protected abstract void OnUpdate(float factor);
	}

	public class TweenScale : UITweener
	{
		public Vector3 from = Vector3.one;
		public Vector3 to = Vector3.one;

		protected override void OnUpdate(float factor)
		{
			transform.localScale = Vector3.Lerp(from, to, factor);
		}
	}
}
