/*
 * Runs a placeable campfire that burns wood from its source inventory and cooks food into its
 * destination inventory. Use opens the player's inventory panel with the campfire convert panel,
 * binds both inventories to that panel and keeps it for later refreshes. StartAction lights the
 * fire and StopAction puts it out. While the fire burns, Update counts down the fuel time and
 * accumulates cooking energy; when a log runs out, it first cooks with the energy gathered, then
 * takes the next log, and goes out if no wood is left.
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
    public class CampFireInteractive : MonoBehaviour, IBaseInteractive, IHitable, IDamageable
        , IInventoryThing, IMoveable, IStartable
    {
        public float StrengthPoints;

        public ParticleSystem SmokeParticles;
        public GameObject LightGameObject;
        public AudioSource AudioSource;
        public GameObject CampFirePanelPrefab;

        /// <summary>
        /// Holds fuel and raw food. GetInventoryList returns it first, and SetInventoryList expects
        /// it first.
        /// </summary>
        public InventoryBase SourceInventory = new InventoryBase();
        /// <summary>
        /// Receives the cooked results placed by PlaceResult.
        /// </summary>
        public InventoryBase DestinationInventory = new InventoryBase();

        private float _maxHp;
        private Transform _oldParentTransform;

        private GameManager _gameManager;
        /// <summary>
        /// Set only in Use. GetSomeFuel, RefreshCooking and PlaceResult all call Refresh on it, so
        /// burning and cooking rely on Use having run.
        /// </summary>
        private ItemConvertPanel _panel;

        /// <summary>
        /// Seconds of burning since energy was last spent or reset. Each cooked unit costs 20.
        /// </summary>
        private float _energyAccumulated;
        /// <summary>
        /// Seconds of fuel left. Each log adds 10, and any amount still above zero after StopAction
        /// lets StartAction resume without taking a new log.
        /// </summary>
        private float _currentBurnOutTime;
        private bool _isBurning;

        private bool _isUsing = false;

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
            _outline = GetComponent<Outline>();
            if (_outline == null)
            {
                Debug.Log("killer--CampFireInteractive No outline at " + gameObject.name);
            }
        }

        private void Start()
        {
            _gameManager = FindObjectOfType<GameManager>();
            // Both inventories get two slots, assigned before Init is called on each.
            SourceInventory.MaxSlotsAmount = 2;
            DestinationInventory.MaxSlotsAmount = 2;
            SourceInventory.Init();
            DestinationInventory.Init();
            LightGameObject.SetActive(false);

            // The maximum is whatever StrengthPoints holds when Start runs, such as a value set in
            // the Inspector.
            _maxHp = StrengthPoints;
        }


        private void Update()
        {
            if (_isBurning)
            {
                var dt = Time.deltaTime;
                _energyAccumulated += dt;
                _currentBurnOutTime -= dt;
                // Cooking and refuelling happen only when the fuel time crosses zero, that is, at
                // the end of each log. Trace: one log gives 10 s, so energy is about 10 when it
                // ends, below the 20 needed, and nothing cooks. After the second log, energy is
                // about 20 and one food unit is cooked, which works out to one unit per two logs.
                if (_currentBurnOutTime <= 0)
                {
                    // Cooking runs before refuelling, so it spends the energy from the log that
                    // just burned out.
                    RefreshCooking();
                    // Any overshoot below zero carries into the new log; for example, -0.02 plus
                    // 10 leaves 9.98 seconds.
                    GetSomeFuel();

                    // A value still at or below zero means GetSomeFuel found no wood, so the fire
                    // goes out.
                    if (_currentBurnOutTime <= 0)
                    {
                        _isBurning = false;
                        SmokeParticles.Stop();
                        LightGameObject.SetActive(false);
                        AudioSource.Stop();
                    }
                }
            }
        }

        public void StartAction()
        {
            if (_isBurning) return;

            // Leftover fuel time from an earlier stop is used first, with no log taken. With
            // nothing left, a log is taken, and if no wood is found the fire stays unlit.
            if (_currentBurnOutTime > 0.0f)
            {
                ActivateBurnEffect();
            }
            else
            {
                GetSomeFuel();
            }
        }

        public void StopAction()
        {
            // Only stops the fire and its effects. _currentBurnOutTime and _energyAccumulated are
            // kept for the next StartAction.
            _isBurning = false;
            SmokeParticles.Stop();
            LightGameObject.SetActive(false);
            AudioSource.Stop();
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
                    // Every log taken also unlocks the Firemage achievement through the social
                    // manager.
                    _gameManager.DataManager.SocialManager.AchievementsController.Unlock(AchievementType.Firemage);
                    break;
                }
            }
        }

        void ActivateBurnEffect()
        {
            _isBurning = true;
            SmokeParticles.Play();
            LightGameObject.SetActive(true);
            AudioSource.Play();
        }

        void RefreshCooking()
        {
            bool isSomethingCooked = false;
            for (int i = 0; i < SourceInventory.Slots.Count; i++)
            {
                var slot = SourceInventory.Slots[i];

                if (slot != null && slot.Amount > 0)
                {
                    // Every non-null slot holding an ItemFood whose Conversion targets "campfire"
                    // counts as cookable, even when energy is short. While energy lasts, each such
                    // slot in order converts one unit. For example, with 25 energy and two
                    // cookable slots, only the first converts, leaving 5.
                    if (slot.Item is ItemFood)
                    {
                        var item = slot.Item as ItemFood;
                        if (item.Conversion != null)
                        {
                            if (item.Conversion.ConverterType == "campfire")
                            {
                                isSomethingCooked = true;
                                if (_energyAccumulated >= 20)
                                {
                                    _energyAccumulated -= 20;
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

            // When nothing is cookable, the energy is dropped, so wood burned on its own never
            // banks energy for food added later.
            if (!isSomethingCooked)
            {
                _energyAccumulated = 0;
            }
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
                {"item_convert_panel", "CampfirePanel"},
                {"startable_object", this}
            });
            // Picks the convert panel named "CampfirePanel". If more than one matches, the last
            // match is kept.
            foreach (var p in player.Interface.InventoryPanel.ConvertPanels)
            {
                if (p.PanelName == "CampfirePanel")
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
            // Same damage rule as the other hitable objects: DamagePoints times damageCoeff is
            // subtracted, and at zero or below the campfire is removed.
            StrengthPoints -= item.DamagePoints * damageCoeff;
            if (StrengthPoints <= 0)
            {
                SelfDestroy();
            }
        }

        public MaterialType GetMaterialType()
        {
            return MaterialType.Wood;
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
            // Order matters: source first, destination second, matching what SetInventoryList
            // reads.
            var inventoryList = new List<InventoryBase>();
            inventoryList.Add(SourceInventory);
            inventoryList.Add(DestinationInventory);
            return inventoryList;
        }

        public void SetInventoryList(List<InventoryBase> inventoryList)
        {
            // A null or empty list leaves the current inventories in place. Otherwise, the first
            // two entries replace both inventory references.
            if (inventoryList != null && inventoryList.Count > 0)
            {
                SourceInventory = inventoryList[0];
                DestinationInventory = inventoryList[1];
            }
        }

        public bool Grab(PlayerViewController player)
        {
            _oldParentTransform = transform.parent;
            // Reparenting keeps the world position, so the local pose is zeroed to snap the
            // campfire onto the carry point, and the kinematic body keeps physics from moving it
            // while held.
            transform.parent = player.CarryObjectPoint.transform;

            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;
            GetComponent<Rigidbody>().isKinematic = true;

            return true;
        }

        public bool Place()
        {
            // Relies on Grab having stored _oldParentTransform. The campfire stays where it was
            // carried, and physics resumes from there.
            transform.parent = _oldParentTransform;
            GetComponent<Rigidbody>().isKinematic = false;

            return true;
        }

        void SelfDestroy()
        {
            // Removal goes through the world objects creator, using the GameManager found in
            // Start.
            _gameManager.LevelManager.WorldObjectsCreator.RemoveGroundPlacementObject(this);
        }
    }
}
