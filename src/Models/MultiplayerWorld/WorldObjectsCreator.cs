/*
 * Creates and removes networked world objects and keeps WorldObjectsPool's ids in step with the
 * multiplayer controller. Local actions change the scene or the pool first and then send a world
 * message; the Incoming methods apply messages from the host. Each create-incoming handler also
 * sets the pool's next free id: the host's CurrentFreeId when one is given, otherwise one above
 * the largest id received. Init must run before any other call, because it stores the GameManager
 * and makes the GroundObjects parent.
 */
using System.Collections.Generic;
using Controllers;
using Controllers.Multiplayer;
using Controllers.World;
using Controllers.World.Base;
using Models.Items;
using Multiplayer.JsonMessages;
using UI;
using UnityEngine;

namespace Models.MultiplayerWorld
{
    public class WorldObjectsCreator : MonoBehaviour
    {
        private GameManager _gameManager;

        private GameObject _groundPlacedRoot;

        /// <summary>
        /// Caches prefabs loaded from Resources by name, so each resource-spawner prefab is loaded
        /// at most once.
        /// </summary>
        private Dictionary<string, GameObject> _prefabsDictionary = new Dictionary<string, GameObject>();

        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;
            _groundPlacedRoot = new GameObject("GroundObjects");
        }

        private MainMultiplayerController MultiplayerController
        {
            get { return _gameManager.MultiplayerManager.MainMultiplayerController; }
        }

        /// <summary>
        /// An itemId of -1 marks a new local item, and the pool then assigns FreeId and advances
        /// it. Any other id is kept as the global id. The message carries the pool's FreeId after
        /// registration, so receivers continue the same numbering.
        /// </summary>
        public void CreateWorldItem(ItemHolder itemHolder, Vector3 position, Vector3 rotation, int itemId = -1)
        {
            GameObject go = null;
            WorldItem itemComponent = null;

            go = GameResourcesManager.InstantiateFromReference(itemHolder.Item.DefaultSpawnPrefab);
            itemComponent = go.GetComponent<WorldItem>();

            itemComponent.Init(_gameManager, itemHolder);

            if (itemId != -1)
            {
                itemComponent.GlobalId = itemId;
            }
            go.transform.position = position;
            go.transform.rotation = Quaternion.Euler(rotation);

            WorldObjectsPool.AddWorldItem(itemComponent, itemId);
            MultiplayerController.SendWorldMessage("JM_CreateWorldItem", new[] { itemComponent }, WorldObjectsPool.FreeId);
        }

        /// <summary>
        /// Each received item goes through CreateWorldItem under its host id, so it is also sent on
        /// as a message. Example: ids 3 and 7 with CurrentFreeId -1 set FreeId to 8. With an empty
        /// list, maxId stays 0 and FreeId becomes 1.
        /// </summary>
        public void CreateWorldItemIncoming(JM_CreateWorldItem message)
        {
            int maxId = 0;
            foreach (var serverItem in message.Items)
            {
                var itemHolder = new ItemHolder(FactoryManager.ItemBasePool.GetItem(serverItem.ItemId),
                    serverItem.ItemAmount, 0, -1f, 0);

                CreateWorldItem(itemHolder, new Vector3(serverItem.PosX, serverItem.PosY, serverItem.PosZ), new Vector3(serverItem.RotX, serverItem.RotY, serverItem.RotZ), serverItem.GlobalItemId);

                if (serverItem.GlobalItemId > maxId)
                {
                    maxId = serverItem.GlobalItemId;
                }
                ConsoleLogger.Instance.ShowLogText("CreateWorldItem");
            }

            if (message.CurrentFreeId != -1)
            {
                WorldObjectsPool.FreeId = message.CurrentFreeId;
            }
            else
            {
                WorldObjectsPool.FreeId = maxId + 1;
            }
        }

        /// <summary>
        /// Removing from the pool destroys each object. Unknown ids are logged by the pool rather
        /// than thrown.
        /// </summary>
        public void RemoveWorldItemIncoming(JM_RemoveWorldItem message)
        {
            foreach (var id in message.ItemIds)
            {
                WorldObjectsPool.RemoveWorldItem(id);
            }
        }

        /// <summary>
        /// Removes the item locally first, then tells the others by its GlobalId.
        /// </summary>
        public void RemoveWorldItem(WorldItem item)
        {
            WorldObjectsPool.RemoveWorldItem(item.GlobalId);
            MultiplayerController.SendWorldMessage("JM_RemoveWorldItem", new[] { item.GlobalId });
        }

        /// <summary>
        /// Instantiates the object under GroundObjects and hands it to GroundPlacedItemsController.
        /// The message pairs the object with its item's first name and sends FreeInteractiveObjId.
        /// The globalId argument is not read here, so a caller that needs a specific id sets
        /// FreeInteractiveObjId beforehand.
        /// </summary>
        public void CreateGroundPlacementObject(ItemGroundPlaced item, Vector3 position, Vector3 rotation, int globalId = -1)
        {
            var go = GameResourcesManager.InstantiateFromReference(item.Prefab, _groundPlacedRoot);
            go.transform.position = position;
            go.transform.rotation = Quaternion.Euler(rotation);
            
            _gameManager.LevelManager.GroundPlacedItemsController.ItemPlaced(item, go);
            MultiplayerController.SendWorldMessage("JM_CreateInteractiveItem", new Dictionary<GameObject, string> { { go, item.Names[0] } }, WorldObjectsPool.FreeInteractiveObjId);
        }

