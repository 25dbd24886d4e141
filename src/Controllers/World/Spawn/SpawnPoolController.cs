/*
 * Binds spawn placers to live objects and recycles those objects by kind instead of destroying
 * them. Enabling a placer takes a free resource producer of its type or a free world item of its
 * name, or instantiates a new one from the template or item prefab, and moves it to the placer's
 * position. Disabling parks the object at the origin in a free list; world items are also
 * deactivated and cleared. Initialize must run first, because new objects are parented under the
 * roots it creates.
 */
using System.Collections.Generic;
using Controllers.World.Base;
using Models;
using Models.Items;
using UnityEngine;

namespace Controllers.World.Spawn
{
    public class SpawnPoolController : MonoBehaviour
    {
        private GameManager _gameManager;
        private GameObject _poolObjectsRoot;
        private GameObject _resourceProducersRoot;
        private GameObject _worldItemsRoot;
        private GameObject _animalsRoot;
    
        /// <summary>
        /// Active placer to its current producer; a placer appears here only while enabled.
        /// </summary>
        private Dictionary<ResourceProducerWorldPlacer, BaseWorldObject> _producerPlacers = new Dictionary<ResourceProducerWorldPlacer, BaseWorldObject>();
        /// <summary>
        /// Free producers per type, reused oldest first.
        /// </summary>
        private Dictionary<ResourceProducerType, List<BaseWorldObject>> _freeResourceProducers = new Dictionary<ResourceProducerType, List<BaseWorldObject>>(); 
        
        /// <summary>
        /// Active placer to its world item; the value is null after the item was collected, while
        /// the key stays until the placer is disabled.
        /// </summary>
        private Dictionary<WorldItemSpawnPlacer, WorldItem> _worldItemPlacers = new Dictionary<WorldItemSpawnPlacer, WorldItem>();
        private Dictionary<string, List<WorldItem>> _freeItems = new Dictionary<string, List<WorldItem>>();
    
        public void Initialize(GameManager gameManager)
        {
            _gameManager = gameManager;

            // Creates PoolObjectsRoot with ResourceProducersRoot, WorldItemsRoot and AnimalsRoot
            // as its children, all at the origin.
            _poolObjectsRoot = CreateRootObject("PoolObjectsRoot", null);
            _resourceProducersRoot = CreateRootObject("ResourceProducersRoot", _poolObjectsRoot.transform);
            _worldItemsRoot = CreateRootObject("WorldItemsRoot", _poolObjectsRoot.transform);
            _animalsRoot = CreateRootObject("AnimalsRoot", _poolObjectsRoot.transform);
        }

        private GameObject CreateRootObject(string objName, Transform rootTransform)
        {
            var root = new GameObject(objName);
            root.transform.position = Vector3.zero;
            root.transform.rotation = Quaternion.identity;
            if (rootTransform != null)
            {
                root.transform.parent = rootTransform;
            }
            return root;
        }
    
        #region work_with_ResourceProducers

        public void EnableProducerPlacer(ResourceProducerWorldPlacer producerPlacer)
        {
            // A placer already enabled keeps its producer and only a warning is logged.
            if (!_producerPlacers.ContainsKey(producerPlacer))
            {
                _producerPlacers[producerPlacer] = GetFreeResourceProducer(producerPlacer.ProducerType);
                _producerPlacers[producerPlacer].transform.position = producerPlacer.Position;
            }
            else
            {
                Debug.LogWarning("Producer placer is busy!");
            }
        }

        public void DisableResourceProducer(ResourceProducerWorldPlacer producerPlacer)
        {
            if (_producerPlacers.ContainsKey(producerPlacer))
            {
                // Returns the producer to the free list before the key is removed, since
                // AddFreeResProducer reads the producer through this placer.
                AddFreeResProducer(producerPlacer);
                _producerPlacers.Remove(producerPlacer);
            }
            else
            {
                Debug.LogWarning("Producer placer dont have object inside!");
            }
        }
    
        private void AddFreeResProducer(ResourceProducerWorldPlacer producerPlacer)
        {
            if (_producerPlacers[producerPlacer] != null)
            {
                if (!_freeResourceProducers.ContainsKey(producerPlacer.ProducerType))
                {
                    _freeResourceProducers[producerPlacer.ProducerType] = new List<BaseWorldObject>();
                }
                _freeResourceProducers[producerPlacer.ProducerType].Add(_producerPlacers[producerPlacer]);
                // Producers are parked at the origin but stay active.
                _producerPlacers[producerPlacer].transform.position = Vector3.zero;
            }
        }
    
