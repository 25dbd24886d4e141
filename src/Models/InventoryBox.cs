/*
 * A world container that holds an inventory, opens it in the interactive HUD, can be carried, and
 * breaks when hit enough. Its inventory comes from Init, which Start runs when SelfInit is set;
 * otherwise Init needs an outside call with the GameManager. Use, destruction and GetInventoryList
 * all read that inventory. Destruction drops every filled slot into the world at the box's
 * position, then asks the world creator to remove the box. Saving and loading go through
 * GetInventoryList and SetInventoryList, and Grab and Place parent the box to the player's carry
 * point and back.
 */
using Controllers;
using Controllers.World.Base;
using Models.Items;
using UnityEngine;
using System.Collections.Generic;
using Controllers.LockedData;
using Models.Interactive;
using UI.HUD.raft;

namespace Models
{
	public class InventoryBox : MonoBehaviour,IHitable, IInventoryThing, IMoveable,IBaseInteractive, IDamageable
	{
		public bool IsFounded;
		public float OpeningLuckPointsReward;
		
		public string Name;
		public int MaxSlots;
		public Dictionary<string, int> InitialItems;
		public bool SelfInit;
		/// <summary>
		/// Current durability; Start copies its starting value into _maxHp, so hits and SetHp
		/// change only the current value.
		/// </summary>
		public float StrengthPoints;
		public bool Undestroyable;
		public bool Unmoveable;
    	
    	/// <summary>
    	/// Parent saved by Grab and restored by Place.
    	/// </summary>
    	private Transform _oldParentTransform;

        protected GameManager _gameManager;
        private float _maxHp;

        protected InventoryBase _inventory;
        private bool _initialized;

        private Outline _outline;

        public bool OneTimeUse { get; set; }
        public GameObject MainGameObject { get; set; }
        public int GlobalId { get; set; }

        private void Awake()
        {
            MainGameObject = this.gameObject;
        }

		private void Start()
		{
			if(SelfInit)
			{
				FindGameManager();
				Init(_gameManager);
			}

		    // Captured in Start so GetMaxHp keeps the inspector value, for example 100, while hits
		    // lower StrengthPoints.
		    _maxHp = StrengthPoints;

		    _outline = GetComponent<Outline>();
		    if (_outline == null)
		    {
		        Debug.Log("killer--InventoryBox No outline at " + gameObject.name);
		    }
		}
		
		public bool Use(PlayerViewController pvc = null)
		{
            // The HUD is put into box mode and given this inventory before its Init, so it shows
            // the box rather than a shop.
            var hudPanel = _gameManager.DisplayManager.ShowView("InteractiveHUDPanel") as InteractiveHudPanel;
            hudPanel.AsShop = false;
            hudPanel.ShowInventoryBox = true;
            hudPanel.BoxInventory = _inventory;
            hudPanel.Init(_gameManager);
			// Flags the inventory so the HUD redraws it.
			_inventory.NeedsRefresh = true;
			
			return true;
		}
		
		public bool IsUsing()
		{
			return false;
		}

        public void EnableInteractiveView()
        {
            if (_outline != null)
                _outline.enabled = true;
        }

        public void DisableInteractiveView()
        {
            if (_outline != null)
                _outline.enabled = false;
        }
		
		#region MODEL METHODS
		private void FindGameManager()
		{
			_gameManager = FindObjectOfType<GameManager>();
		}
		
		public virtual void Init(GameManager gameManager)
		{
			// Repeated calls are ignored, so an outside Init and a SelfInit in Start do not
			// rebuild the inventory.
			if(_initialized)
			{
				return;
			}

			_gameManager = gameManager;
			if(string.IsNullOrEmpty(Name))
			{
				// An empty or null name falls back to "Box".
				Name = "Box";
			}
						
			SpawnInventory();

			_initialized = true;
		}

		public void SpawnInventory(bool forced = false)
		{
			// Without forced, an existing inventory is kept, including one set by
			// SetInventoryList; forced replaces it and drops its contents.
			if (_inventory == null || forced)
			{
				_inventory = new Inventory();
				_inventory.MaxSlotsAmount = MaxSlots;
				_inventory.Init();
                if (InitialItems != null)
                {
                    foreach (var item in InitialItems)
                    {
                        // Each InitialItems entry is an item id and amount, turned into a holder
                        // by the factory.
                        _inventory.Add(FactoryManager.ItemHolderFactory.GetItem(item.Key, item.Value));
                    }
                }
			}
		}

        public InventoryBase GetInventory()
		{
			return _inventory;
		}
		#endregion
            
        #region HitableImplementation

        public void Hit(ItemBase item, float damageCoeff)
        {
	        // Undestroyable boxes ignore hits entirely, so StrengthPoints never changes.
	        if (Undestroyable)
	        {
		        return;
	        }

            // Example: 50 strength hit by 20 damage at coefficient 3 drops to -10, and the box is
            // destroyed.
            StrengthPoints -= item.DamagePoints * damageCoeff;
            if (StrengthPoints <= 0.0f)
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
            return this.StrengthPoints;
        }

        public bool NeedShowDamage()
        {
            return true;
        }

        public void SetHp(float newHp)
        {
            this.StrengthPoints = newHp;
        }

        public float GetMaxHp()
        {
            return _maxHp;
        }

        #endregion

        private void SelfDestroy()
        {
	        if (Undestroyable)
	        {
		        return;
	        }
	        
	        // Looks up the GameManager if Init never set it.
	        if (_gameManager == null)
	        {
		        FindGameManager();
	        }
	
	        var pos = this.gameObject.transform.position;
	        // Each occupied slot becomes a world item at the box's position, with Vector3.zero as
	        // the last argument, before the box itself is removed.
	        foreach (var invThing in this._inventory.Slots)
	        {
		        if (invThing != null && invThing.Item != null)
		        {
			        this._gameManager.LevelManager.WorldObjectsCreator.CreateWorldItem(invThing, pos, Vector3.zero);
		        }
	        }

	        _gameManager.LevelManager.WorldObjectsCreator.RemoveGroundPlacementObject(this);
        }

        /// <summary>
        /// Give inventories (Used in saving/loading)
        /// </summary>
        public List<InventoryBase> GetInventoryList()
        {
            List<InventoryBase> retVal = new List<InventoryBase> ();
			// Syncs the slot limit with MaxSlots before the inventory is handed out for saving.
			_inventory.MaxSlotsAmount = MaxSlots;
            retVal.Add(_inventory);
            return retVal;
        }

        /// <summary>
        /// Used in saving/loading
        /// </summary>
        public void SetInventoryList(List<InventoryBase> inventoryList)
        {
            // Only the first inventory in the list is used.
            if (inventoryList != null && inventoryList.Count > 0)
                 _inventory = inventoryList[0];
        }

		#region Move

        public bool Grab(PlayerViewController player)
        {
			// Unmoveable boxes refuse to be grabbed.
			if(Unmoveable)
				return false;
        
	        _oldParentTransform = transform.parent;
            // The box sits at zero local offset and rotation under the carry point and is made
            // kinematic, so physics does not pull it away while carried.
            transform.parent = player.CarryObjectPoint.transform;
            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;
            GetComponent<Rigidbody>().isKinematic = true;

            return true;
        }

        public bool Place()
        {
			// Unmoveable boxes report success without moving, since Grab never moved them.
			if(Unmoveable)
				return true;
        
	        // Restores the parent saved by Grab and hands the box back to physics at its carried
	        // position.
	        transform.parent = _oldParentTransform;
            GetComponent<Rigidbody>().isKinematic = false;

            return true;    
        }

			#endregion
    }
}
