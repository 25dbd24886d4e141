/*
 * Builds and maintains the crafting recipe list. Init must run first: it stores the game manager,
 * wires the category buttons, computes the price and time multipliers from player stats and
 * creates one slot under the grid for each default blueprint. Later recipes arrive through
 * AddLearnedItem, AddItem or AddLearnedItems, which loads a save, and each new slot is stored in a
 * dictionary keyed by its item. SelectCategory shows only the slots whose item category matches
 * the chosen button. A slot click comes back through OnCraftSlotClicked, which highlights that
 * slot and fills the description panel.
 */
using System.Collections.Generic;
using Controllers;
using Models;
using Models.Items;
using Models.SaveModels;
using NGUI.Scripts.Interaction;
using NGUI.Scripts.Internal;
using UI.HUD.raft;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UI.Craft
{
	public class CraftPanel : MonoBehaviour
	{
		public ItemInfoPanel CraftDescriptionView;
		public UIScrollView ScrollView;
		public UIGrid Grid;
		public GameObject CraftCategoryButtonsRoot;
		public Color CategoryActiveColor;
		public Color CategoryInactiveColor;

		/// <summary>
		/// Category buttons in the order they were found under the buttons root; index 0 is the
		/// category selected by default.
		/// </summary>
		private List<CraftCategoryController> _buttonsList = new List<CraftCategoryController>();
		/// <summary>
		/// Every recipe the panel knows, defaults plus learned ones; an item is added here before
		/// its slot is created.
		/// </summary>
		private List<ItemBase> _items = new List<ItemBase>();
		/// <summary>
		/// One slot component per item; a key here means a slot already exists, and the keys drive
		/// the category filter in SelectCategory.
		/// </summary>
		private Dictionary<ItemBase, CraftSlotController> _itemsGo = new Dictionary<ItemBase, CraftSlotController>();
		public float CraftTimeCoeff { get; private set; }
		public float CraftPriceCoeff { get; private set; }
		private PlayerViewController _playerVC;

		/// <summary>
		/// Learned recipes, kept apart from the defaults so that GetLearnedItems writes out only
		/// these.
		/// </summary>
		public List<ItemBase> LearnedItemsOnly = new List<ItemBase>();
		
		private CraftCategory _currentCategory;
		private GameManager _gameManager;

		public void Init(GameManager gameManager)
		{
			_gameManager = gameManager;
			// Buttons are collected first so that _buttonsList[0] exists for the SelectCategory
			// call at the end of Init.
			InitButtons();
			// The player must be stored before UpdateCoeffs and LoadDefaultBlueprints, which both
			// read its stats and params.
			_playerVC = _gameManager.LevelManager.Player;

			UpdateCoeffs();

			LoadDefaultBlueprints();

			// create slot
			foreach (var item in _items)
			{
				// Slot objects are created from the "CraftSlot" reference as children of the grid,
				// and each is given the scroll view so dragging it scrolls the list.
				var slot = GameResourcesManager.AddChildFromReference(Grid.gameObject, "CraftSlot");
				_itemsGo[item] = slot.GetComponent<CraftSlotController>();
				_itemsGo[item].Init(item, _gameManager);
				slot.GetComponent<UIDragScrollView>().scrollView = ScrollView;
			}
			SelectCategory(_buttonsList[0].gameObject);

			CraftDescriptionView.Init(_gameManager, false);
		}


		/// <summary>
		/// Each time the panel is shown it returns to the first category; the guard skips this
		/// while the button list is still empty, before Init has run.
		/// </summary>
		private void OnEnable()
		{
			if (_buttonsList != null && _buttonsList.Count > 0)
			{
				SelectCategory(_buttonsList[0].gameObject);
			}
		}

		/// <summary>
		/// Appends one pooled item per default blueprint key; it neither creates slots nor checks
		/// for duplicates, so Init creates the slots right after calling it.
		/// </summary>
		public void LoadDefaultBlueprints()
		{
			foreach (var key in _playerVC.PlayerParams.DefaultBlueprints)
			{
				_items.Add(FactoryManager.ItemBasePool.GetItem(key));
			}
		}

		/// <summary>
		/// An item counts as a duplicate when its first name appears among any learned item's
		/// names, and then false is returned. Otherwise it joins the learned list and goes through
		/// AddItem, and it stays in the learned list even if AddItem returns false, for example for
		/// a default blueprint.
		/// </summary>
		public bool AddLearnedItem(ItemBase item)
		{
			foreach (var itemBase in LearnedItemsOnly)
			{
				if (itemBase.Names.Contains(item.Names[0]))
				{
					return false;
				}
			}
			LearnedItemsOnly.Add(item);
			AddItem(item);
			return true;
		}

		/// <summary>
		/// Uses the same name-based duplicate test against all recipes; a new item gets a slot,
		/// then the grid is laid out again and the view returns to the first category, so the new
		/// slot is filtered like the rest.
		/// </summary>
		public bool AddItem(ItemBase item)
		{
			foreach (var itemBase in _items)
			{
				if (itemBase.Names.Contains(item.Names[0]))
				{
					return false;
				}
			}

			_items.Add(item);
			var slot = GameResourcesManager.AddChildFromReference(Grid.gameObject, "CraftSlot");
			_itemsGo[item] = slot.GetComponent<CraftSlotController>();
			_itemsGo[item].Init(item, _gameManager);
			slot.GetComponent<UIDragScrollView>().scrollView = ScrollView;
			Grid.Reposition();
			ScrollView.ResetPosition();
			SelectCategory(_buttonsList[0].gameObject);
			return true;
		}

		/// <summary>
		/// Replaces LearnedItemsOnly with the saved list rather than merging, and skips names the
		/// pool resolves to null. Presence in _items is tested by reference here. Slots are created
		/// only for learned items that lack one, so the default slots made in Init are kept.
		/// </summary>
		public void AddLearnedItems(ListItemBaseSaveModel inputList)
		{
			LearnedItemsOnly = new List<ItemBase>();
			foreach (var itemBaseSaveModel in inputList.Items)
			{
				var item = FactoryManager.ItemBasePool.GetItem(itemBaseSaveModel.ItemName);
				if (item != null)
				{
					if (!_items.Contains(item))
					{
						_items.Add(item);
					}
					LearnedItemsOnly.Add(item);
				}
			}

			foreach (var item in LearnedItemsOnly)
			{
				if (_itemsGo.ContainsKey(item))
				{
					continue;
				}
				var slot = GameResourcesManager.AddChildFromReference(Grid.gameObject, "CraftSlot");
				_itemsGo[item] = slot.GetComponent<CraftSlotController>();
				_itemsGo[item].Init(item, _gameManager);
				slot.GetComponent<UIDragScrollView>().scrollView = ScrollView;
			}
			// Null matches no button, so every button is deselected and _currentCategory keeps its
			// previous value for the slot filter.
			SelectCategory(null);

			Grid.Reposition();
			ScrollView.ResetPosition();
		}

		/// <summary>
		/// Visits every slot so that only the clicked item's slot is highlighted; the description
		/// panel is filled when a key matches the item by reference.
		/// </summary>
		public void OnCraftSlotClicked(ItemBase item)
		{
			Debug.Log("killer--CraftPanel--OnCraftSlotClicked");
			foreach (var slotController in _itemsGo)
			{
				if (slotController.Key == item)
				{
					slotController.Value.Selected(true);
					CraftDescriptionView.ShowPanel(item);
				}
				else
				{
					slotController.Value.Selected(false);
				}
			}
		}

		/// <summary>
		/// Each button gets a reference back to this panel, and its click is routed to
		/// SelectCategory with the button's GameObject as argument.
		/// </summary>
		public void InitButtons()
		{
			var buttons = CraftCategoryButtonsRoot.GetComponentsInChildren<CraftCategoryController>();
			foreach (var craftCategoryController in buttons)
			{
				craftCategoryController.Initialize(this);
				_buttonsList.Add(craftCategoryController);
				UIEventListener.Get(craftCategoryController.gameObject).onClick += SelectCategory;
			}
		}

		/// <summary>
		/// Saves each learned item by its first name, the same name AddLearnedItems later looks up
		/// in the pool.
		/// </summary>
		public ListItemBaseSaveModel GetLearnedItems()
		{
			var result = new List<string>();
			foreach (var learnedItem in LearnedItemsOnly)
			{
				result.Add(learnedItem.Names[0]);
			}
			return new ListItemBaseSaveModel(result);
		}

		/// <summary>
		/// Buttons are matched by GameObject, and the match sets _currentCategory. Slots stay
		/// active only when their item's category equals it.
		/// </summary>
		private void SelectCategory(GameObject go)
		{
			foreach (var categoryController in _buttonsList)
			{
				if (categoryController.gameObject == go)
				{
					categoryController.Select(true);
					_currentCategory = categoryController.Category;
				}
				else
				{
					categoryController.Select(false);
				}
			}

			foreach (var craftSlotController in _itemsGo)
			{
				craftSlotController.Value.gameObject.SetActive(craftSlotController.Key.CraftCategory == _currentCategory);
			}
			Grid.Reposition();
			ScrollView.ResetPosition();
		}

		/// <summary>
		/// Recomputes the multipliers, for example after stats change, and refreshes the layout.
		/// </summary>
		public void UpdatePanel()
		{
			UpdateCoeffs();
			ScrollView.ResetPosition();
			Grid.Reposition();
		}
		/// <summary>
		/// Both multipliers shrink as stats near their maximum. With Craft progress 0.6 and Agility
		/// progress 0.4: price = 1 - 0.5*0.6 = 0.7 and time = 1 - (0.25*0.4 + 0.5*0.6) = 0.6. For
		/// progress in 0..1, price falls from 1 to 0.5 and time from 1 to 0.25.
		/// </summary>
		private void UpdateCoeffs()
		{
			CraftPriceCoeff = 1.0f - (0.5f*_playerVC.PlayerStatsManager.UpgradableStats["Craft"].GetProgressToMax());
			CraftTimeCoeff = 1.0f - (0.25f*_playerVC.PlayerStatsManager.UpgradableStats["Agility"].GetProgressToMax() + 0.5f*_playerVC.PlayerStatsManager.UpgradableStats["Craft"].GetProgressToMax());
		}
	}
}
