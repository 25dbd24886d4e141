/*
 * Routes quick-slot selections to one of a set of item controllers and forwards player input and
 * per-frame updates to whichever controller is current. Initialize creates the controllers on a
 * child object and pairs each with a hands view. A selection first tries to consume the item. If
 * the item is not consumed, its type or names pick the controller, and ItemWasSelected is then
 * called on that controller. Only one controller is current at a time, and the previous controller
 * and its item are kept so BackToPreviousItem can restore them. Underwater checks can force empty
 * hands.
 */
using System;
using Controllers;
using Controllers.World.Base;
using Models.Items;
using Models.PlayerItems.ItemControllers;
using Models.Items.SpecialItems;
using UnityEngine;

namespace Models.PlayerItems
{
    public class PlayerEquipmentController : MonoBehaviour
    {
        public SelectedItemState State { get; private set; }

        /// <summary>
        /// Hands views to be assigned before Initialize, which calls Initialize on each of them and
        /// passes them to the item controllers.
        /// </summary>
        public BaseHandsController NoHands;
        public BaseHandsController RaftHookHands;
        public BaseHandsController RaftHatchetHands;
        public BaseHandsController RaftFishingRodHands;
        public BaseHandsController RaftBuildingHammerHands;
        public BaseHandsController RaftModernBuildingHammerHands;
        public BaseHandsController RaftGlassHands;
        public BaseHandsController MeleeHands;

        /// <summary>
        /// Child object that holds every item controller component and sits at the local origin
        /// with unit scale under this object.
        /// </summary>
        GameObject _itemControllersCarrier;
        private BaseItemController _emptyItemController;
        private BaseItemController _hookItemController;
        private BaseItemController _rodItemController;
        private BaseItemController _hatchetItemController;
        private BaseItemController _groundplacedItemController;
        private BaseItemController _farmingItemController;
        private BaseItemController _customConstructionItemController;
        private BaseItemController _constructionItemController;
        private BaseItemController _modernConstructionItemController;
        private BaseItemController _glassItemController;
        private BaseItemController _meleeItemController;

        /// <summary>
        /// The current controller receives all input and ManualUpdate calls. The previous
        /// controller and its selected item are recorded at each switch so that BackToPreviousItem
        /// can return to them.
        /// </summary>
        private BaseItemController _currentItemController;
        private BaseItemController _previousItemController;
        private ItemHolder _prevSelectedItem;
        
        public Action<ItemFirearm, int, int, ItemAmmo> OnAmmoChange;

        private GameManager _gameManager;
        private PlayerViewController _player;

        /// <summary>
        /// The player reference must be set before the controllers are built, and empty hands are
        /// selected last so that _currentItemController is never null after this returns.
        /// </summary>
        public void Initialize(GameManager gameManager)
        {
            _gameManager = gameManager;
            _player = _gameManager.LevelManager.Player;
            State = SelectedItemState.None;
            InitializeItemControllers();
            SetCurrentItemController(_emptyItemController);
        }

        private void InitializeItemControllers()
        {
            _itemControllersCarrier = new GameObject("ItemControllers");
            _itemControllersCarrier.transform.parent = transform;
            _itemControllersCarrier.transform.localPosition = Vector3.zero;
            _itemControllersCarrier.transform.localScale = Vector3.one;

            // Each hands view is initialized before any controller receives it.
            NoHands.Initialize();
            RaftHookHands.Initialize();
            RaftHatchetHands.Initialize();
            RaftFishingRodHands.Initialize();
            RaftBuildingHammerHands.Initialize();
            RaftModernBuildingHammerHands.Initialize();
            RaftGlassHands.Initialize();
            MeleeHands.Initialize();

            _emptyItemController = _itemControllersCarrier.AddComponent<EmptyItemController>();
            _emptyItemController.Initialize(_gameManager, NoHands);

            _hookItemController = _itemControllersCarrier.AddComponent<RaftHookController>();
            _hookItemController.Initialize(_gameManager, RaftHookHands);

            _hatchetItemController = _itemControllersCarrier.AddComponent<RaftHatchetController>();
            _hatchetItemController.Initialize(_gameManager, RaftHatchetHands);

            _groundplacedItemController = _itemControllersCarrier.AddComponent<GroundplacedItemController>();
            // The empty, ground-placed, farming and custom construction controllers all share the
            // NoHands view.
            _groundplacedItemController.Initialize(_gameManager, NoHands);

            _farmingItemController = _itemControllersCarrier.AddComponent<FarmingItemController>();
            _farmingItemController.Initialize(_gameManager, NoHands);

            _customConstructionItemController = _itemControllersCarrier.AddComponent<ConstructionCustomItemController>();
            _customConstructionItemController.Initialize(_gameManager, NoHands);

            _constructionItemController = _itemControllersCarrier.AddComponent<ConstructionItemController>();
            _constructionItemController.Initialize(_gameManager, RaftBuildingHammerHands);

            _modernConstructionItemController = _itemControllersCarrier.AddComponent<ModernConstructionItemController>();
            _modernConstructionItemController.Initialize(_gameManager, RaftModernBuildingHammerHands);

            _rodItemController = _itemControllersCarrier.AddComponent<RaftFishingRodController>();
            _rodItemController.Initialize(_gameManager, RaftFishingRodHands);

            _glassItemController = _itemControllersCarrier.AddComponent<RaftGlassItemController>();
            _glassItemController.Initialize(_gameManager, RaftGlassHands);            

            _meleeItemController = _itemControllersCarrier.AddComponent<MeleeItemController>();
            _meleeItemController.Initialize(_gameManager, MeleeHands);
        }

