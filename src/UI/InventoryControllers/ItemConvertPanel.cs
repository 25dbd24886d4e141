/*
 * Panel for a converter object: the base inventory-box panel shows the input inventory, and this
 * class adds a second grid of slots bound to an output inventory plus start and stop buttons. The
 * buttons forward to the IStartable set by SetConverterObject, so that call must come before
 * either button is clicked. SetInventories binds both inventories and rebuilds the output slots to
 * the output inventory's MaxSlotsAmount. Each update, a NeedsRefresh flag on the output inventory
 * triggers a redraw that also empties slots whose holder reached zero.
 */
using System;
using System.Collections.Generic;
using Controllers;
using Controllers.World.Base;
using Models.Interactive;
using Models.Items;
using NGUI.Scripts.Interaction;
using NGUI.Scripts.Internal;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UI.InventoryControllers
{
    public class ItemConvertPanel : InventoryBoxPanel
    {
        public int SecondInventorySlotsCount;
        public List<InventorySlotController> SecondInventorySlots;
        public UIGrid SecondInventorySlotsGrid;
        public InventoryBase OutputInventory;
        public GameObject StartConvertButton;
        public GameObject StopConvertButton;
        public string PanelName;

        /// <summary>
        /// The converter the buttons act on; set only through SetConverterObject.
        /// </summary>
        private IStartable _currentObject;

        public override void Init(GameManager gameManager)
        {
            base.Init(gameManager);
            // Handlers are added with +=, so each further Init call adds another call per click.
            UIEventListener.Get(StartConvertButton).onClick += StartConvert;
            UIEventListener.Get(StopConvertButton).onClick += StopConvert;
        }

        public void StartConvert(GameObject go)
        {
            _currentObject.StartAction();
        }

        public void StopConvert(GameObject go)
        {
            _currentObject.StopAction();
        }

        public void SetConverterObject(IStartable mainObject)
        {
            _currentObject = mainObject;
        }

        public void SetInventories(InventoryBase inputInventory, InventoryBase outputInventory)
        {
            // The input inventory goes through the base panel; only the output side is handled
            // here.
            SetInventory(inputInventory);
            OutputInventory = outputInventory;
            // Slots are rebuilt before the loop below, which initializes each one with its index
            // into the output inventory.
            InitSecondInventorySlots(OutputInventory.MaxSlotsAmount);

            for (int i = 0; i < SecondInventorySlots.Count; i++)
            {
                SecondInventorySlots[i].Init(GameManager, OutputInventory, i);
            }
        }

        /// <summary>
        /// Destroys any earlier slots before creating new ones; the new slots are not initialized
        /// here, so SetInventories must bind them.
        /// </summary>
        protected void InitSecondInventorySlots(int slotsAmount)
        {
            if (SecondInventorySlots != null)
            {
                foreach (var slot in SecondInventorySlots)
                {
                    Destroy(slot.gameObject);
                }
                SecondInventorySlots.Clear();
            }
            else
            {
                SecondInventorySlots = new List<InventorySlotController>();
            }

            for (int i = 0; i < slotsAmount; i++)
            {
                var go = GameResourcesManager.AddChildFromReference(SecondInventorySlotsGrid.gameObject,
                    "InventorySlot");
                // Names follow creation order, e.g. Slot_0 to Slot_3 for four slots.
                go.name = "Slot_" + i;
                var slotContr = go.GetComponent<InventorySlotController>();
                SecondInventorySlots.Add(slotContr);
            }

            // Lays out the new children in the grid.
            SecondInventorySlotsGrid.Reposition();
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            if (OutputInventory != null && OutputInventory.NeedsRefresh)
            {
                // The flag is cleared before redrawing, so one request causes one refresh.
                OutputInventory.NeedsRefresh = false;
                UpdateOutputInventory();
            }
        }

        protected void UpdateOutputInventory()
        {
            if (OutputInventory == null) return;
            for (int i = 0; i < SecondInventorySlots.Count; i++)
            {
                // A holder whose amount reached zero is cleared from the slot so an empty stack is
                // not drawn.
                if (SecondInventorySlots[i].ItemHolder != null && SecondInventorySlots[i].ItemHolder.Amount == 0)
                {
                    SecondInventorySlots[i].ItemHolder = null;
                }
                SecondInventorySlots[i].UpdateView();
            }
            SecondInventorySlotsGrid.Reposition();
        }
    }
}
