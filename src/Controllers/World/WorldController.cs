/*
 * Builds the world subsystems as components on its own GameObject and initializes each one with
 * the game manager. The order matters: WeatherManager.Init reads the sky controller from
 * SkyTimeChangeController. The weather and ambient-sound Updates use GameTimeController, which is
 * created in the same call before any of them run.
 */
using Controllers.World.Wheather;
using UnityEngine;


namespace Controllers.World
{
	public class WorldController : MonoBehaviour
	{
		public SkyTimeChangeController SkyTimeChangeController { get; private set; }
		public WeatherManager WeatherManager { get; private set; }
		public GameTimeController GameTimeController { get; private set; }
	    public WorldAmbientSoundsManager AmbientSoundManager { get; private set; }
        private GameManager _gameManager;

		public void Init(GameManager gameManager)
		{
			_gameManager = gameManager;
			SkyTimeChangeController = gameObject.AddComponent<SkyTimeChangeController>();
			SkyTimeChangeController.Init(_gameManager);
			WeatherManager = gameObject.AddComponent<WeatherManager>();
			WeatherManager.Init(_gameManager);
		    AmbientSoundManager = gameObject.AddComponent<WorldAmbientSoundsManager>();
            AmbientSoundManager.Initialize(_gameManager);
            GameTimeController = gameObject.AddComponent<GameTimeController>();
            GameTimeController.Initialize(_gameManager);
		}
	}
}
