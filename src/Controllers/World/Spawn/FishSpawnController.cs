/*
 * Keeps a pool of three fish objects and, every five seconds, releases far-away or freed fish and
 * moves at most one free fish into water just ahead of the player. The dictionary maps each fish
 * object to whether it is currently placed in the world. While the player holds a raft fishing
 * rod, each frame it also picks the closest live placed fish to the rod as NearFish. Update does
 * nothing until Initialize has run.
 */
using System.Collections.Generic;
using Controllers.World.Underwater;
using Models.PlayerItems.ItemControllers;
using UnityEngine;

namespace Controllers.World.Spawn
{
    public class FishSpawnController : MonoBehaviour
    {
        public GameObject FishPrefab;
        /// <summary>
        /// Null when no live placed fish is within the distance limit of the rod.
        /// </summary>
        public FishController NearFish {
            get;
            set;
        }

        private GameManager _gameManager;
        /// <summary>
        /// Starts at zero, so the first refresh runs on the first initialized frame.
        /// </summary>
        private float _updateTimer;

        private Dictionary<GameObject, bool> _fishPool;
        private bool _initialized;


        public void Initialize(GameManager gameManager)
        {
            _gameManager = gameManager;
            CreateFishPool();
            _initialized = true;
        }

        private void CreateFishPool()
        {
            _fishPool = new Dictionary<GameObject, bool>();
            for (int i = 0; i < 3; ++i)
            {
                var fishObject = Instantiate(FishPrefab, Vector3.zero, Quaternion.identity);
                _fishPool.Add(fishObject, false);
                var fish = fishObject.GetComponent<FishController>();
                fish.Initialize(_gameManager);
            }
        }

        private void Update()
        {
            if (!_initialized)
            {
                return;
            }
            if (_updateTimer > 0)
            {
                _updateTimer -= Time.deltaTime;
            } else
            {
                UpdateSpawnedFish();
                _updateTimer = 5f;
            }

            var player = _gameManager.LevelManager.Player;
            if (player != null && player.PlayerEquipmentController != null && player.PlayerEquipmentController.GetCurrentItemController () is RaftFishingRodController) {
                UpdateDistToFishingRod ();
            }
        }

        private void UpdateDistToFishingRod()
        {
            // A starting threshold of 10000 squared units means fish 100 or more units from the
            // rod are never chosen.
            float sqrDistance = 10000;
            NearFish = null;
            foreach (var fish in _fishPool)
            {
                var fishController = fish.Key.GetComponent<FishController>();
                if (fishController.IsDead || !fish.Value)
                {
                    continue;
                }
                if (fishController.SqrDistToFishingRod < sqrDistance)
                {
                    sqrDistance = fishController.SqrDistToFishingRod;
                    NearFish = fishController;
                }
            }
        }

        private void UpdateSpawnedFish()
        {
            // Destroyed fish are replaced before classification so the loop below never reads a
            // destroyed object.
            CheckFish();
            List<GameObject> readyToSpawnFish = new List<GameObject>();
            List<GameObject> readyToBePoolFish = new List<GameObject>();
            foreach (var fish in _fishPool)
            {
                var fishController = fish.Key.GetComponent<FishController>();
                if (fishController.NeedToBeFree)
                {
                    readyToBePoolFish.Add(fish.Key);
                    continue;
                }
                if (fishController.IsDead)
                {
                    continue;
                }
                // An unplaced fish is a spawn candidate; a placed fish more than 30 units from the
                // player is both released and offered for spawning, so it can be moved straight
                // back near the player.
                if (!fish.Value)
                {
                    readyToSpawnFish.Add(fish.Key);
                    continue;
                }

                if (fishController.IsFarFromPlayer())
                {
                    readyToSpawnFish.Add(fish.Key);
                    readyToBePoolFish.Add(fish.Key);
                }
            }
            if (readyToBePoolFish.Count > 0)
            {
                // Released fish are reset to idle and alive, so their own Update parks them at the
                // origin.
                foreach (var fish in readyToBePoolFish)
                {
                    _fishPool[fish] = false;
                    var fishController = fish.GetComponent<FishController>();
                    fishController.SetBusy(false);
                    fishController.NeedToBeFree = false;
                    fishController.IsDead = false;
                }
            }
            if (readyToSpawnFish.Count > 0)
            {
                var player = _gameManager.LevelManager.Player;
                var playerPos = player.CachedTransform.position;
                var fishPos = playerPos + player.CachedTransform.forward * 3f;
                fishPos.y += 5;
                Ray ray = new Ray(fishPos, Vector3.down);
                RaycastHit hit;
                // The ray starts 3 units ahead of and 5 above the player and reaches 10 units
                // down; the fish goes half a unit below the hit only when the first collider hit
                // carries a WaterVolumeController, otherwise no fish spawns this round.
                if (Physics.Raycast(ray, out hit, 10f) && hit.collider != null) {
					var volumeController = hit.collider.GetComponent<WaterVolumeController> ();
					if (volumeController != null) {
						readyToSpawnFish[0].GetComponent<FishController>().SetBusy(true);
						var pos = hit.point;
						pos.y -= 0.5f;
						readyToSpawnFish[0].transform.position = pos;
						_fishPool[readyToSpawnFish[0]] = true;
					}
                }
            }
        }

        private void CheckFish()
        {
            List<GameObject> readyToDestroy = new List<GameObject>();
            foreach (var fish in _fishPool)
            {
                // A destroyed GameObject compares equal to null under Unity's overloaded equality,
                // which is how removed fish are detected.
                if (fish.Key == null)
                {
                    readyToDestroy.Add(fish.Key);
                }
            }
            if (readyToDestroy.Count > 0)
            {
                foreach (var fish in readyToDestroy)
                {
                    _fishPool.Remove(fish);
                    var fishObject = Instantiate(FishPrefab, Vector3.zero, Quaternion.identity);
                    _fishPool.Add(fishObject, false);
                    var fishC = fishObject.GetComponent<FishController>();
                    fishC.Initialize(_gameManager);
                }
            }
        }
    }
}
