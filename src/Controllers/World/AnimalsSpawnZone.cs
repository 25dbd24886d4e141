/*
 * Manages a habitat zone that rolls fixed animal spawn points once, then spawns or removes animals
 * as the zone is activated and deactivated. Init hides the zone's mesh, derives HabitatId and
 * hands the player to the NavigationZoneApi. InitializeZoneApi builds paths, and when the API
 * reports ready, the zone turns its spawn list into placers. Activation may arrive earlier, since
 * Activated is remembered and applied once placers exist. Each placer holds at most one live
 * animal, tracked in _spawnedAnimals. Deactivation destroys those animals, and reactivation
 * creates fresh ones at the same positions.
 */
using UnityEngine;
using System.Collections.Generic;
using Controllers.Characters;
using Controllers.World.Spawn;
using Controllers.ZoneSystem.ZoneApi;
using Models;
using Models.Items.SpecialItems;

namespace Controllers.World
{
    public class AnimalsSpawnZone : SpawnZone
    {
        public int HabitatId;

        /// <summary>
        /// Each entry gives an animal type, how many rolls to make and the percent chance that each
        /// roll places one.
        /// </summary>
        public List<SerializedAnimalSpawnObject> SpawnList;

        /// <summary>
        /// Spawn points rolled once per zone; they persist across activations, so animals reappear
        /// at the same spots.
        /// </summary>
        [HideInInspector]
        public List<AnimalSpawnPlacer> PlacerObjects = new List<AnimalSpawnPlacer>();

        [HideInInspector]
        public NavigationZoneApi ZoneApi;

        /// <summary>
        /// Maps each placer to its live animal; a missing key means nothing is currently spawned
        /// there.
        /// </summary>
        [HideInInspector]
        private Dictionary<AnimalSpawnPlacer, BasicLifeForm> _spawnedAnimals = new Dictionary<AnimalSpawnPlacer, BasicLifeForm>();

        protected PlayerViewController Player;

        public bool Initialized { get; private set; }

        public bool Activated { get; private set; }
        /// <summary>
        /// Tracks whether the placers currently have animals, so repeated activate or deactivate
        /// calls change nothing.
        /// </summary>
        private bool _animalsSpawned;

        public override void Init(GameManager gameManager)
        {
            GameManager = gameManager;
            Player = GameManager.LevelManager.Player;

            MeshRenderer mr = gameObject.GetComponent<MeshRenderer>();
            if (mr != null)
            {
                mr.enabled = false;
            }
            // Derived from position: x 10.7 and z 3.6 give floor(14.3) = 14, replacing any
            // inspector value.
            HabitatId = Mathf.FloorToInt(transform.position.x + transform.position.z);
            // The zone object must carry a NavigationZoneApi component.
            ZoneApi = GetComponent<NavigationZoneApi>();
            ZoneApi.Initialize(Player);
        }

        private void Update()
        {
        }

        public void InitializeZoneApi()
        {
            ZoneApi.BuildPaths();
            ZoneApi.Initialized += ZoneApiOnInitialized;
        }

        private void ZoneApiOnInitialized()
        {
            Initialized  = true;
            InitializePlacers();
            // Applies an activation that was requested before the API was ready.
            if (Activated)
            {
                ActivateZone();
            }
            // Unsubscribing makes this setup run only once.
            ZoneApi.Initialized -= ZoneApiOnInitialized;
        }

        private void InitializePlacers()
        {
            foreach (var animalItem in SpawnList)
            {
                if (animalItem.SpawnableAnimal == AnimalType.None)
                {
                    continue;
                }
                for (int i = 0; i < animalItem.Amount; i++)
                {
                     // Each of the Amount rolls places an animal when a 0 to 100 roll is at most
                     // Chance, so Amount 4 at Chance 50 gives about 2 placers.
                     if(Random.Range(0f,100f) <= animalItem.Chance)
                     {
                         AnimalSpawnPlacer placer = new AnimalSpawnPlacer();
                         placer.Position =  GetPointInside();
                         placer.IsKilled = false;
                         placer.AnimalToSpawn = animalItem.SpawnableAnimal;
                         placer.SpawnZone = this;
                         PlacerObjects.Add(placer);
                    }
                }
            }
        }

        public void ActivateZone()
        {
            Activated = true;
            // Spawning waits for initialization; ZoneApiOnInitialized calls back here if the zone
            // is still active.
            if (Initialized && !_animalsSpawned)
            {
                SpawnAnimalsInPlacers();
            }
        }

        public void DeactivateZone()
        {
            Activated = false;
            // Before initialization no animals exist, so only the flag changes.
            if (Initialized && _animalsSpawned)
            {
                RemoveAnimalsFromPlacers();
            }
        }

        private void SpawnAnimalsInPlacers()
        {
            _animalsSpawned = true;
            foreach (AnimalSpawnPlacer placer in PlacerObjects)
            {
                EnablePlacer(placer);
            }
        }

        private void RemoveAnimalsFromPlacers()
        {
            _animalsSpawned = false;
            foreach (AnimalSpawnPlacer placer in PlacerObjects)
            {
                DisablePlacer(placer);
            }
        }

        private void EnablePlacer(AnimalSpawnPlacer placer)
        {
            // Skips placers that already have a live animal, which prevents duplicates.
            if (!_spawnedAnimals.ContainsKey(placer))
            {
                _spawnedAnimals[placer] = GetAnimalInstance(placer.AnimalToSpawn);
                _spawnedAnimals[placer].Habitat = this;
                // Habitat is assigned before Init, and the stored position is applied after Init.
                _spawnedAnimals[placer].Init(GameManager);
                _spawnedAnimals[placer].transform.position = placer.Position;
            }
        }

        private void DisablePlacer(AnimalSpawnPlacer placer)
        {
            if (_spawnedAnimals.ContainsKey(placer))
            {
                // Destroys the animal's GameObject and forgets it, so the next activation builds a
                // new one.
                Destroy(_spawnedAnimals[placer].gameObject);
                _spawnedAnimals.Remove(placer);
            }
        }

        protected override void SpawnObjects()
        {
        }

        private Vector3 GetPointInside()
        {
            Vector3 pointInside = ZoneApi.GetSpawnPosition().CachedTransform.position;
            pointInside.y = Terrain.activeTerrain.SampleHeight(pointInside);
            pointInside.y -= .1f; //offset to reduce animal spawn on terrain collision
            return pointInside;
        }

        private BasicLifeForm GetAnimalInstance(AnimalType animalType)
        {
            // Instantiates the template prefab for the type and parents it under the zone's
            // transform.
            AnimalTemplate model = FactoryManager.AnimalTemplatesPool.GetTemplate(animalType);
            var animalObject = GameResourcesManager.InstantiateFromReference(model.AnimalPrefab);
            var animalController = animalObject.GetComponent<BasicLifeForm>();
            animalController.transform.parent = transform;
            return animalController;
        }
    }
}
