/*
 * Flies an airplane model along the world z axis past its placed position, plays a flyover sound
 * partway through and drops a supply box at the midpoint. Init fixes the flight length, speed,
 * trigger fractions and light mode. StartFlight moves the plane half the flight length behind its
 * placed position and shows the model. Update then advances it each frame and fires the sound and
 * the drop once each as the travelled fraction reaches them. At half the length ahead, the plane
 * is hidden and returned to its placed position. The box gets water, food, one random seed type
 * and one luck-scaled bonus.
 */
using System;
using System.Collections.Generic;
using Models;
using Models.Items;
using UnityEngine;

namespace Controllers.World.Airplanes
{
    public class PassingAirplane : MonoBehaviour
    {
        public GameObject AirplaneModel;

        public AirplaneLightsController LightsController; 

        private GameManager _gameManager;

        private Transform _cachedTransform;
        private Vector3 _initPosition;
        private Vector3 _startFlightPosition;
        /// <summary>
        /// Total path length in world units; the path is centred on _initPosition.z.
        /// </summary>
        private float _flightDistance;
        private float _flightDistancePassed;
        private float _flightSpeed;
        /// <summary>
        /// Fractions of _flightDistance at which the flyover sound and the drop fire.
        /// </summary>
        private float _soundPlayDistancePart;
        private float _dropPointDistancePart;
        /// <summary>
        /// Set by PlaySound and MakeDrop, so Update fires each of them only once a flight;
        /// StartFlight clears them.
        /// </summary>
        private bool _soundPlayPointPassed;
        private bool _dropPointPassed;
        private int _maxRewardLevel;

        public bool InFlight { get; private set; }

        private void Awake()
        {
            // Hides the model until StartFlight shows it.
            if (AirplaneModel.activeSelf)
            {
                AirplaneModel.SetActive(false);
            }
        }

        public void Init(GameManager gameManager, bool isNight = true)
        {
            _gameManager = gameManager;
            _cachedTransform = transform;
            _initPosition = _cachedTransform.position;
            // At 6000 units and 200 units per second, a flight lasts 30 seconds; the sound fires
            // at 35% (2100 units, about 10.5 s) and the drop at 50% (3000 units, 15 s), where the
            // plane passes its placed z.
            _flightDistance = 6000f;
            _flightSpeed = 200f;
            _soundPlayDistancePart = 0.35f;
            _dropPointDistancePart = 0.5f;
            LightsController.SetMode(isNight);
        }

        /// <summary>
        /// Init must have run first, because this uses the cached transform and the initial
        /// position; maxRewardLevel selects the bonus range used later in SetReward.
        /// </summary>
        public void StartFlight(int maxRewardLevel = 0)
        {
            _maxRewardLevel = maxRewardLevel;
            // Starts 3000 units behind the placed position on z, with x and y unchanged.
            _cachedTransform.position = new Vector3(_initPosition.x, _initPosition.y, _initPosition.z - _flightDistance / 2 );
            _startFlightPosition = _cachedTransform.position;
            _flightDistancePassed = 0f;
            _soundPlayPointPassed = false;
            _dropPointPassed = false;
            AirplaneModel.SetActive(true);
            InFlight = true;
        }

        private void Update()
        {
            if (InFlight)
            {
                Vector3 position = _cachedTransform.position;
                // The fraction uses the distance covered before this frame's step, so a trigger
                // fires on the frame after its threshold is crossed.
                var distancePart = _flightDistancePassed / _flightDistance;
                if (distancePart >= _soundPlayDistancePart && !_soundPlayPointPassed)
                {
                    PlaySound();
                }
                if (distancePart >= _dropPointDistancePart && !_dropPointPassed)
                {
                    MakeDrop();
                }
                // The plane moves only along +z at _flightSpeed per second until it is 3000 units
                // past its placed position.
                if (position.z < _initPosition.z + _flightDistance / 2)
                {
                    float flightDistanceStep = _flightSpeed*Time.deltaTime;
                    _flightDistancePassed += flightDistanceStep;
                    position.z += flightDistanceStep;
                    _cachedTransform.position = position;
                }
                else
                {
                    // Ending the flight hides the model and puts the plane back where it was
                    // placed, ready for the next StartFlight.
                    AirplaneModel.SetActive(false);
                    InFlight = false;
                    _cachedTransform.position = _initPosition;
                }
            }
        }

        private void PlaySound()
        {
            _gameManager.SoundManager.PlayAtmosphereFx("airplane_pass");
            _soundPlayPointPassed = true;
        }

        private void MakeDrop()
        {
            // The box is created at the plane's position at the moment the drop fraction is
            // reached.
            var dropBoxObj = _gameManager.LevelManager.WorldObjectsCreator.CreateAirdropObject(FactoryManager.ItemBasePool.GetItem("airdrop_box") as ItemGroundPlaced, transform.position, Vector3.zero);
            var dropbox = dropBoxObj.GetComponent<InventoryBox>();
            // Only a box with an InventoryBox component gets loot and luck points; the drop is
            // marked as passed either way, so it is not retried.
            if (dropbox != null)
            {
                SetReward(dropbox);
                dropbox.OpeningLuckPointsReward = 1.25f;
            }
            _dropPointPassed = true;
        }

