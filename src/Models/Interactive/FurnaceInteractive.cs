/*
 * Runs a placeable furnace that burns wood from its source inventory and smelts resources into its
 * destination inventory. Use opens the player's inventory panel with the furnace convert panel and
 * keeps that panel for refreshes, and StartAction and StopAction light and extinguish the furnace.
 * While it burns, Update counts down the fuel time and accumulates energy; at the end of each log
 * it first converts with that energy, then takes the next log, and calls StopAction when no wood
 * remains. The furnace can also be carried, damaged, and saved or restored through its pair of
 * inventories.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Controllers;
using Controllers.World;
using Controllers.World.Base;
using Models.Items;
using UnityEngine;

using UI;
using UI.InventoryControllers;

namespace Models.Interactive
{
    public class FurnaceInteractive : MonoBehaviour, IBaseInteractive, IDamageable
        , IInventoryThing, IMoveable, IStartable, IHitable
    {
        public float StrengthPoints;

        public ParticleSystem SmokeParticles;
        public GameObject Woods;
        public GameObject LightGameObject;

        /// <summary>
        /// Holds fuel and items to smelt. GetInventoryList returns it first, and SetInventoryList
        /// expects it first.
        /// </summary>
        public InventoryBase SourceInventory = new InventoryBase();
        /// <summary>
        /// Receives the converted results placed by PlaceResult.
        /// </summary>
        public InventoryBase DestinationInventory = new InventoryBase();

        private float _maxHp;
        private GameManager _gameManager;
        /// <summary>
        /// Set only in Use. GetSomeFuel, RefreshCooking and PlaceResult call Refresh on it, so
        /// burning relies on Use having run.
        /// </summary>
        private ItemConvertPanel _panel;
        private Transform _oldParentTransform;
        /// <summary>
        /// Seconds of burning since energy was last spent or reset. Each converted unit costs 10.
        /// </summary>
        private float _energyAccumulated;
        /// <summary>
        /// Seconds of fuel left. Each log adds 10, and any remainder kept after StopAction lets
        /// StartAction resume without a new log.
        /// </summary>
        private float _currentBurnOutTime;
        private bool _isBurning;

        private bool _isUsing = false;
        private bool _isInitialized = false;

        private Outline _outline;

        #region Interfaces-----

        public bool OneTimeUse { get; set; }
        public GameObject MainGameObject { get; set; }
        public int GlobalId { get; set; }

        #endregion

        #region SelfMethods-----

        private void Awake()
        {
            MainGameObject = gameObject;
            // The maximum is taken in Awake, before Start runs, from the StrengthPoints value
            // present at that moment.
            _maxHp = StrengthPoints;
        }

        private void Start()
        {
            _gameManager = FindObjectOfType<GameManager>();
            // Four slots per inventory, assigned before Init is called on each.
            SourceInventory.MaxSlotsAmount = 4;
            DestinationInventory.MaxSlotsAmount = 4;
            SourceInventory.Init();
            DestinationInventory.Init();
            LightGameObject.SetActive(false);
            
            // Unlike the campfire, the furnace looks up its outline in Start. A null outline only
            // means the highlight calls do nothing.
            _outline = GetComponent<Outline>();
            if (_outline == null)
            {
                Debug.Log("killer--FurnaceInteractive No outline at " + gameObject.name);
            }

            _isInitialized = true;
        }


        private void Update()
        {
            if (_isBurning)
            {
                var dt = Time.deltaTime;
                _energyAccumulated += dt;
                _currentBurnOutTime -= dt;
                // Conversion and refuelling happen only when a log's 10 s run out. Because energy
                // grows by the same dt that the fuel time shrinks, one log leaves about 10 energy,
                // which is enough for one unit: 10.02 energy converts one unit and leaves 0.02.
                if (_currentBurnOutTime <= 0)
                {
                    // Converting before refuelling spends the energy of the log that just ended. A
                    // negative remainder then carries into the next log; for example, -0.02 plus
                    // 10 leaves 9.98.
                    RefreshCooking();
                    GetSomeFuel();

                    // Still at or below zero means GetSomeFuel found no wood, so the furnace shuts
                    // itself down.
                    if (_currentBurnOutTime <= 0)
                    {
                        StopAction();
                    }
                }
            }
        }

        public void StartAction()
        {
            if (_isBurning) return;

            // Leftover fuel time from an earlier stop is used first. Otherwise a log is taken, and
            // if there is no wood the furnace stays unlit.
            if (_currentBurnOutTime > 0.0f)
            {
                ActivateBurnEffect();
            }
            else
            {
                GetSomeFuel();
            }
        }

        void GetSomeFuel()
        {
            for (int i = 0; i < SourceInventory.Slots.Count; i++)
            {
                var slot = SourceInventory.Slots[i];

                // Takes one unit from the first non-null slot whose item Names contains "wood" and
                // whose amount is positive, then stops searching. A slot that empties is set to
                // null.
                if (slot != null && slot.Item.Names.Contains("wood") && slot.Amount > 0)
                {
                    slot.Amount -= 1;
                    _currentBurnOutTime += 10;
                    if (slot.Amount == 0)
                    {
                        SourceInventory.Slots[i] = null;
                    }
                    _panel.Refresh();
                    ActivateBurnEffect();
                    break;
                }
            }
        }

        void RefreshCooking()
        {
            bool isSomethingCooked = false;
            for (int i = 0; i < SourceInventory.Slots.Count; i++)
            {
                var slot = SourceInventory.Slots[i];

                if (slot != null && slot.Amount > 0)
                {
                    // Every non-null slot holding an ItemResource whose Conversion targets
                    // "furnace" counts as convertible, even when energy is short. While energy
                    // lasts, each such slot in order converts one unit at 10 energy each. For
                    // example, 15 energy with two such slots converts only the first and leaves 5.
                    if (slot.Item is ItemResource)
                    {
                        var item = slot.Item as ItemResource;
                        if (item.Conversion != null)
                        {
                            if (item.Conversion.ConverterType == "furnace")
                            {
                                isSomethingCooked = true;
                                if (_energyAccumulated >= 10)
                                {
                                    _energyAccumulated -= 10;
                                    foreach (var r in item.Conversion.ConvertResult)
                                    {
                                        // Each ConvertResult key and value is passed to the shared
                                        // item holder factory, and the new holder goes to the
                                        // destination inventory.
                                        var newItemHolder = FactoryManager.ItemHolderFactory.GetItem(r.Key, r.Value);
                                        PlaceResult(newItemHolder);
                                    }

                                    slot.Amount -= 1;
                                    if (slot.Amount == 0)
                                    {
                                        SourceInventory.Slots[i] = null;
                                    }

                                    _panel.Refresh();
                                }
                            }
                        }
                        
                    }
                }
            }

            // When nothing is convertible, the energy is dropped, so wood burned on its own never
            // banks energy for items added later.
            if (!isSomethingCooked)
            {
                _energyAccumulated = 0;
            }
        }

        public void StopAction()
        {
            // Stops the burning state and hides the effects. Remaining fuel time and energy are
            // kept for the next StartAction.
            _isBurning = false;
            SmokeParticles.Stop();
            Woods.SetActive(false);
            LightGameObject.SetActive(false);
        }

        void ActivateBurnEffect()
        {
            _isBurning = true;
            SmokeParticles.Play();
            Woods.SetActive(true);
            LightGameObject.SetActive(true);
        }

        private void PlaceResult(ItemHolder itemHolder)
        {
            DestinationInventory.Add(itemHolder);
            _panel.Refresh();
        }

        #endregion

        public bool Use(PlayerViewController pvc = null)
        {
            var player = _gameManager.LevelManager.Player;
            var panel = player.Interface.InventoryPanel;
            // The inventory panel is told which convert panel to show, and this object is passed
            // to it as the startable object.
            panel.Show(new Dictionary<string, object>()
            {
                {"item_convert_panel", "FurnacePanel"},
                {"startable_object", this}
            });
            // Picks the convert panel named "FurnacePanel". If more than one matches, the last
            // match is kept.
            foreach (var p in player.Interface.InventoryPanel.ConvertPanels)
            {
                if (p.PanelName == "FurnacePanel")
                {
                    _panel = p;
                }
            }

            _panel.SetInventories(SourceInventory, DestinationInventory);
            SourceInventory.NeedsRefresh = true;
            DestinationInventory.NeedsRefresh = true;
            return true;
        }

        /// <summary>
        /// Always returns false.
        /// </summary>
        public bool IsUsing()
        {
            _isUsing = false;
            return _isUsing;
        }

        public void EnableInteractiveView()
        {
            if (_outline != null)
            {
                _outline.enabled = true;
            }
        }

        public void DisableInteractiveView()
        {
            if (_outline != null)
            {
                _outline.enabled = false;
            }
        }

        public void Hit(Models.Items.ItemBase item, float damageCoeff)
        {
            // DamagePoints times damageCoeff is subtracted. At zero or below, the furnace is
            // removed through the world objects creator.
            StrengthPoints -= item.DamagePoints * damageCoeff;
            if (StrengthPoints <= 0)
            {
                SelfDestroy();
            }
        }

        public MaterialType GetMaterialType()
        {
            return MaterialType.Stone;
        }

        public float GetHp()
        {
            return StrengthPoints;
        }

        public bool NeedShowDamage()
        {
            return true;
        }

        public void SetHp(float newHp)
        {
            StrengthPoints = newHp;
        }

        public float GetMaxHp()
        {
            return _maxHp;
        }


        public List<InventoryBase> GetInventoryList()
        {
            var inventoryList = new List<InventoryBase>();
            inventoryList.Add(SourceInventory);
            inventoryList.Add(DestinationInventory);
            return inventoryList;
        }

        public void SetInventoryList(List<InventoryBase> inventoryList)
        {
            // A null or empty list leaves the current inventories in place. Otherwise, the first
            // two entries replace the source and destination inventories.
            if (inventoryList != null && inventoryList.Count > 0)
            {
                SourceInventory = inventoryList[0];
                DestinationInventory = inventoryList[1];
            }
        }

        void SelfDestroy()
        {
            _gameManager.LevelManager.WorldObjectsCreator.RemoveGroundPlacementObject(this);
        }

        public bool Grab(PlayerViewController player)
        {
            _oldParentTransform = transform.parent;
            // Reparenting keeps the world position, so the local pose is zeroed to snap the
            // furnace onto the carry point, and the kinematic body holds it there while carried.
            transform.parent = player.CarryObjectPoint.transform;

            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;
            GetComponent<Rigidbody>().isKinematic = true;

            return true;
        }

        public bool Place()
        {
            // Relies on Grab having stored _oldParentTransform. The furnace stays where it was
            // carried, and physics resumes from there.
            transform.parent = _oldParentTransform;
            GetComponent<Rigidbody>().isKinematic = false;

            return true;
        }
    }
}
