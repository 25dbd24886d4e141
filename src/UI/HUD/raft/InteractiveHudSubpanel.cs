/*
 * Builds a column of item slots for one category and sends slot clicks to an ItemInfoPanel. Init
 * must run first, because it caches the UIWidget whose bottom anchor is resized, records whether
 * this is a shop, and initializes the info panel in the same mode. ShowPanel picks a fixed list of
 * item names for the category, and the shop lists differ for devices and resources.
 * InitCategorySlots then destroys the old slots, spawns one prefab per name and stretches the
 * widget to fit. Each slot's icon comes from FactoryManager.ItemBasePool by name, and clicking a
 * slot opens the info panel for that item.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using Controllers;
using Models;
using Models.Items;
using NGUI.Scripts.Internal;
using NGUI.Scripts.Interaction;
using NGUI.Scripts.UI;
using UI.Craft;
using UnityEngine;
using Component = UnityEngine.Component;
using Debug = UnityEngine.Debug;
using GameObject = UnityEngine.GameObject;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using UIEventListener = NGUI.Scripts.Internal.UIEventListener;


namespace UI.HUD.raft
{
    public class InteractiveHudSubpanel : MonoBehaviour
    {
        /// <summary>
        /// Holds the slot objects built by the latest ShowPanel call; InitCategorySlots destroys
        /// and clears them before each rebuild.
        /// </summary>
        public List<GameObject> Slots = new List<GameObject>();
        public ItemInfoPanel ItemInfoPanel;
        public GameObject PanelSlotPrefab;
        public UIGrid SlotsGrid;
        private UIWidget _widget;
        /// <summary>
        /// Set by Init; when true, the Devices and ResourcesCraft categories use their shop lists
        /// instead of the crafting lists.
        /// </summary>
        private bool _isShop;

        public void Init(GameManager gameManager, bool asShop)
        {
            _widget = GetComponent<NGUI.Scripts.Internal.UIWidget>();
            _isShop = asShop;
            ItemInfoPanel.Init(gameManager, asShop);
        }

        /// <summary>
        /// Each case hard-codes the item names to show. Any type without its own case falls to
        /// default, which lists four tools. Every name must resolve in FactoryManager.ItemBasePool,
        /// since InitSlot reads the item's icon from it.
        /// </summary>
        public void ShowPanel(SubPanelType type)
        {
            List<String> catItems;
            switch (type)
            {
                case SubPanelType.Tools:
                    catItems = new List<string>
                    {
                        "fishing_rod",
                        "hatchet",
                        "hook",
                        "building_hammer",
                        "modern_hammer"
                    };
                    InitCategorySlots(catItems);
                    break;
                case SubPanelType.Devices:
                    // The shop list has the same four devices plus two more names.
                    if (_isShop)
                    {
                        catItems = new List<string>
                        {
                            "grill",
                            "water_purifier",
                            "garden_bed_small",
                            "garden_bed_tree",
                            "raw_potato",
                            "seed_palm"
                        };
                        InitCategorySlots(catItems);
                    }
                    else
                    {
                        catItems = new List<string>
                        {
                            "grill",
                            "water_purifier",
                            "garden_bed_small",
                            "garden_bed_tree"
                        };
                        InitCategorySlots(catItems);
                    }
                    break;
                    case SubPanelType.Enviroment:
                    catItems = new List<string>
                    {
                        "wood_table",
                        "wood_chair",
                        "item_box",
                        "standing_light",
                        "modern_bed",
                        "modern_table",
                        "modern_nightstand",
                        "modern_chair"
                    };
                    InitCategorySlots(catItems);
                    break;
                    case SubPanelType.ResourcesCraft:
                        // The shop list holds eight names, while the crafting list holds three,
                        // including "tincan" rather than "tincan_water".
                        if (_isShop)
                        {
                            catItems = new List<string>
                            {
                                "wood",
                                "rope",
                                "nail",
                                "tincan_water",
                                "grilled_shark_meat",
                                "seaweed",
                                "metal_scrap",
                                "bottle"
                            };
                            InitCategorySlots(catItems);
                        }
                        else
                        {
                            catItems = new List<string>
                            {
                                "rope",
                                "nail",
                                "tincan"
                            };
                            InitCategorySlots(catItems);
                        }
                        break;
                        default:
                    catItems = new List<string>
                    {
                        "fishing_rod",
                        "hatchet",
                        "hook",
                        "building_hammer"
                    };
                    InitCategorySlots(catItems);
                    break;
            }

            gameObject.SetActive(true);
            // Closes the info panel so that details of an item picked in the previous category are
            // not left showing.
            ItemInfoPanel.ClosePanel();
        }

        private void InitCategorySlots(List<string> catItems)
        {
            // The old slots are destroyed before new ones are added, so switching categories never
            // stacks slots from two lists in the grid.
            if (Slots.Count > 0)
            {
                foreach (var s in Slots)
                {
                    Destroy(s);
                }
                Slots.Clear();
            }
            
            foreach (var c in catItems)
            {
                var itemGo = NGUITools.AddChild(SlotsGrid.gameObject, PanelSlotPrefab);
                InitSlot(itemGo, c);
                Slots.Add(itemGo);
            }

            // The panel height is one grid cell per slot plus 20; for example, with cellHeight 100
            // and 5 slots, the bottom anchor becomes -520.
            float newGridHeight = SlotsGrid.cellHeight * Slots.Count + 20;
            _widget.bottomAnchor.absolute = -(int)newGridHeight;

            // The object is switched off and back on. After this activeSelf is true, so the grid
            // is repositioned through the coroutine.
            gameObject.SetActive(false);
            gameObject.SetActive(true);

            if (gameObject.activeSelf)
            {
                StartCoroutine(DalayedGridReposition());
            }
            else
            {
                SlotsGrid.repositionNow = true;
            }
            
        }
        
        private IEnumerator DalayedGridReposition()
        {
            // Waiting until the end of the frame lets Unity carry out the deferred Destroy calls
            // on the old slots before the grid lays out its children.
            yield return new WaitForEndOfFrame();
            SlotsGrid.Reposition();
        }
        
        private void InitSlot(GameObject slotGo, string itemName)
        {
            var buttonContr = slotGo.GetComponent<ButtonController>();
            buttonContr.IconSprite.spriteName = FactoryManager.ItemBasePool.GetItem(itemName).Icon;
            slotGo.GetComponent<CustomCraftSlotController>().Initialize(itemName);

            // Every spawned slot gets OnItemButtonCliked as a click handler.
            UIEventListener.Get(slotGo).onClick += this.OnItemButtonCliked;
        }
        
        public void ClosePanel()
        {
            gameObject.SetActive(false);
        }
        
        private void OnItemButtonCliked(GameObject go)
        {
           // Reads the item name stored in the slot by CustomCraftSlotController.Initialize and
           // looks up the matching ItemBase to show.
           ItemInfoPanel.ShowPanel(FactoryManager.ItemBasePool.GetItem(go.GetComponent<CustomCraftSlotController>().ItemName));
        }
    }
}
