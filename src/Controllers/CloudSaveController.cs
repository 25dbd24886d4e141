/*
 * Wraps one Google Play saved-games controller that all instances share through a static field.
 * Initialize creates it once with the game manager, and LoadGame and Save forward to it, so
 * Initialize must run first. A successful save opens the warning dialog panel with a success
 * message; a failed save only logs a warning.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Controllers
{
    public class CloudSaveController : MonoBehaviour
    {
        private static GooglePlaySavedGamesController _googleCloudSaveSystem;
        private GameManager _gameManager;

        public void Initialize(GameManager gameManager)
        {
            _gameManager = gameManager;
            if (_googleCloudSaveSystem == null)
            {
                _googleCloudSaveSystem = new GooglePlaySavedGamesController();
                _googleCloudSaveSystem.Initialize(_gameManager);
            }
        }

        public void LoadGame()
        {
            _googleCloudSaveSystem.LoadGame(success => Debug.Log("Cloud save loaded: " + success));
        }

        public void Save()
        {
            _googleCloudSaveSystem.SaveGame(OnLevelSaved);
        }

        private void OnLevelSaved(bool success)
        {
            if (!success)
            {
                Debug.LogWarning("Cloud save failed");
                return;
            }
            var uiWarningDialogPanel = UI.MainMenuControllers.UiMenuPanel.ShowPanel("WarningDialogPanel") as UI.MainMenuControllers.UiWarningDialogPanel;
            // The dialog receives a localization key under "text", not display text.
            uiWarningDialogPanel.Init(new Dictionary<string, object> {{"text", "ui-cloud_save_successful"}});
        }
    }
}
