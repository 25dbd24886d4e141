/*
 * Tracks the garden beds in the current scene and caches plant and garden-bed prefabs by name.
 * RefreshFarmingData rebuilds beds from the scene's save model: each bed is instantiated at its
 * saved position and rotation, initialized, and given its saved inventories and any growing plant.
 * Beds the player places arrive through ItemPlaced. GetItemsToSerialize turns the tracked beds
 * back into save models, and a bed removes itself through RemoveGardenBed when it is destroyed.
 * Init must run first, because it creates the caches and the list.
 */
using System.Collections.Generic;
using Controllers.World.Base;
using Models;
using Models.Interactive;
using Models.Items;
using Models.MultiplayerWorld;
using Models.SaveModels;
using UnityEngine;

namespace Controllers.World.Farming
{
    public class FarmingManager : MonoBehaviour
    {
        private GameManager _gameManager;
        /// <summary>
        /// Prefab caches keyed by name. A name is stored only after a successful load, so a failed
        /// load is tried again on the next call.
        /// </summary>
        private Dictionary<string, GameObject> _plantPrefabs;
        private Dictionary<string, GameObject> _gardenBedPrefabs;

        /// <summary>
        /// The beds to save. Entries can turn into destroyed Unity objects, which
        /// GetItemsToSerialize skips.
        /// </summary>
        private List<GardenBedController> _gardenBeds;

        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;
            _plantPrefabs = new Dictionary<string, GameObject>();
            _gardenBedPrefabs = new Dictionary<string, GameObject>();
            _gardenBeds = new List<GardenBedController>();
        }

        public void RefreshFarmingData()
        {
            var saveLoadManager = _gameManager.DataManager.SaveLoadManager;
            var sceneName = _gameManager.LevelManager.CurrentScene;
            // A scene with no saved entry restores no beds.
            if (saveLoadManager.GameWorldModel.AllScenesSaveModel.ScenesData.ContainsKey(sceneName))
            {
                SceneSaveModel sceneSaveModel = saveLoadManager.GameWorldModel.AllScenesSaveModel.ScenesData[sceneName];
                foreach (GardenBedSaveModel gardenBedSaveModel in sceneSaveModel.GardenBeds)
                {
                    GardenBedController gardenBed = PlaceGardenBed(gardenBedSaveModel.Position, gardenBedSaveModel.Rotation, gardenBedSaveModel.BaseItemName);
                    // Init must come before AddPlantByName, which uses the game manager and the
                    // plant list that Init creates. It also comes before SetInventoryList, so the
                    // loaded inventory replaces the one Init prepared.
                    gardenBed.Init(_gameManager);
                    IInventoryThing iInventoryThing = gardenBed.GetComponent<IInventoryThing>();
                    if (gardenBedSaveModel.InventoryList != null && iInventoryThing != null)
                    {
                        List<InventoryBase> inventories = new List<InventoryBase>();
                        foreach (InventoryBaseSaveModel inventoryBaseSaveModel in gardenBedSaveModel.InventoryList.InventoryList)
                        {
                            inventories.Add(inventoryBaseSaveModel.BuildInventoryBase());
                        }
                        iInventoryThing.SetInventoryList(inventories);
                    }
                    if (!string.IsNullOrEmpty(gardenBedSaveModel.CurrentPlant))
                    {
                        // An empty plant name means the bed was saved empty. The saved start time
                        // is passed on, so growth continues from the original planting time.
                        gardenBed.AddPlantByName(gardenBedSaveModel.CurrentPlant, gardenBedSaveModel.StartTime);
                    }
                    gardenBed.BaseItemName = gardenBedSaveModel.BaseItemName;
                    _gardenBeds.Add(gardenBed);
                }
            }
        }

        public void ItemPlaced(ItemBase item, GameObject go)
        {
            var gardenBed = go.GetComponent<GardenBedController>();
            gardenBed.Init(_gameManager);
            gardenBed.BaseItemName = item.Names[0];
            _gardenBeds.Add(gardenBed);
            var baseInteractiveItem = go.GetComponent<IBaseInteractive>();
            if (baseInteractiveItem != null)
            {
                // The bed is also registered with the world object pool as a ground-placed item.
                WorldObjectsPool.AddGroundPlacedItem(baseInteractiveItem, -1);
            }
        }

        public GardenBedController PlaceGardenBed(Vector3 position, Vector3 rotation, string gardenBedPrefabName)
        {
            GameObject gardenBedPrefab = GetGardenBedByName(gardenBedPrefabName);
            GameObject gardenBedObject = Instantiate(gardenBedPrefab);
            gardenBedObject.transform.position = position;
            gardenBedObject.transform.localEulerAngles = rotation;
            return gardenBedObject.GetComponent<GardenBedController>();
        }

        public void RemoveGardenBed(GardenBedController gardenBed)
        {
            if (_gardenBeds.Contains(gardenBed)) _gardenBeds.Remove(gardenBed);
        }

        /// <summary>
        /// Returns the cached prefab if there is one; otherwise loads it through the resource
        /// manager and caches it, returning null when the load fails.
        /// </summary>
        public GameObject GetPlantByName(string plantName)
        {
            if (_plantPrefabs.ContainsKey(plantName))
            {
                return _plantPrefabs[plantName];
            }
            else
            {
                GameObject plantObject = GameResourcesManager.LoadPrefabFromReference(plantName);
                if (plantObject != null)
                {
                    _plantPrefabs[plantName] = plantObject;
                    return plantObject;
                }
                return null;
            }
        }

        public GameObject GetGardenBedByName(string gardenBedName)
        {
            if (_gardenBedPrefabs.ContainsKey(gardenBedName))
            {
                return _gardenBedPrefabs[gardenBedName];
            }
            else
            {
                // The bed name is first looked up as an ItemFarming item, whose Prefab field names
                // the prefab to load.
                var itemGarden = FactoryManager.ItemBasePool.GetItem(gardenBedName) as ItemFarming;
                GameObject gardenBedObject = GameResourcesManager.LoadPrefabFromReference(itemGarden.Prefab);
                if (gardenBedObject != null)
                {
                    _gardenBedPrefabs[gardenBedName] = gardenBedObject;
                    return gardenBedObject;
                }
                return null;
            }
        }

        public List<GardenBedSaveModel> GetItemsToSerialize()
        {
            List<GardenBedSaveModel> gardenBeds = new List<GardenBedSaveModel>();
            foreach (GardenBedController gardenBed in _gardenBeds)
            {
                // A destroyed bed compares equal to null in Unity and is left out of the save.
                if (gardenBed == null) continue;
                gardenBeds.Add(gardenBed.GetModel());
            }
            return gardenBeds;
        }
    }
}
