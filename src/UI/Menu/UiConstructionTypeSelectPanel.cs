/*
 * Panel of seven mode buttons that picks which construction piece the player's equipped
 * construction tool builds. Each click maps the sender to a CurrentConstructionType and passes it
 * to the ConstructionItemController. RefreshIcons then tints the matching button green and the
 * others white, and has SelectedInfo redraw the chosen item's details. The selection is read from
 * the controller once in Init, so the panel opens showing the tool's current type.
 */
using Controllers;
using Models.PlayerItems.ItemControllers;
using NGUI.Scripts.Internal;
using UnityEngine;

namespace UI.Menu
{
    public class UiConstructionTypeSelectPanel : UIView
    {
        public GameObject CloseWindowButton;
        public UiConstructionSelectedInfo SelectedInfo;
        public ButtonController ItemCatcherModeButton;
        public ButtonController FoundationModeButton;
        public ButtonController WallModeButton;
        public ButtonController WallWindowModeButton;
        public ButtonController StairsModeButton;
        public ButtonController PillarModeButton;
        public ButtonController FloorModeButton;

        private ConstructionItemController _constructionController;

        private CurrentConstructionType _selectedType;

        #region Overridden methods

        public override void Init(GameManager gameManager)
        {
            base.Init(gameManager);
            Hideable = true;
            // SelectedInfo gets the GameManager here, before the RefreshIcons call at the end of
            // Init, which calls its UpdateCurrentItem.
            SelectedInfo.Initialize(gameManager);
            UIEventListener.Get(ItemCatcherModeButton.gameObject).onClick += ChangeModeButtonClicked;
            UIEventListener.Get(FoundationModeButton.gameObject).onClick += ChangeModeButtonClicked;
            UIEventListener.Get(WallModeButton.gameObject).onClick += ChangeModeButtonClicked;
            UIEventListener.Get(WallWindowModeButton.gameObject).onClick += ChangeModeButtonClicked;
            UIEventListener.Get(StairsModeButton.gameObject).onClick += ChangeModeButtonClicked;
            UIEventListener.Get(PillarModeButton.gameObject).onClick += ChangeModeButtonClicked;
            UIEventListener.Get(FloorModeButton.gameObject).onClick += ChangeModeButtonClicked;
            UIEventListener.Get(CloseWindowButton).onClick += OnCloseClicked;

            // Like all controller access in this panel, this needs the equipped item to be handled
            // by a ConstructionItemController.
            _constructionController = GameManager.LevelManager.Player.PlayerEquipmentController.GetCurrentItemController() as ConstructionItemController;
            _selectedType = _constructionController.GetCurrentConstructionType();
            RefreshIcons();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Shared click handler for all seven mode buttons; it tells them apart by comparing the
        /// clicked object with each button's object.
        /// </summary>
        private void ChangeModeButtonClicked(GameObject go)
        {

            // Fetched again on each click, so the type goes to whichever controller is current at
            // that moment.
            var constructor = GameManager.LevelManager.Player.PlayerEquipmentController.GetCurrentItemController() as ConstructionItemController;
            if (go == ItemCatcherModeButton.gameObject)
                _selectedType = CurrentConstructionType.ItemCatcher;
            if (go == FoundationModeButton.gameObject)
                _selectedType = CurrentConstructionType.Foundation;
            if (go == WallModeButton.gameObject)
                _selectedType = CurrentConstructionType.Wall;
            if (go == WallWindowModeButton.gameObject)
                _selectedType = CurrentConstructionType.WallWindow;
            if (go == StairsModeButton.gameObject)
                _selectedType = CurrentConstructionType.Stairs;
            if (go == PillarModeButton.gameObject)
                _selectedType = CurrentConstructionType.Pillar;
            if (go == FloorModeButton.gameObject)
                _selectedType = CurrentConstructionType.Floor;
            // If the clicked object matches no button, the previous type is sent again unchanged.
            constructor.SetCurrentConstructionType(_selectedType);
            RefreshIcons();
        }

        private void RefreshIcons()
        {
            // Resetting every tint first leaves exactly one green icon after the checks below, or
            // none if the type matches no button.
            ItemCatcherModeButton.IconSprite.color = Color.white;
            FoundationModeButton.IconSprite.color = Color.white;
            WallModeButton.IconSprite.color = Color.white;
            WallWindowModeButton.IconSprite.color = Color.white;
            StairsModeButton.IconSprite.color = Color.white;
            PillarModeButton.IconSprite.color = Color.white;
            FloorModeButton.IconSprite.color = Color.white;

            if (_selectedType == CurrentConstructionType.Floor)
                FloorModeButton.IconSprite.color = Color.green;
            if (_selectedType == CurrentConstructionType.Stairs)
                StairsModeButton.IconSprite.color = Color.green;
            if (_selectedType == CurrentConstructionType.Wall)
                WallModeButton.IconSprite.color = Color.green;
            if (_selectedType == CurrentConstructionType.WallWindow)
                WallWindowModeButton.IconSprite.color = Color.green;
            if (_selectedType == CurrentConstructionType.Pillar)
                PillarModeButton.IconSprite.color = Color.green;
            if (_selectedType == CurrentConstructionType.Foundation)
                FoundationModeButton.IconSprite.color = Color.green;
            if (_selectedType == CurrentConstructionType.ItemCatcher)
                ItemCatcherModeButton.IconSprite.color = Color.green;
			// Redraws the details panel after every selection change, including the first one made
			// in Init.
			SelectedInfo.UpdateCurrentItem();
		}

        #endregion

        #region Events

        /// <summary>
        /// Closing hides the panel through UIView's Hide; the chosen type stays set on the
        /// controller.
        /// </summary>
        private void OnCloseClicked(GameObject go)
        {
            Hide();
        }

        #endregion
    }
}
