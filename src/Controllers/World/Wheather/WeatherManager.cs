/*
 * Owns the shared weather objects: the sky controller, a rain particle object and the baseline day
 * and night light intensities. It runs one weather event at a time. Init must run before the first
 * Update, which WorldController ensures by calling it right after AddComponent. Each frame Update
 * advances the current event with the day-night cycle fraction, drops it once stopped, and keeps
 * the rain object above the player.
 */
using DG.Tweening;
using ThirdParty.Time_of_Day.Assets.Scripts;
using UnityEngine;

namespace Controllers.World.Wheather
{
	public class WeatherManager : MonoBehaviour
	{
		
		public TOD_Sky SkyController { get; private set; }
		public GameObject RainObject { get; private set; }
		public MeshParticleEmitter RainDropsEmitter { get; private set; }
		public ParticleRenderer RainParticleRenderer { get; private set; }

		private GameManager _gameManager;
		private Transform _rainPlace;
		private BaseWeatherEvent _currentEvent;
		public float DayLightIntens;
		public float NightLightIntens;

		private bool _isRaining;
		private bool _isStartRaining;
		private bool _isStopRaining;
		
		private float _flashTimer;
		private float _rainTime;
		private float _timeToNextRain = 120;

		public void Init(GameManager gameManager)
		{
			_gameManager = gameManager;
			SkyController = _gameManager.LevelManager.WorldController.SkyTimeChangeController.SkyController;
			// Baseline intensities read by the rain event for its lerps and for restoring the
			// inactive half of the cycle.
			DayLightIntens = SkyController.Day.LightIntensity;
			NightLightIntens = SkyController.Night.LightIntensity;
			RainObject = GameResourcesManager.InstantiateFromReference("Rain", gameObject);
			_rainPlace = RainObject.transform;
			RainDropsEmitter = RainObject.GetComponent<MeshParticleEmitter>();
			RainParticleRenderer = RainObject.GetComponent<ParticleRenderer>();
			// The same values as the BaseWeatherEvent default cloud constants, which are the
			// starting point of rain's cloud lerps.
			SkyController.Clouds.Brightness = 1.0f;
			SkyController.Clouds.Coverage = 0.1f;
			SkyController.Clouds.Opacity = 0.2f;
			SkyController.Clouds.Size = 3.0f;
			_rainPlace.gameObject.SetActive(false);
			var lense = SkyController.gameObject.GetComponentInChildren<LensFlare>();
			if(lense!=null)
				lense.enabled = true;
			_flashTimer = 3;
		}

		public void ManualUpdate(float deltaTime)
		{
		}

		/// <summary>
		/// Replaces any current event without stopping it.
		/// </summary>
		public void AddWeatherEvent(BaseWeatherEvent weatherEvent)
		{
			_currentEvent = weatherEvent;
		}

		void Update()
		{
			if (_currentEvent != null)
			{
				if (_currentEvent.Status == WeatherStatus.Stopped)
				{
					_currentEvent = null;
				}
				else
				{
					_currentEvent.ManualUpdate(GetComponent<WorldController>().GameTimeController.GetDayNightCycleSmoothPercent());
				}
			}
			var placePos = _gameManager.LevelManager.Player.CachedTransform.position;
			// The rain emitter is kept 15 units above the player so the rain follows them.
			placePos.y += 15;
			_rainPlace.position = placePos;
		}

		void OnDestroy()
		{
			_gameManager.SoundManager.StopAtmoshere("rain_looped", 0);
			Destroy(RainObject);
			StopAllCoroutines();
		}
	}
}
