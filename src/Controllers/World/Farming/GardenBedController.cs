/*
 * A placeable garden bed with one inventory slot that grows one plant over real time. PlantSeed
 * takes a seed from the slot and calls AddPlantByName, which spawns the plant models and records
 * the planting time. Every two seconds Update calls RefreshGrowTime, which scales the models by
 * the time elapsed; once the grow time has passed, it removes them and puts the harvest in the
 * slot. The bed can be hit and destroyed, which removes it from the FarmingManager, and GetModel
 * captures its state for saving. Init must run before planting or Use.
 */
using System;
using System.Collections.Generic;
using Controllers.ModelsManager;
using Controllers.World.Base;
using Models;
using Models.Interactive;
using Models.Items;
using Models.SaveModels;
using ThirdParty.JSON;
using UI.Farming;
using UI.InventoryControllers;
using UnityEngine;
using WorkWithFiles;

namespace Controllers.World.Farming
{
    public class GardenBedController : MonoBehaviour, IBaseInteractive, IHitable, IDamageable, IInventoryThing
    {
        /// <summary>
        /// A single-slot inventory that holds the seed to plant and, after growth, the harvest.
        /// </summary>
        public InventoryBase MainInventory = new InventoryBase();
        public PlantModel CurrentPlant;
        /// <summary>
        /// Wall-clock time taken from DateTime.Now, so growth is measured in real hours, not game
        /// time.
        /// </summary>
        public DateTime PlantTime;
        public DateTime FinishGrowTime;
        public List<GameObject> PlantPlaces;

        public GameObject PlantPlaceCentral;

        /// <summary>
        /// Set once the harvest has been produced, so it is given only once. It is cleared if
        /// progress is again 1 or below.
        /// </summary>
        public bool IsGrowUpFinished;

        public float StrengthPoints;

        private float _maxHp;

        private GameManager _gameManager;
        private List<GameObject> _plantsGameObjects;
        private GardenBedPanel _gardenBedPanel;
        /// <summary>
        /// Seconds until the next growth check. It starts at 0, so the first Update checks at once.
        /// </summary>
        private float _updateTimer;

        private Outline _outline;

        #region IBaseInteractive

        public bool OneTimeUse { get; set; }
        public GameObject MainGameObject { get; set; }
        public int GlobalId { get; set; }

        #endregion

        #region IInventoryThing

        /// <summary>
        /// A new list on each call, holding the same MainInventory object, so changes made through
        /// it reach the bed.
        /// </summary>
        public List<InventoryBase> GetInventoryList()
        {
            List<InventoryBase> inventoryList = new List<InventoryBase>();
            inventoryList.Add(MainInventory);
            return inventoryList;
        }

        public void SetInventoryList(List<InventoryBase> inventoryList)
        {
            // A null or empty list keeps the current inventory, and any entries after the first
            // are ignored.
            if (inventoryList != null && inventoryList.Count > 0)
            {
                MainInventory = inventoryList[0];
            }
        }

        #endregion

        public string BaseItemName { get; set; }

        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;
            _plantsGameObjects = new List<GameObject>();
            MainGameObject = gameObject;
            _gardenBedPanel = _gameManager.LevelManager.Player.Interface.InventoryPanel.GardenBedPanel;
            // Limits the inventory to the one slot that PlantSeed and RefreshGrowTime use at index
            // 0.
            MainInventory.MaxSlotsAmount = 1;
            MainInventory.Init();
            // Health is reset to 100 on every Init, including for beds restored from a save.
            _maxHp = 100;
            StrengthPoints = _maxHp;
            _outline = GetComponent<Outline>();
            if (_outline == null) Debug.Log("killer--GardenBedController No outline at " + gameObject.name);
        }

        public void AddPlantByName(string plantName, DateTime plantTime)
        {
            PlantTime = plantTime;
            FarmingManager fm = _gameManager.LevelManager.FarmingManager;
            GameObject plantObject = fm.GetPlantByName(plantName);
            // The same plant name selects both the prefab and the template, so it must be a key in
            // PlantTemplates.
            PlantModel plantModel = ModelsData.PlantTemplates[plantName];
            // For example, a HoursToGrow of 2.5 for a plant set at 10:00 gives a finish time of
            // 12:30.
            FinishGrowTime = PlantTime.AddHours(plantModel.HoursToGrow);
            CurrentPlant = plantModel;
            // A single plant uses one model under the central place; any other plant puts one copy
            // under each entry in PlantPlaces.
            if (plantModel.IsSingle)
            {
                GameObject newPlantObject = Instantiate(plantObject);
                newPlantObject.transform.parent = PlantPlaceCentral.transform;
                newPlantObject.transform.localPosition = Vector3.zero;
                newPlantObject.transform.localScale = Vector3.one;
                _plantsGameObjects.Add(newPlantObject);
            }
            else
            {
                foreach (GameObject plantPlace in PlantPlaces)
                {
                    GameObject newPlantObject = Instantiate(plantObject);
                    newPlantObject.transform.parent = plantPlace.transform;
                    newPlantObject.transform.localPosition = Vector3.zero;
                    newPlantObject.transform.localScale = Vector3.one;
                    _plantsGameObjects.Add(newPlantObject);
                }
            }
            // Called at once, so a plant restored from an old save is scaled or harvested straight
            // away.
            RefreshGrowTime();
        }