        /// <summary>
        /// Returns true on land, or underwater when the item is usable there. For example, an item
        /// with IsUsedUnderwater false gives false only while the player is underwater.
        /// </summary>
        public bool CanSelectItem(ItemHolder itemHolder)
        {
            if (!_player.IsUnderWater || itemHolder.Item.IsUsedUnderwater)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Underwater, an item that cannot be used there switches to empty hands and stops. A null
        /// slot or a null item also selects empty hands, and the null check below then does so
        /// again. Otherwise the item goes to UseItem.
        /// </summary>
        public void OnQuickSlotClicked(ItemHolder itemHolder)
        {
            if (_player.IsUnderWater)
            {
                if (itemHolder != null && itemHolder.Item != null)
                {
                    if (!itemHolder.Item.IsUsedUnderwater)
                    {
                        SetCurrentItemController(_emptyItemController);
                        return;
                    }
                }
                else
                {
                    SetCurrentItemController(_emptyItemController);
                }
            }

            if (itemHolder != null && itemHolder.Item != null)
            {
                UseItem(itemHolder);
            }
            else
            {
                SetCurrentItemController(_emptyItemController);
            }
        }

        /// <summary>
        /// Eats or drinks one unit: it applies the item's stat effects, decrements Amount, and adds
        /// any LeaveAfterUse items to the inventory. Items named "tincan_water" are excluded here
        /// so they reach the glass controller instead. Returns false when the item is not
        /// consumable or the stack is empty.
        /// </summary>
        bool UseConsumableItem(ItemHolder itemHolder)
        {
            if (itemHolder.Item.IsConsumable && itemHolder.Amount > 0 && !itemHolder.Item.Names.Contains("tincan_water"))
            {
                var consumable = itemHolder.Item as ItemConsumable;

                _player.PlayerStatsManager.ItemUsed(consumable);

                itemHolder.Amount -= 1;
                if (consumable.LeaveAfterUse != null)
                {
                    foreach (var kvp in consumable.LeaveAfterUse)
                    {
                        _player.Inventory.Add(FactoryManager.ItemHolderFactory.GetItem(kvp.Key, kvp.Value));
                    }
                }

                return true;
            }
            return false;
        }

        /// <summary>
        /// Works like UseConsumableItem but has no "tincan_water" exclusion. Leftover items try the
        /// quick slots first.
        /// </summary>
        public bool ForcedUseConsumable(ItemHolder itemHolder)
        {
            if (itemHolder.Item.IsConsumable && itemHolder.Amount > 0)
            {
                var consumable = itemHolder.Item as ItemConsumable;

                _player.PlayerStatsManager.ItemUsed(consumable);

                itemHolder.Amount -= 1;
                if (consumable.LeaveAfterUse != null)
                {
                    foreach (var kvp in consumable.LeaveAfterUse)
                    {
                        ItemHolder newItem = FactoryManager.ItemHolderFactory.GetItem(kvp.Key, kvp.Value);
                        // The inventory is used only when TryAddToQuickSlots reports no room.
                        if (!_player.Inventory.TryAddToQuickSlots(newItem))
                        {
                            _player.Inventory.Add(newItem);
                        }
                    }
                }

                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns true when a controller was chosen for a handy item with a prefab, or for custom
        /// construction, farming or ground-placed items. Returns false after consuming, for glass
        /// items, and when nothing applies. The quick-slot caller ignores this value.
        /// </summary>
        bool UseItem(ItemHolder itemHolder)
        {
            // This unbraced condition guards only the next if statement. A consumable whose stack
            // is empty falls through to controller selection.
            if(itemHolder.Item.IsConsumable && !itemHolder.Item.Names.Contains("tincan_water"))
            if (UseConsumableItem(itemHolder))
            {
                return false;
            }
            // Clicking the item that is already selected leaves the current controller as it is.
            if (itemHolder != _currentItemController.SelectedItem)
            {
                if(itemHolder.Item is ItemHandy)
                {
                    ItemHandy item = itemHolder.Item as ItemHandy;
                    // A handy item with an empty InHandPrefab falls through and returns false
                    // without any switch.
                    if (!string.IsNullOrEmpty(item.InHandPrefab))
                    {
                        // These name checks are independent ifs. If several names match, each one
                        // switches in turn and the last match stays current.
                        if (item is RaftBaseHandItem)
                        {
                            if (item.Names.Contains("building_hammer"))
                            {
                                SetCurrentItemController(_constructionItemController);
                                _currentItemController.ItemWasSelected(itemHolder);
                            }
                            if (item.Names.Contains("modern_hammer"))
                            {
                                SetCurrentItemController(_modernConstructionItemController);
                                _currentItemController.ItemWasSelected(itemHolder);
                            }
                            if (item.Names.Contains("fishing_rod"))
                            {
                                SetCurrentItemController(_rodItemController);
                                _currentItemController.ItemWasSelected(itemHolder);
                            }
                            if (item.Names.Contains("hatchet"))
                            {
                                SetCurrentItemController(_hatchetItemController);
                                _currentItemController.ItemWasSelected(itemHolder);
                            }
                            if (item.Names.Contains("hook"))
                            {
                                SetCurrentItemController(_hookItemController);
                                _currentItemController.ItemWasSelected(itemHolder);
                            }
                        }
                        else if (item is ItemTool)
                        {
                            SetCurrentItemController(_meleeItemController);
                            _currentItemController.ItemWasSelected(itemHolder);
                        }

                        // Reached for any handy item with a prefab, including one that is neither
                        // a RaftBaseHandItem nor an ItemTool, in which case no switch happens.
                        return true;
                    }
                }
                else if(itemHolder.Item.Names.Contains("tincan_water") || itemHolder.Item.Names.Contains("tincan") || itemHolder.Item.Names.Contains("tincan_raw_water"))
                {
                    SetCurrentItemController(_glassItemController);
                    _currentItemController.ItemWasSelected(itemHolder);
                }
                
                else if (itemHolder.Item is ItemConstructionCustom)
                {
                    SetCurrentItemController(_customConstructionItemController);
                    _currentItemController.ItemWasSelected(itemHolder);
                    return true;
                }
                else if (itemHolder.Item is ItemFarming)
                {
                    SetCurrentItemController(_farmingItemController);
                    _currentItemController.ItemWasSelected(itemHolder);
                    return true;
                }
                else if (itemHolder.Item is ItemGroundPlaced)
                {
                    SetCurrentItemController(_groundplacedItemController);
                    _currentItemController.ItemWasSelected(itemHolder);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Drops to empty hands when the quick-slot panel has no active item but a controller still
        /// holds one.
        /// </summary>
        public void UpdateItem()
        {
            if (!_player.Interface.QuickslotsPanel.HasActiveItem() && _currentItemController.SelectedItem != null)
            {
                SetEmptyHands();
            }
        }

        /// <summary>
        /// The input methods below all forward to the current controller, so their behaviour
        /// depends on which controller was selected last.
        /// </summary>
        public void AttackClicked()
        {
            _currentItemController.AttackClicked();
        }

        public void ReloadClicked()
        {
            _currentItemController.ReloadClicked();
        }

        public void PlusClicked()
        {
            _currentItemController.PlusClicked();
        }

        public void MinusClicked()
        {
            _currentItemController.MinusClicked();
        }

        public void RotateClicked()
        {
            _currentItemController.RotateClicked();
        }

        public void ReloadFinished()
        {
            _currentItemController.ReloadFinished();
        }

        public BaseItemController GetCurrentItemController()
        {
            return _currentItemController;
        }

        /// <summary>
        /// Records the outgoing controller and its item, then disables it, even when the new
        /// controller is the same one. Except for empty hands, callers must call ItemWasSelected on
        /// the new controller afterwards.
        /// </summary>
        private void SetCurrentItemController(BaseItemController itemController)
        {
            if (_currentItemController != null)
            {
                _prevSelectedItem = _currentItemController.SelectedItem;
                _previousItemController = _currentItemController;
                _currentItemController.DisableController();
            }

            _currentItemController = itemController;

            // Only the empty controller is given its selection (null) here.
            if (_currentItemController == _emptyItemController)
            {
                _emptyItemController.ItemWasSelected(null);
            }
        }

        /// <summary>
        /// Called on submerging; an item not marked IsUsedUnderwater is put away.
        /// </summary>
        public void UnderwaterOn()
        {
            if (_currentItemController.SelectedItem != null && !_currentItemController.SelectedItem.Item.IsUsedUnderwater)
            {
                SetEmptyHands();
            }
        }

        public void SetEmptyHands()
        {
            SetCurrentItemController(_emptyItemController);
        }

        public void DisableCurrentController()
        {
            _currentItemController.DisableController();
        }

        /// <summary>
        /// Needs at least one switch after Initialize, because before that no previous controller
        /// exists.
        /// </summary>
        public void BackToPreviousItem()
        {
            // Copied first because SetCurrentItemController overwrites _prevSelectedItem with the
            // item being left.
            ItemHolder item = _prevSelectedItem;
            SetCurrentItemController(_previousItemController);
            _currentItemController.ItemWasSelected(item);
        }

        void Update()
        {
            // Frames before Initialize have no controller and are skipped.
            if (_currentItemController != null)
            {
                _currentItemController.ManualUpdate(Time.deltaTime);
            }
        }
    }
}
