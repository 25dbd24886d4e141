// Stand-in for Unity's Time (UnityEngine): game time advances by a fixed step each frame, so runs are repeatable.
namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; private set; }

		public static float smoothDeltaTime
		{
			get { return deltaTime; }
		}

		public static float time { get; private set; }

		public static int frameCount { get; private set; }

		internal static void Advance(float step)
		{
			deltaTime = step;
			time += step;
			frameCount++;
		}

		internal static void Reset()
		{
			deltaTime = 0f;
			time = 0f;
			frameCount = 0;
		}
	}
}
