/*
 * Main inventory view: it builds SlotsCount slots, binds them to an inventory and, while shown,
 * coordinates the equipment slots, drop area, craft panel and optional side panels chosen by show
 * parameters. Init builds the slots and, when a DropPlace is assigned, initializes the four
 * equipment slots and the sub-panels. SetInventory must then bind the slots, or Refresh does
 * nothing. Show switches the HUD to inventory mode and locks quickslot selection and movement, and
 * Close undoes these. Each frame, the bound inventory's NeedsRefresh flag triggers a redraw, and
 * the panel destroys itself if the player dies while it is showing.
 */
using System.Collections.Generic;
using Controllers;
using Controllers.World.Base;
using Controllers.World.Farming;
using Models;
using Models.Interactive;
using Models.Items;
using NGUI.Scripts;
using NGUI.Scripts.Internal;
using NGUI.Scripts.Interaction;
using NGUI.Scripts.UI;
using UI.Craft;
using UI.Farming;
using UI.HUD;
using UnityEngine;

namespace UI.InventoryControllers
{
    public class InventoryPanel : UIView
    {
        public CraftPanel CraftPanel;
        public InventoryBoxPanel InventoryBoxPanel;
        public GardenBedPanel GardenBedPanel;
        public UiSelectedSlotItemInfoWidget SelectedItemInfoWidget;
        
        public GameObject MoveToInvPanelPrefab;
        public GameObject SlotItemPrefab;
        public int SlotsCount;
        
        public List<InventorySlotController> Slots;
        public UIGrid SlotsGrid;

        public DropPlaceController DropPlace;
		
        public EquipmentSlotController HatSlot;
        public EquipmentSlotController VestSlot;
        public EquipmentSlotController PantsSlot;
        public EquipmentSlotController BootsSlot;

        private InventoryBase _inventory;
        private PlayerViewController _player;
        public List<ItemConvertPanel> ConvertPanels = new List<ItemConvertPanel>();

        public override void Init(GameManager gameManager)
        {
            Debug.Log("killer--InventorPanel--Init");
            base.Init(gameManager);
            MyGameManagerController.GetInstance();
            _player = gameManager.LevelManager.Player;
            SelectedItemInfoWidget.Initialize(gameManager);
            Hideable = true;
            CenterSideSingle = true;

            InitSlots();

            // Without a DropPlace, only the slots are built; the equipment slots and sub-panels
            // are left uninitialized.
            if(DropPlace != null)
            {
                DropPlace.Init(gameManager);
                var player = gameManager.LevelManager.Player;

                // Equipment slots get id -1. WearPoint is set after Init but before UpdateView, so
                // the view reads the right equipment field.
                HatSlot.Init(gameManager, player.Inventory, -1);
                HatSlot.WearPoint = WearPoint.Head;
                HatSlot.UpdateView();

                VestSlot.Init(gameManager, player.Inventory, -1);
                VestSlot.WearPoint = WearPoint.Body;
                VestSlot.UpdateView();

                PantsSlot.Init(gameManager, player.Inventory, -1);
                PantsSlot.WearPoint = WearPoint.Legs;
                PantsSlot.UpdateView();

                BootsSlot.Init(gameManager, player.Inventory, -1);
                BootsSlot.WearPoint = WearPoint.Feet;
                BootsSlot.UpdateView();

                CraftPanel.Init(gameManager);
                InventoryBoxPanel.Init(gameManager);
                GardenBedPanel.Init(gameManager);
                ConvertPanels.ForEach(panel => panel.Init(gameManager));
            }
        }

        protected virtual void InitSlots()
        {
            Slots = new List<InventorySlotController>();
			
            for (var i = 0; i < SlotsCount; ++i)
            {
                // Instantiates the slot prefab as a child of the grid.
                var go = NGUITools.AddChild(SlotsGrid.gameObject, SlotItemPrefab);
                go.name = "Slot_" + i;
                var slot = go.GetComponent<InventorySlotController>();
                Slots.Add(slot);
            }
            
            SlotsGrid.Reposition();
        }

