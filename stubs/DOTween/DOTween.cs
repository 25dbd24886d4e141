// Stand-in for DOTween (DG.Tweening: DOTween.To, Tween.IsActive/Kill): float tweens stepped in game time by a hidden runner, eased OutQuad.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public class Tween
	{
		internal Action<float> Setter;
		internal float From, To, Duration, Elapsed;
		internal bool Active = true;

		public bool IsActive()
		{
			return Active;
		}

		public void Kill()
		{
			Active = false;
		}

		internal void Step(float deltaTime)
		{
			Elapsed += deltaTime;
			float t = Duration > 0f ? Mathf.Clamp01(Elapsed / Duration) : 1f;
			// t * (2 - t) is OutQuad, DOTween's default ease; unlike DOTween, this stub offers no
			// way to choose another ease.
			Setter(From + (To - From) * t * (2f - t));
			if (t >= 1f)
			{
				Active = false;
			}
		}
	}

	public static class DOTween
	{
		private static DOTweenRunner _runner;

		public static Tween To(Func<float> getter, Action<float> setter, float endValue, float duration)
		{
			if (_runner == null)
			{
				var go = new GameObject("[DOTween]");
				UnityEngine.Object.DontDestroyOnLoad(go);
				_runner = go.AddComponent<DOTweenRunner>();
			}
			var tween = new Tween { Setter = setter, From = getter(), To = endValue, Duration = duration };
			_runner.Tweens.Add(tween);
			return tween;
		}
	}

	public class DOTweenRunner : MonoBehaviour
	{
		internal readonly List<Tween> Tweens = new List<Tween>();

		private void Update()
		{
			foreach (var tween in Tweens.ToArray())
			{
				if (tween.Active)
				{
					tween.Step(Time.deltaTime);
				}
			}
			Tweens.RemoveAll(t => !t.Active);
		}
	}
}