        private void SetReward(InventoryBox dropBox)
        {
            // Slot count, contents and name are all assigned before dropBox.Init is called at the
            // end.
            dropBox.MaxSlots = 8;
            dropBox.InitialItems = new Dictionary<string, int>();
            // Integer Random.Range excludes its upper bound, so the box holds 1 to 7 water bottles
            // and 2 to 3 fish cans.
            dropBox.InitialItems["water_bottle"] = UnityEngine.Random.Range(1, 8);
            dropBox.InitialItems["canned_food_fish"] = UnityEngine.Random.Range(2, 4);

            // Luck progress scales every bonus count as 1 plus twice the progress: a progress of 0
            // gives 1, 0.5 gives 2 and 1 gives 3.
            float luckMultipier = 1f + _gameManager.LevelManager.Player.PlayerStatsManager.UpgradableStats["Luck"].GetProgressToMax() * 2f;
            
            // One roll from 0 to 69 picks exactly one of seven seed types, each with a 10 in 70
            // chance; its count is the ceiling of a float between 1 and 2 times the multiplier, so
            // nearly always 2 at multiplier 1 and 2 to 4 at multiplier 2.
            int rand = UnityEngine.Random.Range(0, 70);
            if (rand < 10)
            {
                dropBox.InitialItems["seed_corn"] = Mathf.CeilToInt(UnityEngine.Random.Range(1f * luckMultipier, 2f * luckMultipier));
            }
            if (rand >= 10 && rand < 20)
            {
                dropBox.InitialItems["seed_aubergine"] = Mathf.CeilToInt(UnityEngine.Random.Range(1f * luckMultipier, 2f * luckMultipier));
            }
            if (rand >= 20 && rand < 30)
            {
                dropBox.InitialItems["seed_carrot"] = Mathf.CeilToInt(UnityEngine.Random.Range(1f * luckMultipier, 2f * luckMultipier));
            }
            if (rand >= 30 && rand < 40)
            {
                dropBox.InitialItems["seed_chilli"] = Mathf.CeilToInt(UnityEngine.Random.Range(1f * luckMultipier, 2f * luckMultipier));
            }
            if (rand >= 40 && rand < 50)
            {
                dropBox.InitialItems["seed_cucumber"] = Mathf.CeilToInt(UnityEngine.Random.Range(1f * luckMultipier, 2f * luckMultipier));
            }
            if (rand >= 50 && rand < 60)
            {
                dropBox.InitialItems["seed_lettuce"] = Mathf.CeilToInt(UnityEngine.Random.Range(1f * luckMultipier, 2f * luckMultipier));
            }
            if (rand >= 60 && rand < 70)
            {
                dropBox.InitialItems["seed_onion"] = Mathf.CeilToInt(UnityEngine.Random.Range(1f * luckMultipier, 2f * luckMultipier));
            }
            int itemVariation = 0;

            // Levels 1 to 5 pick a bonus from 0 to level minus 1, and any other level, including
            // the default 0, keeps 0; level 3 gives ammo, metal fragments or wood planks with
            // equal odds, and level 1 always gives ammo.
            if (_maxRewardLevel > 0 && _maxRewardLevel <= 5)
            {
                itemVariation = UnityEngine.Random.Range(0, _maxRewardLevel);
            }
            if (itemVariation == 0)
            {
                // Ammo is the ceiling of 6 to 12 times luck, so 6 to 12 rounds at multiplier 1 and
                // 9 to 18 at 1.5.
                dropBox.InitialItems["ammo_colt"] = Mathf.CeilToInt(UnityEngine.Random.Range(6f*luckMultipier, 12f * luckMultipier));
            }
            if (itemVariation == 1)
            {
                dropBox.InitialItems["metal_fragment"] = Mathf.CeilToInt(UnityEngine.Random.Range(6f * luckMultipier, 12f * luckMultipier));
            }
            if (itemVariation == 2)
            {
                dropBox.InitialItems["wood_plank"] = Mathf.CeilToInt(UnityEngine.Random.Range(6f * luckMultipier, 12f * luckMultipier));
            }
            if (itemVariation == 3)
            {
                dropBox.InitialItems["glass_fragment"] = Mathf.CeilToInt(UnityEngine.Random.Range(40f * luckMultipier, 80f * luckMultipier));
            }
            if (itemVariation == 4)
            {
                dropBox.InitialItems["gunpowder"] = Mathf.CeilToInt(UnityEngine.Random.Range(14f * luckMultipier, 38f * luckMultipier));
                // A single glass wall rounded up with luck: 1 at multiplier 1, 2 at 1.5 and 3 at
                // 3.
                dropBox.InitialItems["glass_wall"] = Mathf.CeilToInt(1f * luckMultipier);
            }
            if (itemVariation == 5)
            {
                dropBox.InitialItems["metal_fragment"] = Mathf.CeilToInt(UnityEngine.Random.Range(20, 60) * luckMultipier);
            }

            dropBox.Name = "Air Drop";
            dropBox.Init(_gameManager);
            dropBox.Undestroyable = true;
        }
    }
}