        public void RefreshGrowTime()
        {
            if (CurrentPlant == null)
            {
                return;
            }
            TimeSpan timeSpan = DateTime.Now.Subtract(PlantTime);
            // Progress is elapsed minutes over grow minutes. For example, 90 minutes into a 2-hour
            // plant gives 90/120 = 0.75, so the scale is three quarters of the way from StartSize
            // to EndSize.
            float progress = (float)(timeSpan.TotalMinutes / (CurrentPlant.HoursToGrow * 60f));
            if (progress <= 1f)
            {
                Vector3 scale = CurrentPlant.StartSize + (CurrentPlant.EndSize - CurrentPlant.StartSize) * progress;
                foreach (GameObject plantObject in _plantsGameObjects)
                {
                    plantObject.transform.localScale = scale;
                }
                if (IsGrowUpFinished)
                {
                    IsGrowUpFinished = false;
                }
            }
            else
            {
                if (!IsGrowUpFinished)
                {
                    _gameManager.LevelManager.Player.PlayerFarmed++;
                    // The harvest holder is built first. Any item already in the slot goes to the
                    // player's inventory, and then the harvest replaces it.
                    ItemHolder slotItem = Models.FactoryManager.ItemHolderFactory.GetItem(CurrentPlant.FinalItemName, CurrentPlant.FinalItemAmount);
                    foreach (GameObject plantObject in _plantsGameObjects)
                    {
                        Destroy(plantObject);
                    }
                    _plantsGameObjects.Clear();
                    // With no plant, later calls return at the top until the next planting.
                    CurrentPlant = null;
                    if (MainInventory.Slots[0] != null)
                    {
                        _gameManager.LevelManager.Player.Inventory.Add(MainInventory.Slots[0]);
                    }
                    MainInventory.Slots[0] = slotItem;
                    MainInventory.NeedsRefresh = true;
                    CurrentPlant = null;
                    IsGrowUpFinished = true;
                }
            }
        }

        #region Base Interactive

        public bool Use(PlayerViewController pvc = null)
        {
            PlayerViewController player = _gameManager.LevelManager.Player;
            InventoryPanel playerInventoryPanel = player.Interface.InventoryPanel;
            // Opens the inventory panel with this bed under "garden_bed_panel", then marks the
            // slot contents as needing a refresh.
            playerInventoryPanel.Show(new Dictionary<string, object>() { { "garden_bed_panel", this } });
            MainInventory.NeedsRefresh = true;
            return true;
        }

        public void PlantSeed()
        {
            ItemHolder seedHolder = MainInventory.Slots[0];
            // Only an ItemSeed with a positive amount plants. Each call uses one seed, and a stack
            // that reaches zero clears the slot.
            if (seedHolder != null && seedHolder.Item is ItemSeed && seedHolder.Amount > 0)
            {
                ItemSeed seedItem = seedHolder.Item as ItemSeed;
                AddPlantByName(seedItem.BasePlant, DateTime.Now);
                seedHolder.Amount--;
                if (seedHolder.Amount <= 0)
                {
                    MainInventory.Slots[0] = null;
                }
                MainInventory.NeedsRefresh = true;
            }
        }

        public bool IsUsing()
        {
            return false;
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

        #endregion

        #region Unity Events

        private void Update()
        {
            _updateTimer -= Time.deltaTime;
            if (_updateTimer <= 0f)
            {
                // Growth is checked every two seconds rather than every frame.
                _updateTimer = 2f;
                RefreshGrowTime();
            }
        }

        #endregion

        #region IHitable

        public void Hit(ItemBase item, float damageCoeff)
        {
            // Damage is the item's DamagePoints times the coefficient. For example, a 25-point
            // item at 2.0 removes 50 of the 100 points.
            StrengthPoints -= item.DamagePoints * damageCoeff;

            if (StrengthPoints <= 0f)
            {
                SelfDestroy();
            }
        }

        public MaterialType GetMaterialType()
        {
            return MaterialType.Meat;
        }

        #endregion

        #region IDamageable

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

        #endregion

        private void SelfDestroy()
        {
            // The bed is unregistered before it is destroyed, so the farming manager will not save
            // it.
            _gameManager.LevelManager.FarmingManager.RemoveGardenBed(this);
            Destroy(gameObject);
        }

        public GardenBedSaveModel GetModel()
        {
            Transform thisTransform = transform;
            GardenBedSaveModel gardenBedSaveModel = new GardenBedSaveModel();
            // An empty plant name in the save marks an empty bed;
            // FarmingManager.RefreshFarmingData checks for exactly this.
            gardenBedSaveModel.CurrentPlant = CurrentPlant == null ? string.Empty : CurrentPlant.PlantName;
            gardenBedSaveModel.StartTime = PlantTime;
            gardenBedSaveModel.BaseItemName= BaseItemName;
            gardenBedSaveModel.Position = thisTransform.position;
            gardenBedSaveModel.Rotation = thisTransform.localEulerAngles;
            gardenBedSaveModel.InventoryList = new InventoryBaseListSaveModel(GetInventoryList());
            return gardenBedSaveModel;
        }
    }

    /// <summary>
    /// The growth template for one plant, read from a JSON object. The plant's name comes from the
    /// caller, not from the JSON.
    /// </summary>
    public class PlantModel
    {
        public string PlantName;
        public string LocalizedPlantName;
        public bool IsSingle;

        public Vector3 StartSize;
        public Vector3 EndSize;

        public float HoursToGrow;

        public string FinalItemName;
        public int FinalItemAmount;

        public PlantModel(JSONObject json, string plantName)
        {
            PlantName = plantName;
            LocalizedPlantName = json.GetField("localized_name").str;
            IsSingle = json.GetField("is_single").b;
            StartSize = MyJsonHelper.GetVector3Field(json, "start_size");
            EndSize = MyJsonHelper.GetVector3Field(json, "end_size");
            HoursToGrow = json.GetField("hours_to_grow").n;
            FinalItemName = json.GetField("final_item_name").str;
            // The amount is read as a JSON number and cast to int, so 2.9 becomes 2.
            FinalItemAmount = (int)json.GetField("final_item_amount").n;
        }
    }
}
