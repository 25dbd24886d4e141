/*
 * A MonoBehaviour for one placed building piece that tracks which child pieces and custom objects
 * sit in its attachment points, takes damage and saves itself. Init must run first: it collects
 * every ConstructionPartPlacer and ConstructionCustomPartPlacer under the object, maps each to
 * null as an empty slot, sets the id and fills hp from the item. The placing methods fill slots
 * and record this object as the child's Parent along with the slot's index, which
 * GetSerializedObject later writes so a load can rebuild the tree. Hit lowers hp, and below zero
 * the piece notifies its parent, destroys its custom children, hands its item back through the
 * player and removes itself from the manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Controllers.World.Base;
using Models.Items;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Models.MapConstructions
{
    public class ConstructionObject : MonoBehaviour, IHitable, IDamageable
    {
        /// <summary>
        /// Maps each structural placer to the piece attached there; a null value means the slot is
        /// free. The keys are fixed in Init.
        /// </summary>
        [SerializeField] private Dictionary<ConstructionPartPlacer, ConstructionObject> _placedObjects;
        private List<ConstructionPartPlacer> _partPlacers;
        /// <summary>
        /// The same slot map for custom objects, keyed by the custom placers found in Init.
        /// </summary>
        private Dictionary<ConstructionCustomPartPlacer, ConstructionCustomObject> _customPlacedObjects;
        private List<ConstructionCustomPartPlacer> _customPartsPlacers;
        private Controllers.ConstructionManager _manager;

        private Items.ItemConstruction _item;
        private string _id;

        private float _maxHp;
        private float _hp;

        public ConstructionObject Parent
        {
            get; set; 
        }

        private bool _initialized = false;

        /// <summary>
        /// Pass a saved id to keep identity across loads; an empty or null id gets a fresh one from
        /// GenerateId. Hp starts full at the item's MaxConditionPoints, so loaders call SetHp
        /// afterwards.
        /// </summary>
        public void Init(Controllers.ConstructionManager manager, Items.ItemConstruction item, string id = "")
        {
            _manager = manager;
            _item = item;  

            _placedObjects = new Dictionary<ConstructionPartPlacer, ConstructionObject>();
            _partPlacers = new List<ConstructionPartPlacer>(GetComponentsInChildren<ConstructionPartPlacer>());
            foreach (var placer in _partPlacers)
            {
                _placedObjects[placer] = null;
            }

            _customPlacedObjects = new Dictionary<ConstructionCustomPartPlacer, ConstructionCustomObject>();
            _customPartsPlacers = new List<ConstructionCustomPartPlacer>(GetComponentsInChildren<ConstructionCustomPartPlacer>());
            foreach (var placer in _customPartsPlacers)
            {
                _customPlacedObjects[placer] = null;
            }

            _id = string.IsNullOrEmpty(id) ? GenerateId() : id;

            _maxHp = _item.MaxConditionPoints;
            _hp = _maxHp;

            _initialized = true;
        }

        public string GetCommonId()
        {
            return _id;
        }

        /// <summary>
        /// Index of this piece's slot in the parent's placer list; it stays 0 for root pieces,
        /// matching what GetSerializedObject writes.
        /// </summary>
        private int IdInParent {get; set; }

        private void Update()
        {
            if (gameObject.name.Contains("1") && _initialized)
            {
                Debug.Log(gameObject.name + "  " + _placedObjects.Count);
            }
        }

        /// <summary>
        /// Only an empty slot accepts a piece; an occupied slot makes the call do nothing. The
        /// placer is deactivated so it no longer offers itself. Example: a placer at index 2 of
        /// _partPlacers gives the child IdInParent 2.
        /// </summary>
        public virtual void Place(ConstructionObject placingObject, ConstructionPartPlacer placer)
        {
            if (_placedObjects[placer] == null)
            {
                _placedObjects[placer] = placingObject;
                placingObject.Parent = this;
                placingObject.IdInParent = _partPlacers.IndexOf(placer);
                placer.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Rebuilds a link by slot index, as stored in ParentPlacerId; an index outside
        /// _partPlacers throws.
        /// </summary>
        public virtual void Place(ConstructionObject placingObject, int partPlacerId)
        {
            var placer = _partPlacers[partPlacerId];
            Place(placingObject, placer);
        }

        /// <summary>
        /// Spawns the custom item's prefab under the placer at local zero with unit scale, and
        /// disables the placer's collider so it can't be targeted again. Parent and slot index are
        /// wired before Init. Occupied slots are ignored.
        /// </summary>
        public virtual void PlaceCustomObject(ItemConstructionCustom customItem, ConstructionCustomPartPlacer placer)
        {
            if (_customPlacedObjects[placer] == null)
            {
                var go = Controllers.GameResourcesManager.InstantiateFromReferenceLocal(
                    customItem.Prefab, placer.gameObject, Vector3.zero, Vector3.one, Quaternion.identity);

                placer.Collider.enabled = false;
                _customPlacedObjects[placer] = go.GetComponent<ConstructionCustomObject>();

                _customPlacedObjects[placer].Parent = this;
                _customPlacedObjects[placer].IdInParent = _customPartsPlacers.IndexOf(placer);

                _customPlacedObjects[placer].Init(_manager, customItem);
            }
        }

        /// <summary>
        /// Load path: each saved entry picks its slot by ParentPlacerId and its item by
        /// BaseItemName from the item pool, keeps the saved Id, and restores Hp after Init, because
        /// Init resets hp to the maximum.
        /// </summary>
        public virtual void PlaceCustomObjects(List<CustomConstructionObjectSaveModel> customObjects)
        {
            foreach (var data in customObjects)
            {
                var placer = _customPartsPlacers[data.ParentPlacerId];

                var customItem = FactoryManager.ItemBasePool.GetItem(data.BaseItemName) as ItemConstructionCustom;

                var go = Controllers.GameResourcesManager.InstantiateFromReferenceLocal(
                    customItem.Prefab, placer.gameObject, Vector3.zero, Vector3.one, Quaternion.identity);

                placer.Collider.enabled = false;
                _customPlacedObjects[placer] = go.GetComponent<ConstructionCustomObject>();

                _customPlacedObjects[placer].Parent = this;
                _customPlacedObjects[placer].IdInParent = data.ParentPlacerId;

                _customPlacedObjects[placer].Init(_manager, customItem, data.Id);
                _customPlacedObjects[placer].SetHp(data.Hp);
            }
        }

        /// <summary>
        /// Also stores the result in _id. The id is the current UTC ticks followed by
        /// Random.Range(0, 1000), which is 0 to 999, appended as text. For example, ticks 5000 and
        /// a roll of 42 give "500042".
        /// </summary>
        public string GenerateId()
        {
            return _id = DateTime.UtcNow.Ticks.ToString() + Random.Range(0, 1000);
        }

        public void ChildWasDestroyed(ConstructionObject child)
        {
            if (_placedObjects.ContainsValue(child))
            {
                foreach (var placer in _placedObjects)
                {
                    if (placer.Value == child)
                    {
                        placer.Key.gameObject.SetActive(false);
                    }
                }
            }
        }

        /// <summary>
        /// Reactivates the placer of each slot that held the child, so that slot is offered again.
        /// </summary>
        public void CustomChildWasDestroyed(ConstructionCustomObject child)
        {
            if (_customPlacedObjects.ContainsValue(child))
            {
                foreach (var placer in _customPlacedObjects)
                {
                    if (placer.Value == child)
                    {
                        placer.Key.gameObject.SetActive(true);
                    }
                }
            }
        }

        /// <summary>
        /// Root pieces save an empty ParentId and placer index 0. Only occupied custom slots are
        /// written, each through its own GetSerializedObject. BaseItemName is the first of the
        /// item's names.
        /// </summary>
        public ConstructionObjectSaveModel GetSerializedObject()
        {
            var transform = this.transform;
            var data = new ConstructionObjectSaveModel();

            data.Position = transform.position;
            data.Rotation = transform.eulerAngles;

            data.Id = _id;
            data.BaseItemName = _item.Names[0];
            data.ParentId = Parent == null ? string.Empty : Parent.GetCommonId();
            data.ParentPlacerId = Parent == null ? 0 : IdInParent;
            data.Hp = GetHp();

            data.CustomObjects = new List<CustomConstructionObjectSaveModel>();
            foreach (var placerObj in _customPlacedObjects)
            {
                if (placerObj.Value != null)
                {
                    data.CustomObjects.Add(placerObj.Value.GetSerializedObject());
                }
            }

            return data;
        }

        /// <summary>
        /// Occupied slots stay hidden or collider-disabled whatever enable is; only free slots
        /// follow enable, so building mode shows just the places where a piece can still go.
        /// </summary>
        public void EnableConstructionMode(bool enable)
        {
            foreach (var placer in _placedObjects)
            {
                placer.Key.gameObject.SetActive(placer.Value == null ? enable : false);
            }

            foreach (var placer in _customPlacedObjects)
            {
                placer.Key.Collider.enabled = placer.Value == null ? enable : false;
            }
        }

        /// <summary>
        /// Order: the parent is told first, the custom children are destroyed, the item is passed
        /// to the player's CreateWorldObjectFromRecipe, the manager erases this object, and the
        /// GameObject is destroyed last.
        /// </summary>
        private void DestroyConstructionObject()
        {
            if (Parent != null)
            {
                Parent.ChildWasDestroyed(this);
            }

            DestroyCustomObjects();
            _manager.GameManager.LevelManager.Player.CreateWorldObjectFromRecipe(_item);

            _manager.EraseObject(this);
            Destroy(gameObject);
        }

        private void DestroyCustomObjects()
        {
            foreach (var obj in _customPlacedObjects.Values)
            {
                if (obj != null)
                {
                    obj.DestroyCustomObject();
                }
            }
        }

        /// <summary>
        /// Damage taken is the item's DamagePoints times the damage factor. For example, 10 × 1.5
        /// lowers hp by 15, so hp 10 becomes -5 and the piece is destroyed. Any item whose names
        /// include "crowbar" forces hp to -1. Hp of exactly 0 survives, because the check is
        /// strictly below zero.
        /// </summary>
        public void Hit(ItemBase item, float damage)
        {
            _hp -= item.DamagePoints * damage;
            if (item.Names.Contains("crowbar"))
            {
                _hp = -1;
            }

            if (_hp < 0)
            {
                DestroyConstructionObject();
            }
        }

        /// <summary>
        /// Returns Wood when the item's first name contains "wood", and Stone for every other
        /// piece.
        /// </summary>
        public MaterialType GetMaterialType()
        {
            if (_item.Names[0].Contains("wood"))
            {
                return MaterialType.Wood;
            }

            return MaterialType.Stone;
        }

        #region IDamageable

        /// <summary>
        /// Sets hp directly, with no clamp to the maximum and no destruction check.
        /// </summary>
        public void SetHp(float hp)
        {
            _hp = hp;
        }

        public float GetHp()
        {
            return _hp;
        }

        public float GetMaxHp()
        {
            return _maxHp;
        }

        public bool NeedShowDamage()
        {
            return true;
        }

        #endregion
    }
}
