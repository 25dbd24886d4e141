/*
 * Shows an in-game help browser with three levels: a grid of category buttons, a grid of item
 * buttons for the chosen category, and a help panel loaded for the chosen item. Init freezes
 * player movement if it was free, builds the key tables, spawns the buttons and opens the category
 * level. _screenState records the current level, so the back button can step one level up. The
 * close button restores movement only if this view froze it, then destroys the window. The item
 * buttons form one fixed pool that every category reuses.
 */
using NGUI.Scripts.Internal;
using NGUI.Scripts.Interaction;
using UnityEngine;
using System.Collections.Generic;
using Controllers;
using Controllers.Multiplayer;
using NGUI.Scripts.UI;
using UI.MainMenuControllers;
using UI.ShopUi;

namespace UI.Menu
{
    public class UiHelperScreenView : UIView
    {
        public GameObject CloseWindowButton;
        public GameObject BackButton;
        public GameObject ContentPlacer;
        public UIGrid CategoryButtonsGrid;
        public UIGrid CategoryItemsGrid;
        public GameObject ButtonPrefab;

        /// <summary>
        /// Category localization keys; a key's position in this list is the category index used by
        /// _categoryItems and _selectedCategory.
        /// </summary>
        private List<string> _categoryList;
        private List<List<string>> _categoryItems;
        /// <summary>
        /// Pool of item buttons, sized to the largest category and relabelled for whichever
        /// category is shown.
        /// </summary>
        private List<ButtonController> _itemsButtons;
        private int _selectedCategory;

        private HelpScreenState _screenState;
        private GameObject _spawnedHelpScreen;

        /// <summary>
        /// True only when Init did the locking, so CloseWindow never unlocks movement that was
        /// already locked before this screen opened.
        /// </summary>
        private bool _playerLock;

        public override void Init(GameManager gameManager)
        {
            base.Init(gameManager);

            UIEventListener.Get(CloseWindowButton).onClick += CloseWindow;
            UIEventListener.Get(BackButton).onClick += BackButtonClicked;

            if (!gameManager.LevelManager.Player.MoveController.Locked)
            {
                GameManager.LevelManager.Player.MoveController.Locked = true;
                _playerLock = true;
            }

            _selectedCategory = 0;

            // Order matters: SpawnButtons reads both key tables, and ShowCategories repositions
            // the grid that SpawnButtons has just filled.
            InitializeResources();
            SpawnButtons();
            ShowCategories();
        }

        private void InitializeResources()
        {
            _categoryList = new List<string>()
            {
                "help_cat-resource_mining",
                "help_cat-hunt",
                "help_cat-resource_conversion",
                "help_cat-building",
                "help_cat-interaction_with_objects",
                "help_cat-car",
                "help_cat-weapon"
            };

            // The outer index is the category index; each inner list holds that category's item
            // keys in display order.
            _categoryItems = new List<List<string>>();

            AddItem("help_resource_mining-stone", 0);
            AddItem("help_resource_mining-wood", 0);
            AddItem("help_resource_mining-meat", 0);
            AddItem("help_resource_mining-cloth", 0);
            AddItem("help_resource_mining-ore", 0);
            AddItem("help_resource_mining-water", 0);

            AddItem("help_hunt-common", 1);
            AddItem("help_hunt-paw_button", 1);

            AddItem("help_resource_conversion-campfire", 2);
            AddItem("help_resource_conversion-furnace", 2);
            AddItem("help_resource_conversion-well", 2);

            AddItem("help_building-foundation", 3);
            AddItem("help_building-walls", 3);
            AddItem("help_building-floor", 3);
            AddItem("help_building-destroy_elements", 3);

            AddItem("help_interaction-common", 4);
            AddItem("help_interaction-interior", 4);

            AddItem("help_car-common", 5);
            AddItem("help_car-gasoline", 5);
            AddItem("help_car-parts", 5);

            AddItem("help_weapons-knife", 6);
            AddItem("help_weapons-ax", 6);
            AddItem("help_weapons-crowbar", 6);
            AddItem("help_weapons-bow", 6);
            AddItem("help_weapons-pistol", 6);
            AddItem("help_weapons-rifle", 6);
        }

        /// <summary>
        /// Each call adds at most one new inner list, so calls must use category indices in
        /// ascending order, each new index at most one past the last; the calls above run from 0 to
        /// 6 in order.
        /// </summary>
        private void AddItem(string itemName, int listInd)
        {
            if (_categoryItems.Count < listInd + 1)
            {
                _categoryItems.Add(new List<string>());
            }
            _categoryItems[listInd].Add(itemName);
        }

