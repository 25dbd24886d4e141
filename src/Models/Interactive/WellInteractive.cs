/*
 * A well that converts items and raises the player's thirst stat. Use opens the inventory panel
 * with the WellPanel convert panel, binds it to a one-slot source and a one-slot destination
 * inventory, and keeps that panel. StartAction turns one unit of the source item into its
 * conversion results when the item's converter type is "well", and StopAction passes a fixed value
 * to the thirst stat. Hits wear down StrengthPoints, and any item named Crowbar removes the well
 * at once. Start must run before Use, StopAction or Hit, because they read the GameManager it
 * finds, and Use must run before a conversion refreshes the stored panel.
 */
using System;
using System.Collections.Generic;
using Controllers;
using Controllers.World.Base;
using Models.Items;
using UI.InventoryControllers;
using UnityEngine;

namespace Models.Interactive
{
    public class WellInteractive : MonoBehaviour, IBaseInteractive, Controllers.World.Base.IHitable, IInventoryThing, IStartable, Controllers.World.Base.IDamageable
    {
        private GameManager _gameManager;

        /// <summary>
        /// Slot limits and Init are applied to these only in Start; SetInventoryList swaps in other
        /// objects.
        /// </summary>
        public InventoryBase SourceInventory = new InventoryBase();
        public InventoryBase DestinationInventory = new InventoryBase();
        /// <summary>
        /// Set by Use to the panel named WellPanel; null until Use has run.
        /// </summary>
        private ItemConvertPanel _panel;

        private bool _isUsing;

        private Outline _outline;

        public bool OneTimeUse { get; set; }
        public GameObject MainGameObject { get; set; }
        public int GlobalId { get; set; }
        public float StrengthPoints { get; set; }

        private void Awake()
        {
            MainGameObject = this.gameObject;
            // Starting durability; Hit subtracts from it and SetHp replaces it.
            StrengthPoints = 300;
        }

        private void Start()
        {
            _gameManager = UnityEngine.Object.FindObjectOfType<GameManager>();

            // Each side holds a single stack, which is why StartAction reads only Slots[0].
            SourceInventory.MaxSlotsAmount = 1;
            DestinationInventory.MaxSlotsAmount = 1;
            SourceInventory.Init();
            DestinationInventory.Init();

            _outline = GetComponent<Outline>();
            if (_outline == null)
            {
                Debug.Log("killer--WellInteractive No outline at " + gameObject.name);
            }
        }

        public void StartAction()
        {
            // An empty source slot means nothing to convert.
            if (SourceInventory.Slots[0] == null)
            {
                return;
            }
            var fromHolder = SourceInventory.Slots[0];

            ItemResource fromInstance = fromHolder.Item as ItemResource;

            // Only resources whose conversion names the "well" converter are processed; anything
            // else is left in place and the panel is not refreshed.
            if (fromInstance != null && fromInstance.Conversion != null && fromInstance.Conversion.ConverterType == "well")
            {
                // Each ConvertResult entry is an output item id and its count, and each is added
                // to the destination as a new holder.
                foreach (var resultKvp in fromInstance.Conversion.ConvertResult)
                {
                    PlaceResult(FactoryManager.ItemHolderFactory.GetItem(resultKvp.Key, resultKvp.Value));
                }

                // One input unit is used per call, however many outputs were made: a stack of 3
                // becomes 2, and a stack of 1 empties the slot to null.
                fromHolder.Amount -= 1;
                if (fromHolder.Amount == 0)
                {
                    SourceInventory.Slots[0] = null;
                }

                _panel.Refresh();
            }
        }

        public void StopAction()
        {
            // Passes 1000 to the thirst stat each time the action stops, whether or not anything
            // was converted.
            _gameManager.LevelManager.Player.PlayerStatsManager.Thirst.UpdateStat(1000.0f);
        }
        
        private void PlaceResult(ItemHolder itemHolder)
        {
            // The panel is refreshed after each output, so a conversion with two outputs refreshes
            // twice before the last refresh in StartAction.
            DestinationInventory.Add(itemHolder);
            _panel.Refresh();
        }

        public bool Use(PlayerViewController pvc = null)
        {
            var player = _gameManager.LevelManager.Player;
			var inventoryPanel = player.Interface.InventoryPanel;

            var parameters = new Dictionary<string, object>();
            // These keys tell the inventory panel which convert panel to show and which object to
            // start; the lookup below depends on the same "WellPanel" name.
            parameters.Add("item_convert_panel", "WellPanel");
            parameters.Add("startable_object", this);
			inventoryPanel.Show(parameters);
            // If several panels share the name, the last one found is kept.
            foreach (var panel in player.Interface.InventoryPanel.ConvertPanels)
            {
                if (panel.PanelName == "WellPanel")
                {
                    _panel = panel;
                }
            }
            
            _panel.SetInventories(SourceInventory,DestinationInventory);
			// Both inventories are flagged so the panel redraws them with the well's contents.
			SourceInventory.NeedsRefresh = true;
			DestinationInventory.NeedsRefresh = true;
			
            return true;
        }

        public bool IsUsing()
        {
            // Always reports that the well is not in use.
            _isUsing = false;
            return _isUsing;
        }

        public void EnableInteractiveView()
        {
            if(_outline != null)
                _outline.enabled = true;
        }

        public void DisableInteractiveView()
        {
            if (_outline != null)
                _outline.enabled = false;
        }

        public void Hit(ItemBase item, float damageCoeff)
        {
            // Example: at 300 strength, a 50-damage hit at coefficient 1 leaves 250.
            StrengthPoints -= item.DamagePoints * damageCoeff;

            // Any item whose Names list holds "Crowbar" sets strength below zero, so the removal
            // below happens on this hit.
            if (item.Names.Contains("Crowbar"))
            {
                StrengthPoints = -1;
            }

            if (StrengthPoints <= 0.0f)
            {
                _gameManager.LevelManager.WorldObjectsCreator.RemoveGroundPlacementObject(this);
            }
        }

        public Controllers.World.Base.MaterialType GetMaterialType()
        {
            return Controllers.World.Base.MaterialType.Stone;
        }

        public float GetHp()
        {
            // never show hp for well
            return 0;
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
            // Returns 0 like GetHp, even though Hit and SetHp track StrengthPoints.
            return 0;
        }

        /// <summary>
        /// Give inventories (Used in saving/loading)
        /// </summary>
        public List<InventoryBase> GetInventoryList()
        {
            List<InventoryBase> retVal = new List<InventoryBase>();
            // Order matters: SetInventoryList reads index 0 as the source and index 1 as the
            // destination.
            retVal.Add(SourceInventory);
            retVal.Add(DestinationInventory);
            return retVal;
        }

        /// <summary>
        /// Used in saving/loading
        /// </summary>
        public void SetInventoryList(List<InventoryBase> inventoryList)
        {
            if (inventoryList != null && inventoryList.Count > 0)
            {
                // Replaces the inventory objects themselves; a panel bound earlier keeps the old
                // ones until Use binds it again.
                SourceInventory = inventoryList[0];
                DestinationInventory = inventoryList[1];
            }
        }
    }
}
