/*
 * Static registry of networked objects, with one id-keyed dictionary and one next-free-id counter
 * per kind: world items, resource spawners, interactive ground-placed objects and animals. Each
 * dictionary is created lazily on first use, so the methods work before any setup. An add either
 * takes the counter's value and increments it (globalId -1) or stores the given id without moving
 * the counter. The remove methods destroy the object and drop the entry, and log an error for an
 * unknown id. ClearWorld resets three of the four kinds.
 */
using System.Collections.Generic;
using Controllers.Characters;
using Controllers.World;
using Controllers.World.Base;
using Models.Interactive;
using UnityEngine;

namespace Models.MultiplayerWorld
{
    public class WorldObjectsPool
    {
        public static Dictionary<int, WorldItem> WorldItemsPool;
        public static Dictionary<int, ResourceProducer> ResourceSpawnersPool;
        public static Dictionary<int, IBaseInteractive> InteractiveObjectsPool;
        public static Dictionary<int, BasicLifeForm> AnimalsPool;

        /// <summary>
        /// The next id handed out when an add gets -1; WorldObjectsCreator also sets these counters
        /// from host messages.
        /// </summary>
        public static int FreeId;
        public static int FreeResSpawnerId;
        public static int FreeInteractiveObjId;
        public static int FreeAnimalId;

        

        /// <summary>
        /// Example: with FreeId 5 and globalId -1, the item is stored at 5 and FreeId becomes 6. An
        /// explicit id that is already present replaces the old entry without destroying its
        /// object, and the counter is not raised past it.
        /// </summary>
        public static void AddWorldItem(WorldItem item, int globalId = -1)
        {
            if (WorldItemsPool == null)
            {
                WorldItemsPool = new Dictionary<int, WorldItem>();
            }

            if (globalId == -1)
            {
                WorldItemsPool[FreeId] = item;
                item.GlobalId = FreeId;
                FreeId++;
            }
            else
            {
                WorldItemsPool[globalId] = item;
                item.GlobalId = globalId;
            }
        }

        /// <summary>
        /// Destroys the item through its DestroyObject before dropping the key.
        /// </summary>
        public static void RemoveWorldItem(int globalId)
        {
            if (WorldItemsPool == null)
            {
                WorldItemsPool = new Dictionary<int, WorldItem>();
            }

            if (WorldItemsPool.ContainsKey(globalId))
            {
                WorldItemsPool[globalId].DestroyObject();
                WorldItemsPool.Remove(globalId);
            }
            else
            {
                Debug.LogError("World item with ID " + globalId + " not found");
            }
        }

        public static void AddResourceSpawner(ResourceProducer item, int globalId = -1)
        {
            if (ResourceSpawnersPool == null)
            {
                ResourceSpawnersPool = new Dictionary<int, ResourceProducer>();
            }

            if (globalId == -1)
            {
                ResourceSpawnersPool[FreeResSpawnerId] = item;
                item.GlobalId = FreeResSpawnerId;
                FreeResSpawnerId++;
            }
            else
            {
                ResourceSpawnersPool[globalId] = item;
                item.GlobalId = globalId;
            }
        }

        /// <summary>
        /// Spawners in OnDestroyState are only unregistered, not destroyed again.
        /// </summary>
        public static void RemoveResourceSpawner(int globalId)
        {
            if (ResourceSpawnersPool == null)
            {
                ResourceSpawnersPool = new Dictionary<int, ResourceProducer>();
            }

            if (ResourceSpawnersPool.ContainsKey(globalId))
            {
                if (!ResourceSpawnersPool[globalId].OnDestroyState)
                {
                    ResourceSpawnersPool[globalId].DestroyObject();
                }
                ResourceSpawnersPool.Remove(globalId);
            }
            else
            {
                Debug.LogError("World item with ID " + globalId + " not found");
            }
        }

        /// <summary>
        /// Same id rule as AddWorldItem, using FreeInteractiveObjId.
        /// </summary>
        public static void AddGroundPlacedItem(IBaseInteractive item, int globalId = -1)
        {
            if (InteractiveObjectsPool == null)
            {
                InteractiveObjectsPool = new Dictionary<int, IBaseInteractive>();
            }

            if (globalId == -1)
            {
                InteractiveObjectsPool[FreeInteractiveObjId] = item;
                item.GlobalId = FreeInteractiveObjId;
                FreeInteractiveObjId++;
            }
            else
            {
                InteractiveObjectsPool[globalId] = item;
                item.GlobalId = globalId;
            }
        }

        /// <summary>
        /// The GameObject is read before its entry is removed and is then destroyed with Unity's
        /// Object.Destroy.
        /// </summary>
        public static void RemoveGroundPlacedItem(int globalId)
        {
            if (InteractiveObjectsPool == null)
            {
                InteractiveObjectsPool = new Dictionary<int, IBaseInteractive>();
            }

            if (InteractiveObjectsPool.ContainsKey(globalId))
            {
                var go = InteractiveObjectsPool[globalId].MainGameObject;
                InteractiveObjectsPool.Remove(globalId);
                UnityEngine.Object.Destroy(go);
            }
            else
            {
                Debug.LogError("Interactive item with ID " + globalId + " not found");
            }
        }

        /// <summary>
        /// Destroys and clears world items, spawners and animals and sets their counters to 0.
        /// InteractiveObjectsPool and FreeInteractiveObjId are left as they are.
        /// </summary>
        public static void ClearWorld()
        {
            if (WorldItemsPool == null)
            {
                WorldItemsPool = new Dictionary<int, WorldItem>();
            }

            foreach (var workItem in WorldItemsPool)
            {
                workItem.Value.DestroyObject();
            }

            WorldItemsPool.Clear();
            FreeId = 0;

            if (ResourceSpawnersPool == null)
            {
                ResourceSpawnersPool = new Dictionary<int, ResourceProducer>();
            }

            foreach (var workItem in ResourceSpawnersPool)
            {
                workItem.Value.DestroyObject();
            }

            ResourceSpawnersPool.Clear();
            FreeResSpawnerId = 0;

            if (AnimalsPool == null)
            {
                AnimalsPool = new Dictionary<int, BasicLifeForm>();
            }

            foreach (var life in AnimalsPool)
            {
                life.Value.DestroyObject();
            }

            AnimalsPool.Clear();
            FreeAnimalId = 0;
        }

        /// <summary>
        /// Same id rule for animals, except that the id is written to the life form's Id property.
        /// </summary>
        public static void AddLifeForm(BasicLifeForm item, int globalId = -1)
        {
            if (AnimalsPool == null)
            {
                AnimalsPool = new Dictionary<int, BasicLifeForm>();
            }

            if (globalId == -1)
            {
                AnimalsPool[FreeAnimalId] = item;
                item.Id = FreeAnimalId;
                FreeAnimalId++;
            }
            else
            {
                AnimalsPool[globalId] = item;
                item.Id = globalId;
            }
        }
    }
}
