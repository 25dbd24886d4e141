/*
 * Picks the ambient loop for the player's surroundings: underwater, beach, night forest or forest,
 * crossfading between loops when the zone changes. After Initialize, Update checks the place every
 * 5 seconds, and checks underwater every frame so entering and leaving water react at once.
 */
using UnityEngine;

namespace Controllers.World.Wheather
{

	public class WorldAmbientSoundsManager : MonoBehaviour
	{
		private GameManager _gameManager;
		private WorldController _worldController;
		private Models.PlayerViewController _player;
		private SoundManager _soundManager;
		private bool _initialized;

		private float _refreshTimer;
		private const float _refreshRate = 5;

		private const float _raycastOffset = 40;

		private PlayerSoundZone _zone;

		public void Initialize(GameManager gameManager)
		{
			_gameManager = gameManager;
			_worldController = gameManager.LevelManager.WorldController;
			_player = _gameManager.LevelManager.Player;
			_soundManager = gameManager.SoundManager;
			_zone = PlayerSoundZone.None;
			_initialized = true;
		}

		void Update()
		{
			if (!_initialized)
			{
				return;
			}
			// The timer starts at 0, so the first check happens on the first frame after
			// Initialize.
			_refreshTimer -= Time.deltaTime;
			if (_refreshTimer < 0)
			{
				_refreshTimer = _refreshRate;
				CheckPlayerPlace();
			}
		
			if (_player.IsUnderWater)
			{
				ChangeAmbientSoundState(PlayerSoundZone.UnderWater);
			}
			else if (_zone == PlayerSoundZone.UnderWater)
			{
				CheckPlayerPlace();
			}
		}

		private void CheckPlayerPlace()
		{
			var centerPos = _player.CachedTransform.position;
			if (_player.IsUnderWater)
			{
				ChangeAmbientSoundState(PlayerSoundZone.UnderWater);
				return;
			}
			// Four rays start at the diagonal corners 40 units out and 10 units above the player.
			// Each is 40 long, so it reaches 30 below the player. The first water hit selects
			// Beach and ends the search.
			if (CheckWater(new Vector3(centerPos.x + _raycastOffset, centerPos.y + 10, centerPos.z + _raycastOffset)))
			{
				return;
			}

			if (CheckWater(new Vector3(centerPos.x - _raycastOffset, centerPos.y + 10, centerPos.z + _raycastOffset)))
			{
				return;
			}

			if (CheckWater(new Vector3(centerPos.x + _raycastOffset, centerPos.y + 10, centerPos.z - _raycastOffset)))
			{
				return;
			}

			if (CheckWater(new Vector3(centerPos.x - _raycastOffset, centerPos.y + 10, centerPos.z - _raycastOffset)))
			{
				return;
			}
			var timePercent = _worldController.GameTimeController.GetDayNightCycleSmoothPercent();
			// The outer tenth of the cycle at each end counts as night, for example 0.95 or 0.05.
			if (timePercent > 0.9f || timePercent < 0.1f)
				ChangeAmbientSoundState(PlayerSoundZone.NightForest);
			else
				ChangeAmbientSoundState(PlayerSoundZone.Forest);
		}

		private bool CheckWater(Vector3 rayOriginPoint)
		{
			Ray ray = new Ray(rayOriginPoint, Vector3.down);
			RaycastHit hit;
			// Only the nearest hit counts, so anything over the water blocks that ray.
			if (Physics.Raycast(ray, out hit, _raycastOffset) && hit.collider.gameObject.GetComponent<WaterVolumeController>() != null)
			{
				ChangeAmbientSoundState(PlayerSoundZone.Beach);
				return true;
			}
			return false;
		}

		/// <summary>
		/// The old loop fades out and the new one fades in, each with a 10 second argument.
		/// Entering underwater stops the old loop with 0, and leaving underwater starts the new
		/// loop with 0. UnderWater starts no loop of its own here, so it silences the surface
		/// ambience.
		/// </summary>
		private void ChangeAmbientSoundState(PlayerSoundZone zone)
		{
			if (zone == _zone)
			{
				return;
			}
			var differentTime = 10.0f;
			if (zone == PlayerSoundZone.UnderWater)
			{
				differentTime = 0;
			}
			if (_zone == PlayerSoundZone.Beach)
			{
				_soundManager.StopAtmoshere("sea_shore_sounds", differentTime);
			}
			if (_zone == PlayerSoundZone.Forest)
			{
				_soundManager.StopAtmoshere("birds_sounds", differentTime);
			}
			if (_zone == PlayerSoundZone.NightForest)
			{
				_soundManager.StopAtmoshere("night_nature_sounds", differentTime);
			}
			var playDifferentTime = 10.0f;
			if (_zone == PlayerSoundZone.UnderWater)
			{
				playDifferentTime = 0;
			}
			_zone = zone;
			if (_zone == PlayerSoundZone.Beach)
			{
				_soundManager.PlayAtmoshere("sea_shore_sounds", playDifferentTime, 1, true);
			}
			if (_zone == PlayerSoundZone.Forest)
			{
				_soundManager.PlayAtmoshere("birds_sounds", playDifferentTime, 1, true);
			}
			if (_zone == PlayerSoundZone.NightForest)
			{
				_soundManager.PlayAtmoshere("night_nature_sounds", playDifferentTime, 1, true);
			}
		}

		private void OnDestroy()
		{
			_soundManager.StopAtmoshere("sea_shore_sounds", 0);
			_soundManager.StopAtmoshere("birds_sounds", 0);
			_soundManager.StopAtmoshere("night_nature_sounds", 0);
		}
	}
}
