/*
 * Rain event that blends the sky clouds, rain particle emission, rain sound volume and light
 * intensity toward rainy values as power rises. At full power it also fires lightning flashes with
 * thunder at random intervals. The flash coroutines run on WorldController because this class is
 * not a MonoBehaviour.
 */
using UnityEngine;
using System.Collections;

namespace Controllers.World.Wheather
{
	public class NormalRainWeatherEvent : BaseWeatherEvent
	{
		private int _maxRainDrops = 1000;
		private int _minRainDrops = 100;
		private Coroutine _flashCoroutine;
		/// <summary>
		/// Seconds of full-power rain before the first flash; afterwards it is reset to a random 10
		/// to 30.
		/// </summary>
		private float _flashTimer = 5;

		protected const float RainCloudsBrightness = 0.4f;
		protected const float RainCloudsCoverage = 0.9f;
		protected const float RainCloudsOpacity = 1f;
		protected const float RainCloudsSize = 6f;

		private float _startLightIntens;
		private float _rainLightIntens;

		protected override void UpdateStateData(float power)
		{
			base.UpdateStateData(power);
			// Below 0.99 no new flashes start and any flash in progress is stopped. Example: power
			// 0.5 gives cloud coverage 0.5, 50 to 500 drops and half rain volume.
			if (power < 0.99f)
			{
				SkyController.Clouds.Brightness = Mathf.Lerp(DefaultCloudsBrightness, RainCloudsBrightness, power);
				SkyController.Clouds.Coverage = Mathf.Lerp(DefaultCloudsCoverage, RainCloudsCoverage, power);
				SkyController.Clouds.Opacity = Mathf.Lerp(DefaultCloudsOpacity, RainCloudsOpacity, power);
				SkyController.Clouds.Size = Mathf.Lerp(DefaultCloudsSize, RainCloudsSize, power);
				RainDropsEmitter.minEmission = _minRainDrops * power;
				RainDropsEmitter.maxEmission = _maxRainDrops * power;
				GameManager.SoundManager.SetAtmoshereVolume("rain_looped", power);

				if (SkyController.IsDay)
				{
					SkyController.Day.LightIntensity = Mathf.Lerp(WorldController.WeatherManager.DayLightIntens, _rainLightIntens, power);
					// The inactive half of the cycle is pinned to the baseline WeatherManager
					// captured at Init, so a day/night switch during rain does not keep a dimmed
					// value.
					SkyController.Night.LightIntensity = WorldController.WeatherManager.NightLightIntens;
				}
				else
				{
					SkyController.Night.LightIntensity = Mathf.Lerp(WorldController.WeatherManager.NightLightIntens, _rainLightIntens, power);
					SkyController.Day.LightIntensity = WorldController.WeatherManager.DayLightIntens;
				}
				if (_flashCoroutine != null)
				{
					WorldController.StopCoroutine(_flashCoroutine);
				}
			}
			else
			{
				SkyController.Clouds.Brightness = Mathf.Lerp(DefaultCloudsBrightness, RainCloudsBrightness, power);
				SkyController.Clouds.Coverage = Mathf.Lerp(DefaultCloudsCoverage, RainCloudsCoverage, power);
				SkyController.Clouds.Opacity = Mathf.Lerp(DefaultCloudsOpacity, RainCloudsOpacity, power);
				SkyController.Clouds.Size = Mathf.Lerp(DefaultCloudsSize, RainCloudsSize, power);
				RainDropsEmitter.minEmission = _minRainDrops * power;
				RainDropsEmitter.maxEmission = _maxRainDrops * power;
				GameManager.SoundManager.SetAtmoshereVolume("rain_looped", power);

				if (SkyController.IsDay)
				{
					SkyController.Day.LightIntensity = Mathf.Lerp(WorldController.WeatherManager.DayLightIntens, _rainLightIntens, power);
					SkyController.Night.LightIntensity = WorldController.WeatherManager.NightLightIntens;
				}
				else
				{
					SkyController.Night.LightIntensity = Mathf.Lerp(WorldController.WeatherManager.NightLightIntens, _rainLightIntens, power);
					SkyController.Day.LightIntensity = WorldController.WeatherManager.DayLightIntens;
				}

				// Counts down real frame time, so flash spacing does not depend on how fast
				// in-game time runs.
				_flashTimer -= Time.deltaTime;
				if (_flashTimer < 0)
				{
					_flashCoroutine = WorldController.StartCoroutine(LightFlash());
					_flashTimer = Random.Range(10f, 30f);
				}
			}
		}

		/// <summary>
		/// Lightning: the day light and cloud brightness go linearly from 0.4 up to 1.9 over about
		/// 0.2 seconds and back down. Then the values captured at the start are restored, and
		/// thunder plays 0.6 seconds later.
		/// </summary>
		private IEnumerator LightFlash()
		{
			float time = 0.0f;
			float speedTime = 0.2f;
			float nowLightValue = SkyController.Day.LightIntensity;
			var startClouds = SkyController.Clouds.Brightness;
			while (time < speedTime)
			{
				time += Time.deltaTime;
				yield return new WaitForEndOfFrame();
				SkyController.Day.LightIntensity = RainCloudsBrightness + 1.5f * time / speedTime;
				SkyController.Clouds.Brightness = RainCloudsBrightness + 1.5f * time / speedTime;
			}
			while (time > 0)
			{
				time -= Time.deltaTime;
				yield return new WaitForEndOfFrame();
				SkyController.Day.LightIntensity = RainCloudsBrightness + 1.5f * time / speedTime;
				SkyController.Clouds.Brightness = RainCloudsBrightness + 1.5f * time / speedTime;
			}

			SkyController.Day.LightIntensity = nowLightValue;
			SkyController.Clouds.Brightness = startClouds;
			// Random.Range with ints excludes 100, so 51 of the 100 values pick the near thunder.
			var randomSound = Random.Range(0, 100) <= 50 ? "thunder_near" : "thunder_far";
			yield return new WaitForSeconds(0.6f);
			GameManager.SoundManager.PlayAtmosphereFx(randomSound, 0, 1);
		}

		protected override void StartEvent()
		{
			base.StartEvent();
			// Emission starts at zero so the rain builds from nothing as power rises.
			RainDropsEmitter.minEmission = 0;
			RainDropsEmitter.maxEmission = 0;
			RainObject.SetActive(true);

			_startLightIntens = SkyController.Day.LightIntensity;
			// The baseline light comes from whichever half of the cycle is active. Rain light is
			// 0.4 times that baseline.
			if (SkyController.IsNight)
			{
				_startLightIntens = SkyController.Night.LightIntensity;
			}
			_rainLightIntens = _startLightIntens * RainCloudsBrightness;

			// The looped rain sound starts here and UpdateStateData then sets its volume to the
			// power on each update.
			GameManager.SoundManager.PlayAtmoshere("rain_looped", 0, 0, true);
		}

		protected override void StopEvent()
		{
			base.StopEvent();
			RainDropsEmitter.minEmission = 0;
			RainDropsEmitter.maxEmission = 0;
			RainObject.SetActive(false);
			GameManager.SoundManager.StopAtmoshere("rain_looped", 0);
		}
	}

}