        /// <summary>
        /// Spawns the same way as a ground placement but hands the object to FarmingManager, with
        /// no pool entry and no network message.
        /// </summary>
        public void CreateFarmingObject(Models.Items.ItemGroundPlaced item, Vector3 position, Vector3 rotation, int globalId = -1)
        {
            var go = GameResourcesManager.InstantiateFromReference(item.Prefab, _groundPlacedRoot);
            go.transform.position = position;
            go.transform.rotation = Quaternion.Euler(rotation);

            _gameManager.LevelManager.FarmingManager.ItemPlaced(item, go);
        }

        /// <summary>
        /// Only spawns and positions the object; registering the returned object is up to the
        /// caller.
        /// </summary>
        public GameObject CreateAirdropObject(ItemGroundPlaced item, Vector3 position, Vector3 rotation)
        {
            var go = GameResourcesManager.InstantiateFromReference(item.Prefab, _groundPlacedRoot);
            go.transform.position = position;
            go.transform.rotation = Quaternion.Euler(rotation);

            return go;
        }

        /// <summary>
        /// Each object goes through CreateGroundPlacementObject, so receiving it also sends a
        /// JM_CreateInteractiveItem message. The free-id rule is the same as in
        /// CreateWorldItemIncoming.
        /// </summary>
        public void CreateGroundPlacementObjectIncoming(JM_CreateInteractiveItem message)
        {
            int maxId = 0;
            foreach (var serverItem in message.Items)
            {
                // the placed object takes the pool's free id: make it the host's id
                WorldObjectsPool.FreeInteractiveObjId = serverItem.GlobalItemId;
                CreateGroundPlacementObject(FactoryManager.ItemBasePool.GetItem(serverItem.ItemId) as ItemGroundPlaced,
                    new Vector3(serverItem.PosX, serverItem.PosY, serverItem.PosZ), new Vector3(serverItem.RotX, serverItem.RotY, serverItem.RotZ), serverItem.GlobalItemId);

                if (serverItem.GlobalItemId > maxId)
                {
                    maxId = serverItem.GlobalItemId;
                }
                ConsoleLogger.Instance.ShowLogText("CreateInteractiveItem");
            }

            if (message.CurrentFreeId != -1)
            {
                WorldObjectsPool.FreeInteractiveObjId = message.CurrentFreeId;
            }
            else
            {
                WorldObjectsPool.FreeInteractiveObjId = maxId + 1;
            }
        }

        /// <summary>
        /// Removing from the pool destroys each object's MainGameObject.
        /// </summary>
        public void RemoveGroundPlacementObjectIncoming(JM_RemoveInteractiveItem message)
        {
            foreach (var id in message.ItemIds)
            {
                WorldObjectsPool.RemoveGroundPlacedItem(id);
            }
        }

        public void RemoveGroundPlacementObject(Interactive.IBaseInteractive item)
        {
            WorldObjectsPool.RemoveGroundPlacedItem(item.GlobalId);
            MultiplayerController.SendWorldMessage("JM_RemoveInteractiveItem", new[] { item.GlobalId });
        }

        public void RemoveResourceSpawner(ResourceProducer item)
        {
            // only spawners that came from the host are pooled; the producer destroys itself
            if (WorldObjectsPool.ResourceSpawnersPool != null && WorldObjectsPool.ResourceSpawnersPool.ContainsValue(item))
            {
                WorldObjectsPool.ResourceSpawnersPool.Remove(item.GlobalId);
                MultiplayerController.SendWorldMessage("JM_RemoveResourceSpawner", new[] { item.GlobalId });
            }
        }

        /// <summary>
        /// Prefab names missing from GameResourcesManager.Paths are skipped and don't count toward
        /// maxId. GlobalId is set before AddResourceSpawner, so the pool keeps the host's id rather
        /// than taking FreeResSpawnerId. Init runs after registration.
        /// </summary>
        public void CreateResourceSpawnersIncoming(JM_CreateResourceSpawner message)
        {
            int maxId = 0;
            foreach (var serverItem in message.Items)
            {
                if (!_prefabsDictionary.ContainsKey(serverItem.PrefabName))
                {
                    if (!GameResourcesManager.Paths.ContainsKey(serverItem.PrefabName))
                    {
                        continue;
                    }
                    _prefabsDictionary[serverItem.PrefabName] = Resources.Load<GameObject>(GameResourcesManager.Paths[serverItem.PrefabName]);
                }

                var go = Instantiate(_prefabsDictionary[serverItem.PrefabName], 
                    new Vector3(serverItem.PosX, serverItem.PosY, serverItem.PosZ),
                    Quaternion.Euler(new Vector3(serverItem.RotX, serverItem.RotY, serverItem.RotZ)));
                var itemSpawner = go.GetComponent<ResourceProducer>();
                itemSpawner.GlobalId = serverItem.GlobalItemId;
                WorldObjectsPool.AddResourceSpawner(itemSpawner, itemSpawner.GlobalId);
                itemSpawner.Init(_gameManager);

                if (serverItem.GlobalItemId > maxId)
                {
                    maxId = serverItem.GlobalItemId;
                }
                ConsoleLogger.Instance.ShowLogText("CreateResSpawner");
            }

            if (message.CurrentFreeId != -1)
            {
                WorldObjectsPool.FreeResSpawnerId = message.CurrentFreeId;
            }
            else
            {
                WorldObjectsPool.FreeResSpawnerId = maxId + 1;
            }
        }

        /// <summary>
        /// Removing from the pool skips DestroyObject for spawners already in their destroy state,
        /// but still drops the entry.
        /// </summary>
        public void RemoveResourceSpawnerIncoming(JM_RemoveResourceSpawner message)
        {
            foreach (var id in message.ItemIds)
            {
                WorldObjectsPool.RemoveResourceSpawner(id);
            }
        }
    }
}
