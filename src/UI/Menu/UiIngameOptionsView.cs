/*
 * Serves as the in-game options menu and wires each button to a save, load, shop, help,
 * multiplayer, error log, respawn, achievements, ratings, exit or close action. Most actions open
 * another view by name through DisplayManager.ShowView and then call Init on that view with the
 * GameManager. Save, load, error log and respawn also hide this menu afterward. Shop, help,
 * multiplayer, achievements and ratings leave it open. Saving first goes through a confirmation
 * dialog.
 */
using NGUI.Scripts.Internal;
using NGUI.Scripts.Interaction;
using NGUI.Scripts.UI;
using UnityEngine;
using System.Collections.Generic;
using Controllers;
using Controllers.Multiplayer;
using UI.MainMenuControllers;
using UI.ShopUi;

namespace UI.Menu
{
    public class UiIngameOptionsView : UIView
    {
        public GameObject CloseWindowButton;
        public GameObject SaveButton;
        public GameObject ExitButton;
        public GameObject ErrorLogButton;
        public GameObject LoadButton;
        public GameObject ShopButton;
        public GameObject HelpButton;
        public GameObject RespawnButton;
        public GameObject AchievementsButton;
        public GameObject RatingsButton;
        public GameObject MultiplayerButton;

        public override void Init(GameManager gameManager)
        {
            base.Init(gameManager);
            Hideable = true;

            UIEventListener.Get(SaveButton).onClick += OnSaveClicked;
            UIEventListener.Get(ExitButton).onClick += OnExitClicked;
            UIEventListener.Get(CloseWindowButton).onClick += OnCloseClicked;
            UIEventListener.Get(ErrorLogButton).onClick += OnErrorLogButtonClicked;
            // The lambda discards the clicked GameObject because OnLoadClicked takes no
            // parameters.
            UIEventListener.Get(LoadButton).onClick += go => OnLoadClicked();
            UIEventListener.Get(ShopButton).onClick += OnShopClicked;
            UIEventListener.Get(HelpButton).onClick += OnHelpClicked;
            UIEventListener.Get(RespawnButton).onClick += OnRespawnClicked;
            UIEventListener.Get(AchievementsButton).onClick += OnAchievementsClicked;
            UIEventListener.Get(RatingsButton).onClick += OnRatingsClicked;
            UIEventListener.Get(MultiplayerButton).onClick += OnMultiplayerClicked;
        }

        private void OnErrorLogButtonClicked(GameObject go)
        {
            var errorView = GameManager.DisplayManager.ShowView("ErrorsLogPanel");
            errorView.Init(GameManager);
            Hide();
        }

        private void OnSaveClicked(GameObject go)
        {
            // The save is deferred: SaveGame runs only when the dialog raises OnConfirm.
            var confirmPanel = UiMenuPanel.ShowPanel("ConfirmDialogPanel") as UiConfirmDialogPanel;
            confirmPanel.Init(new Dictionary<string, object>() { { "text", "ui-overwrite_saved_game" } });
            confirmPanel.TitleLabel.text = Localization.Get("ui-warning");
            confirmPanel.OnConfirm += SaveGame;
        }

        private void SaveGame()
        {
            GameManager.DataManager.SaveLoadManager.SaveGame(false);
            Hide();
        }

        private void OnLoadClicked()
        {
            // The load view opens only when IsCanSaveGame returns true, but this menu hides in
            // either case.
            if (GameManager.MultiplayerManager.MainMultiplayerController.IsCanSaveGame())
            {
                var loadView = GameManager.DisplayManager.ShowView("IngameLoadGameView");
                loadView.Init(GameManager);
            }

            Hide();
        }

        private void OnShopClicked(GameObject go)
        {
            // The shop is created as a child of the first UIRoot rather than through
            // DisplayManager, then initialized like the other views.
            var shopView = GameResourcesManager.AddChildFromReference(UIRoot.list[0].gameObject, "IngameShopPanel").GetComponent<UIView>();
            shopView.Init(GameManager);
        }

        private void OnHelpClicked(GameObject go)
        {
            var helpView = GameManager.DisplayManager.ShowView("HelperScreenPanel");
            helpView.Init(GameManager);
        }

        private void OnMultiplayerClicked(GameObject go)
        {
            var multiplayerView = GameManager.DisplayManager.ShowView("IngameMultiplayerPanel");
            multiplayerView.Init(GameManager);
        }

        private void OnRespawnClicked(GameObject go)
        {
            GameManager.LevelManager.Player.RespawnController.Respawn();
            Hide();
        }

        private void OnExitClicked(GameObject go)
        {
            GameManager.LoadMainMenu();
        }

        public void OnAchievementsClicked(GameObject go)
        {
            GameManager.DataManager.SocialManager.AchievementsController.ShowUI();
        }

        private void OnRatingsClicked(GameObject go)
        {
            GameManager.DataManager.SocialManager.RatingsController.ShowUI();
        }

        private void OnCloseClicked(GameObject go)
        {
            Hide();
        }
    }
}
