/*
 * Timed weather event driven by the day-night cycle fraction: it ramps up, holds and ramps down,
 * handing subclasses a power value from 0 to 1. Initialize must run first to cache the weather
 * objects from WeatherManager and turn in-game minutes into day fractions. ManualUpdate then
 * starts the event once, feeds power to UpdateStateData and stops it once after the end, and
 * Status tells the owner when to drop it.
 */
using ThirdParty.Time_of_Day.Assets.Scripts;
using UnityEngine;

namespace Controllers.World.Wheather
{
	public class BaseWeatherEvent
	{
		public WeatherStatus Status;

		protected GameObject RainObject;
		protected MeshParticleEmitter RainDropsEmitter;
		protected ParticleRenderer RainParticleRenderer;
		protected GameManager GameManager;
		protected WorldController WorldController;
		protected TOD_Sky SkyController;

		protected float StartDayTime;
		protected float EndDayTime;

		protected float StartTime;
		protected float ProcessTime;
		protected float EndTime;

		protected const float DefaultCloudsBrightness = 1f;
		protected const float DefaultCloudsCoverage = 0.1f;
		protected const float DefaultCloudsOpacity = 0.2f;
		protected const float DefaultCloudsSize = 3f;

		/// <summary>
		/// Durations are in in-game minutes and a day is 1440 of them, so 60 minutes becomes about
		/// 0.0417. EndDayTime is the start plus all three phases.
		/// </summary>
		public void Initialize(GameManager gameManager, float startDayTimeValue, int startInGameMinutes,
			int processInGameMinutes, int endInGameMinutes)
		{
			GameManager = gameManager;
			WorldController = gameManager.LevelManager.WorldController;
			SkyController = WorldController.WeatherManager.SkyController;
			RainDropsEmitter = WorldController.WeatherManager.RainDropsEmitter;
			RainParticleRenderer = WorldController.WeatherManager.RainParticleRenderer;
			RainObject = WorldController.WeatherManager.RainObject;

			StartDayTime = startDayTimeValue;
			StartTime = startInGameMinutes / 1440f;
			ProcessTime = processInGameMinutes / 1440f;
			EndTime = endInGameMinutes / 1440f;
			EndDayTime = StartDayTime + StartTime + ProcessTime + EndTime;

			Status = WeatherStatus.None;
		}

		public virtual void ManualUpdate(float dayTimeValue)
		{
			if (dayTimeValue < StartDayTime)
			{
				return;
			}
			// Past the end StopEvent runs only once, because Status stays Stopped from then on.
			if (dayTimeValue > EndDayTime)
			{
				if (Status != WeatherStatus.Stopped)
				{
					StopEvent();
				}
				return;
			}

			// Only the first call inside the window starts the event; later calls only update
			// power.
			if (Status == WeatherStatus.None)
			{
				StartEvent();
			}

			var power = GetPower(dayTimeValue);
			UpdateStateData(power);
		}

		/// <summary>
		/// Example: with StartDayTime 0.5 and a 60-minute ramp (0.0417), a day value of 0.52 gives
		/// dif 0.02 and power 0.48. Power then stays 1 for the process phase and falls linearly
		/// back toward 0 over EndTime.
		/// </summary>
		protected float GetPower(float dayTimeValue)
		{
			var dif = dayTimeValue - StartDayTime;
			if (dif < StartTime)
			{
				return dif / StartTime;
			}
			if (dif < StartTime + ProcessTime)
			{
				return 1;
			}
			return 1 - (dif - (StartTime + ProcessTime)) / EndTime;
		}

		protected virtual void UpdateStateData(float power)
		{
		}

		protected virtual void StartEvent()
		{
			Status = WeatherStatus.Starting;
		}

		protected virtual void StopEvent()
		{
			Status = WeatherStatus.Stopped;
		}


	}
}