        private BaseWorldObject GetFreeResourceProducer(ResourceProducerType producerType)
        {
            BaseWorldObject producer;
            if (_freeResourceProducers.ContainsKey(producerType) && _freeResourceProducers[producerType].Count > 0)
            {
                // A reused producer is not initialized again, so it keeps the stock left from
                // earlier hits.
                producer = _freeResourceProducers[producerType][0];
                _freeResourceProducers[producerType].RemoveAt(0);
                return producer;
            }
            var producerTemplate = FactoryManager.ResourceProducerTemplatesPool.GetTemplate(producerType);
            producer = GameResourcesManager.InstantiateFromReference(producerTemplate.DefaultPrefab).GetComponent<BaseWorldObject>();
            // New producers are initialized once here.
            producer.GetComponent<IInitializable>().Init(_gameManager);
            producer.transform.parent = _resourceProducersRoot.transform;
            return producer;
        }
        #endregion
    
    
        #region work_with_WorldItems
    
        public void EnableWorldItemPlacer(WorldItemSpawnPlacer itemPlacer)
        {
            // A collected placer is refused and logs the same warning as a busy one, so collected
            // items do not reappear.
            if (!itemPlacer.IsCollected && !_worldItemPlacers.ContainsKey(itemPlacer))
            {
                _worldItemPlacers[itemPlacer] = GetFreeWorldItem(itemPlacer.ItemName);
                _worldItemPlacers[itemPlacer].transform.position = itemPlacer.Position;
            }
            else
            {
                Debug.LogWarning("Producer placer is busy!");
            }
        }

        public void DisableWorldItemPlacer(WorldItemSpawnPlacer itemPlacer)
        {
            if (_worldItemPlacers.ContainsKey(itemPlacer))
            {
                // Collected placers hold null and have nothing to recycle.
                if (!itemPlacer.IsCollected)
                {
                    AddFreeWorldItem(itemPlacer);
                }
                _worldItemPlacers.Remove(itemPlacer);
            }
            else
            {
                Debug.LogWarning("Producer placer dont have object inside!");
            }
        }
    
        public bool RemoveWorldItem(WorldItem wItem)
        {
            // Linear search for the placer holding this item; returns false when the item did not
            // come from a placer.
            if (_worldItemPlacers.ContainsValue(wItem))
            {
                foreach (var wItemPlacer in _worldItemPlacers)
                {
                    if (wItemPlacer.Value == wItem)
                    {
                        AddFreeWorldItem(wItemPlacer.Key);
                        wItemPlacer.Key.IsCollected = true;
                        // The method returns right after this write, so the changed dictionary is
                        // not enumerated further.
                        _worldItemPlacers[wItemPlacer.Key] = null;
                        return true;
                    }
                }
            }
            return false;
        }
    
        private void AddFreeWorldItem(WorldItemSpawnPlacer itemPlacer)
        {
            // Skips placers whose item is already null after collection.
            if (_worldItemPlacers[itemPlacer] != null)
            {
                if (!_freeItems.ContainsKey(itemPlacer.ItemName))
                {
                    _freeItems[itemPlacer.ItemName] = new List<WorldItem>();
                }
                _freeItems[itemPlacer.ItemName].Add(_worldItemPlacers[itemPlacer]);
                _worldItemPlacers[itemPlacer].transform.position = Vector3.zero;
                // Clears the held item and hides the object so a later reuse starts empty.
                _worldItemPlacers[itemPlacer].ItemHolder = null;
                _worldItemPlacers[itemPlacer].gameObject.SetActive(false);
            }
        }
    
        private WorldItem GetFreeWorldItem(string itemName)
        {
            WorldItem item;
            if (_freeItems.ContainsKey(itemName) && _freeItems[itemName].Count > 0)
            {
                item = _freeItems[itemName][0];
                item.gameObject.SetActive(true);
                // Reactivated items refresh their data before reuse.
                item.RefreshData();
                _freeItems[itemName].RemoveAt(0);
                return item;
            }
            var item_base = FactoryManager.ItemBasePool.GetItem(itemName);
            // Falls back to the default spawn prefab when the item has no prefab set.
            var itemString = !string.IsNullOrEmpty(item_base.Prefab) ? item_base.Prefab : item_base.DefaultSpawnPrefab;
            item = GameResourcesManager.InstantiateFromReference(itemString).GetComponent<WorldItem>();
            item.ItemType = itemName;
            item.Init(_gameManager);
            item.transform.parent = _worldItemsRoot.transform;
            return item;
        }
        #endregion
    
    }
}
