/*
 * Drives the sky's time of day from the game's day-night cycle: Init finds the sky and its child
 * camera, and each frame Update turns the smoothed cycle percentage into an hour.
 */
using ThirdParty.Time_of_Day.Assets.Scripts;
using UnityEngine;

namespace Controllers.World
{
    public class SkyTimeChangeController : MonoBehaviour
    {
        public TOD_Sky SkyController;
		public GameObject SkyboxCamera;
        private WorldController _worldController;
        private float _cyclePercentSmooth;
        private GameManager _gameManager;

        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;
            _worldController = gameManager.LevelManager.WorldController;
            InitSkyController();
        }

        private void InitSkyController()
        {
            // The inspector value is replaced by the first sky found in the scene; SkyboxCamera
            // keeps its assigned object when the sky has no child camera.
            SkyController = FindObjectOfType<TOD_Sky>();
            if (SkyController != null)
            {
				var skyboxCameraCandidate =  SkyController.gameObject.GetComponentInChildren<Camera>();
                if (skyboxCameraCandidate != null)
                {
                    SkyboxCamera = skyboxCameraCandidate.gameObject;
                }
            }
        }


        private void Update()
        {
            if (_worldController != null && SkyController != null)
            {
                _cyclePercentSmooth = _worldController.GameTimeController.GetDayNightCycleSmoothPercent();
                // A cycle value of 0.5 sets the hour to 12.
                SkyController.Cycle.Hour = _cyclePercentSmooth*24;
            }
        }
    }
}
