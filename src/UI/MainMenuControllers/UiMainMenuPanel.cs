using System.Collections.Generic;
using Controllers;
using NGUI.Scripts.Internal;
using UnityEngine;
using GameObject = UnityEngine.GameObject;
using UILabel = NGUI.Scripts.UI.UILabel;

namespace UI.MainMenuControllers
{
    public class UiMainMenuPanel : UiMenuPanel
    {
        public UILabel PlayerIdText;
        public LanguageSelector LanguageWidget;
        public GameObject NewGameButton;
        public GameObject ContinueGameButton;
        public GameObject OptionsButton;
        public GameObject AchievementsButton;
        public GameObject RatingsButton;
        public GameObject ExitButton;

        private GameManager _gameManager;

        private void Start()
        {
            Init();
        }

        public override void Init(Dictionary<string, object> param = null)
        {
            base.Init(param);
            _gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();

            UIEventListener.Get(NewGameButton).onClick = NewGameClicked;
            UIEventListener.Get(ContinueGameButton).onClick = ContinueGameClicked;
            UIEventListener.Get(OptionsButton).onClick = OptionsClicked;
            UIEventListener.Get(ExitButton).onClick = ExitClicked;
            UIEventListener.Get(AchievementsButton).onClick = AchievementsClicked;
            UIEventListener.Get(RatingsButton).onClick = RatingsClicked;
            LanguageWidget.Initialize(_gameManager);
            PlayerIdText.text = "Player Id: " + _gameManager.NetworkService.User.UserName;
        }

        private void NewGameClicked(GameObject go)
        {
            _gameManager.DataManager.SettingsManager.SendSettings();
            var confirmDialog = ShowPanel("ConfirmDialogPanel") as UiConfirmDialogPanel;
            confirmDialog.Init(new Dictionary<string, object>() { { "text", "ui-confirm_delete_progress" } });
            confirmDialog.TitleLabel.text = Localization.Get("ui-warning");
            confirmDialog.OnConfirm += StartNewGame;
        }

        private void ContinueGameClicked(GameObject go)
        {
            _gameManager.DataManager.SettingsManager.SendSettings();
            ContinueGame();
        }

        private void ContinueGame()
        {
            _gameManager.DataManager.SaveLoadManager.LoadGame();
            Hide();
        }

        private void StartNewGame()
        {
            _gameManager.DataManager.SaveLoadManager.StartIntro();
            Hide();
        }

        private void OptionsClicked(GameObject go)
        {
            var panel = ShowPanel("OptionsPanel");
            panel.Init(new Dictionary<string, object> { { "GameManager", _gameManager } });
            Hide();
        }

        private void ExitClicked(GameObject go)
        {
#if UNITY_EDITOR
#else
            var jc = new AndroidJavaClass("org.roid.sharp.ILBridge");
            var ac = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject >("currentActivity");
            jc.CallStatic("exit",ac);
#endif
        }

        private void AchievementsClicked(GameObject go)
        {
            _gameManager.DataManager.SocialManager.AchievementsController.ShowUI();
        }

        private void RatingsClicked(GameObject go)
        {
            _gameManager.DataManager.SocialManager.RatingsController.ShowUI();
        }
    }
}