        private void SpawnButtons()
        {
            foreach (var itemString in _categoryList)
            {
                var btn = CategoryButtonsGrid.gameObject.AddChild(ButtonPrefab);
                var btnController = btn.GetComponent<ButtonController>();
                btnController.ButtonMessage = itemString;
                btnController.Label.text = Localization.Get(itemString);

                UIEventListener.Get(btn).onClick += OnCategoryClicked;
            }

            int maxItemsCount = 0;
            _itemsButtons = new List<ButtonController>();

            foreach (var intList in _categoryItems)
            {
                if (intList.Count > maxItemsCount)
                {
                    maxItemsCount = intList.Count;
                }
            }

            // Example: the largest categories, resource mining and weapons, have six items each,
            // so six item buttons are created once and shared by all categories.
            for (int i = 0; i < maxItemsCount; i++)
            {
                var btn = CategoryItemsGrid.gameObject.AddChild(ButtonPrefab);
                var btnController = btn.GetComponent<ButtonController>();
                // The message stays empty until ShowCategoryItems assigns an item key to this
                // button.
                btnController.ButtonMessage = string.Empty;
                _itemsButtons.Add(btnController);

                UIEventListener.Get(btn).onClick += OnItemClicked;
            }
        }

        private void OnCategoryClicked(GameObject go)
        {
            var btnContr = go.GetComponent<ButtonController>();
            var itemMessage = btnContr.ButtonMessage;

            CategoryButtonsGrid.gameObject.SetActive(false);
            _screenState = HelpScreenState.Items;

            // Each category button carries its key in ButtonMessage, so IndexOf maps the click
            // back to the category index.
            int ind = _categoryList.IndexOf(itemMessage);
            _selectedCategory = ind;
            ShowCategoryItems(_selectedCategory);

            BackButton.gameObject.SetActive(true);
        }

        private void ShowCategories()
        {
            _screenState = HelpScreenState.Categories;
            CategoryItemsGrid.gameObject.SetActive(false);
            CategoryButtonsGrid.gameObject.SetActive(true);
            CategoryButtonsGrid.Reposition();
            BackButton.SetActive(false);
        }

        /// <summary>
        /// Example: for category 1 (hunt), which has two items, pool buttons 0 and 1 get the hunt
        /// keys and labels, and buttons 2 to 5 are hidden before the grid is repositioned.
        /// </summary>
        private void ShowCategoryItems(int catIndex)
        {
            CategoryItemsGrid.gameObject.SetActive(true);

            var items = _categoryItems[catIndex];

            for (int i = 0; i < _itemsButtons.Count; i++)
            {
                if (i < items.Count)
                {
                    _itemsButtons[i].gameObject.SetActive(true);
                    _itemsButtons[i].ButtonMessage = items[i];
                    _itemsButtons[i].Label.text = Localization.Get(items[i]);
                }
                else
                {
                    _itemsButtons[i].gameObject.SetActive(false);
                }
            }

            CategoryItemsGrid.Reposition();
        }

        private void OnItemClicked(GameObject go)
        {
            var btnContr = go.GetComponent<ButtonController>();
            var itemMessage = btnContr.ButtonMessage;

            // The item key also serves as the resource reference name, so the help panel created
            // under ContentPlacer is the one named by that key; the reference is kept so the back
            // button can destroy it.
            _spawnedHelpScreen = GameResourcesManager.AddChildFromReference(ContentPlacer, itemMessage);
            CategoryItemsGrid.gameObject.SetActive(false);
            _screenState = HelpScreenState.SelectedItem;
        }

        /// <summary>
        /// In the Categories state nothing happens here, because ShowCategories hides the back
        /// button.
        /// </summary>
        private void BackButtonClicked(GameObject go)
        {
            if (_screenState == HelpScreenState.SelectedItem)
            {
                if (_spawnedHelpScreen != null)
                {
                    Destroy(_spawnedHelpScreen);
                }

                // Returning to Items rebuilds the item list from _selectedCategory, so the same
                // category reappears.
                _screenState = HelpScreenState.Items;

                ShowCategoryItems(_selectedCategory);
            }
            else if (_screenState == HelpScreenState.Items)
            {
                BackButton.gameObject.SetActive(false);
                ShowCategories();
            }
        }

        private void CloseWindow(GameObject go)
        {
            if (_playerLock)
            {
                GameManager.LevelManager.Player.MoveController.Locked = false;
            }

            Destroy(gameObject);
        }
    }
}
