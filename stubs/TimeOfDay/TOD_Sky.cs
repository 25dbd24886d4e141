// Stand-in for Time of Day (TOD_Sky and its Cycle/Day/Night/Clouds parameters): holds the sky settings; day is 6:00 to 18:00 of Cycle.Hour.
using System;
using UnityEngine;

namespace ThirdParty.Time_of_Day.Assets.Scripts
{
	[Serializable]
	public class TOD_CycleParameters
	{
		public float Hour = 12f;
	}

	[Serializable]
	public class TOD_DayParameters
	{
		public float LightIntensity = 1f;
	}

	[Serializable]
	public class TOD_NightParameters
	{
		public float LightIntensity = 0.1f;
	}

	[Serializable]
	public class TOD_CloudParameters
	{
		public float Size = 2f;
		public float Opacity = 1f;
		public float Coverage = 0.5f;
		public float Brightness = 1f;
	}

	public class TOD_Sky : MonoBehaviour
	{
		public TOD_CycleParameters Cycle = new TOD_CycleParameters();
		public TOD_DayParameters Day = new TOD_DayParameters();
		public TOD_NightParameters Night = new TOD_NightParameters();
		public TOD_CloudParameters Clouds = new TOD_CloudParameters();

		public bool IsDay
		{
			get { return Cycle.Hour >= 6f && Cycle.Hour < 18f; }
		}

		public bool IsNight
		{
			get { return !IsDay; }
		}
	}
}
