// Stand-in for Unity's AnimationCurve (UnityEngine): keys evaluated by Hermite interpolation, clamped at both ends.
namespace UnityEngine
{
	public class AnimationCurve
	{
		public AnimationCurve() : this(new Keyframe[0])
		{
		}

		public AnimationCurve(params Keyframe[] keys)
		{
			this.keys = keys ?? new Keyframe[0];
		}

		/// <summary>
		/// Keys stay in the order given, while Unity sorts assigned keys by time.
		/// </summary>
		public Keyframe[] keys { get; set; }

		public float Evaluate(float time)
		{
			if (keys.Length == 0)
				return 0f;
			if (time <= keys[0].time)
				return keys[0].value;
			int i = 1;
			while (i < keys.Length && keys[i].time < time)
				i++;
			if (i == keys.Length)
				return keys[i - 1].value;
			Keyframe k0 = keys[i - 1], k1 = keys[i];
			float dt = k1.time - k0.time;
			float s = (time - k0.time) / dt;
			float s2 = s * s, s3 = s2 * s;
			return (2f * s3 - 3f * s2 + 1f) * k0.value + (s3 - 2f * s2 + s) * dt * k0.outTangent
				+ (-2f * s3 + 3f * s2) * k1.value + (s3 - s2) * dt * k1.inTangent;
		}
	}
}