        public void SetInventory(InventoryBase inventory)
        {
            _inventory = inventory;
            
            for (var i = 0; i < Slots.Count; ++i)
            {
                // Binds slot i to index i of the inventory.
                Slots[i].Init(GameManager, inventory, i);
            }
        }

        public override bool Show(Dictionary<string, object> showParams)
        {
            base.Show(showParams);
			
            _player.Interface.MainHud.SwitchHudMode(MainHudMode.Inventory);
            _player.Interface.QuickslotsPanel.SetLockSelection(true);
            _player.MoveController.Locked = true;
            // Flags the player's inventory so that it is redrawn on the next update.
            _player.Inventory.NeedsRefresh = true;

            // The box panel is enabled only when "inventory_box_panel" is true and
            // "inventory_box_data" is present. If the flag is true without data, the box panel's
            // state is left as it was. The flag's value must be a bool for the cast.
            if (ShowParams.ContainsKey("inventory_box_panel") && (bool)ShowParams["inventory_box_panel"])
            {
                if (ShowParams.ContainsKey("inventory_box_data"))
                {
                    EnableNeededPanel(InventoryBoxPanel.gameObject);

                    InventoryBoxPanel.Init(GameManager);
                    InventoryBoxPanel.SetInventory(ShowParams["inventory_box_data"] as InventoryBase);
                }
            }
            else
            {
                InventoryBoxPanel.gameObject.SetActive(false);
            }

            // The key's presence alone enables the garden bed panel, and its value is passed as
            // the GardenBedController.
            GardenBedPanel.gameObject.SetActive(ShowParams.ContainsKey("garden_bed_panel"));
            if (ShowParams.ContainsKey("garden_bed_panel"))
                GardenBedPanel.SetGardenBed(ShowParams["garden_bed_panel"] as GardenBedController);

            foreach (var panel in ConvertPanels)
            {
                // A convert panel is active only when "item_convert_panel" equals its PanelName;
                // that panel then receives "startable_object" as its converter, and all others are
                // hidden.
                panel.gameObject.SetActive(ShowParams.ContainsKey("item_convert_panel") && (string) ShowParams["item_convert_panel"] == panel.PanelName);
                if (panel.gameObject.activeSelf)
                    panel.SetConverterObject(ShowParams["startable_object"] as IStartable);
            }

            // Always reports success.
            return true;
        }

        private void EnableNeededPanel(GameObject panelGo)
        {
            // Activates the box panel only when it is the requested panel.
            InventoryBoxPanel.gameObject.SetActive(InventoryBoxPanel.gameObject == panelGo);
        }

        public virtual void Refresh()
        {
            if (_inventory == null)
                return;
            
            for (var i = 0; i < Slots.Count; ++i)
            {
                // A holder with an amount of 0 is removed, so the slot shows as empty.
                if (Slots[i].ItemHolder != null && Slots[i].ItemHolder.Amount == 0)
                {
                    Slots[i].ItemHolder = null;
                }

                Slots[i].UpdateView();
            }
        }

        public void Close()
        {
            _player.Interface.QuickslotsPanel.SetLockSelection(false); 
            // When this is the player's main inventory panel, the previous HUD mode is restored
            // before hiding; other instances are only hidden.
            if(GameManager.LevelManager.Player.Interface.InventoryPanel==this)
            {
                _player.Interface.MainHud.SwitchToPreviousHudMode();
                _player.Interface.InventoryPanel.Hide();
            } else
            {
                Hide();
            }
      
            _player.PlayerEquipmentController.UpdateItem();

            // Movement is unlocked last, after the equipment has been updated.
            _player.MoveController.Locked = false;
        }
        
        private void Update()
        {
            OnUpdate();
        }

        protected virtual void OnUpdate()
        {
            if (_inventory != null && _inventory.NeedsRefresh)
            {
                _inventory.NeedsRefresh = false;
                Refresh();
            }
            
            // If the player dies while the panel is showing, IsShowing is cleared and the panel's
            // GameObject is destroyed.
            if (GameManager.LevelManager.Player.IsDead && IsShowing)
            {
                IsShowing = false;
                Destroy(gameObject);
            }
        }
    }
}
