/*
 * Keeps the game's save state as one SaveModel and moves it between the running level and the
 * user's stored save data. Init decrypts the user's compressed save string into CurrentSaveString.
 * LoadGame, StartNewGame and TravelToScene each set a state flag and then ask the GameManager to
 * load a scene asynchronously. When the GameManager reports the load complete, OnSceneLoadComplete
 * reads that flag and either builds a fresh model from the new player or pushes the stored model
 * back into the player and level. SaveGame goes the other way: it snapshots the player and current
 * scene into the model, then serializes, encrypts and compresses it into the user record.
 */
using System;
using System.Diagnostics;
using Controllers.World;
using Extensions;
using Models;
using Models.GameSettings;
using Models.SaveModels;
using Network;
using ThirdParty.JSON;
using UI;
using UI.MainMenuControllers;
using UnityEngine;
using UnityEngine.SceneManagement;
using Debug = UnityEngine.Debug;
using Random = UnityEngine.Random;

namespace Controllers
{
    public class SaveLoadManager : MonoBehaviour
    {
        public static int SaveVersion = 2;

        /// <summary>
        /// Whole-game snapshot holding the player's model plus one entry per visited scene. It
        /// stays null until CreateWorldModel runs, which is why GetIngameDays and SaveLocalProgress
        /// check it.
        /// </summary>
        public SaveModel GameWorldModel;
        private GameManager _gameManager;
        /// <summary>
        /// Set just before each scene load and read when that load completes, so it tells
        /// OnSceneLoadComplete which restore path to take.
        /// </summary>
        private LoadManagerState _state;
        private bool _showIntroScene;

        /// <summary>
        /// Build indexes of non-gameplay scenes; OnSceneLoadComplete ignores loads of these, so
        /// only gameplay scenes get player and world data applied.
        /// </summary>
        public const int SCENE_CORE = 0;
        public const int SCENE_MAIN_MENU = 1;
        public const int SCENE_INTRO = 2;
        public const int SCENE_MAIN_ISLAND = 3;

        public DateTime GameStartTime { get; set; }

        /// <summary>
        /// Plain JSON of the last save. Empty means there is no save, which makes LoadGame fall
        /// back to a new game.
        /// </summary>
        private string CurrentSaveString { get; set; }


        /// <summary>
        /// Must run before LoadGame: it subscribes to scene-load completion and fills
        /// CurrentSaveString, from a bundled test reference when the debug flag is set, otherwise
        /// from the user's save data.
        /// </summary>
        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;
            _gameManager.OnSceneLoadComplete += OnSceneLoadComplete;

            if (_gameManager.ReferencesManager._savedGameDebug)
            {
                var str = _gameManager.ReferencesManager.GetReference(GameReferences.ReferencesNames.SaveGameTest);
                CurrentSaveString = WorkWithFiles.AES.Decrypt(str, "");
            }
            else
            {
                
                if (!string.IsNullOrEmpty(_gameManager.NetworkService.User.SaveData))
                {
                    // Stored data is compressed after encryption, so it is decompressed first and
                    // then decrypted; SaveLocalProgress applies the reverse order.
                    var data = StringCompression.Decompress(_gameManager.NetworkService.User.SaveData);
                    CurrentSaveString = WorkWithFiles.AES.Decrypt(data, "SAVE_ENCRYPTION_KEY_PLACEHOLDER");
                }
                else
                {
                    CurrentSaveString=string.Empty;
                }
            }
        }

        /// <summary>
        /// Shows the loader screen first because StartNewGame does not show it itself; LoadGame
        /// shows it on its own.
        /// </summary>
        public void StartIntro()
        {
            _gameManager.DisplayManager.LoaderScreen.Show();
            StartNewGame();
        }

        public void StartNewGame()
        {
            // The state is set before the load is requested so that the completion handler finds
            // it.
            _state = LoadManagerState.CreatingNewGame;
            // A new game always starts on the MainIsland scene.
            _gameManager.LevelManager.CurrentScene = "MainIsland";
            GameStartTime = DateTime.Now;
            LoadCurrentScene();
        }

        public void LoadGame()
        {
            // The model is parsed before the scene load, so the saved scene name is known here and
            // ApplyWorldModel has data when the load completes.
            if (!string.IsNullOrEmpty(CurrentSaveString))
            {
                CreateWorldModel(CurrentSaveString);
                _state = LoadManagerState.LoadingGame;
                _gameManager.DisplayManager.LoaderScreen.Show();
                _gameManager.LevelManager.CurrentScene = GameWorldModel.PlayerSaveModel.CurrentScene;
                LoadCurrentScene();
                
                GameStartTime = DateTime.Now;
            }
            else
            {
                StartNewGame();
            }
        }

        /// <summary>
        /// The current scene is written into the model before submanagers are cleared and
        /// CurrentScene changes. UpdateWorldModel keys scene data by the scene name in force at
        /// call time, so reversing the order would file the old scene's data under the new name.
        /// </summary>
        public void TravelToScene(string sceneName)
        {
            UpdateWorldModel();
            _gameManager.LevelManager.ClearAllSubmanagers();
            _gameManager.LevelManager.CurrentScene = sceneName;
            _state = LoadManagerState.Travel;
            LoadCurrentScene();
        }

        private void OnSceneLoadComplete(int loadedScene)
        {
            // Work is done only when the load left the game in LevelResourcesLoaded and the scene
            // is a gameplay scene; core, menu and intro loads and failed loads fall through.
            var failLoad = _gameManager.CurrentGameState != GameState.LevelResourcesLoaded;
            if (loadedScene != SCENE_CORE && loadedScene != SCENE_MAIN_MENU && loadedScene != SCENE_INTRO && !failLoad)
            {
                switch (_state)
                {
                    // Builds default scene state and the player's starting data, then creates an
                    // empty model and fills it, so the model holds the new scene from the start.
                    case LoadManagerState.CreatingNewGame:
                        Debug.LogWarning("CreatingNewGame");
                        CreateClearScene();
                        PlacePlayer();
                        SetPlayerInitialData();
                        CreateWorldModel();
                        UpdateWorldModel();
                        break;
                    // Loading and travel take the same path: both restore the player and level
                    // from the model already in memory, which LoadGame parsed or TravelToScene
                    // updated.
                    case LoadManagerState.LoadingGame:
                        Debug.LogWarning("LoadingGame");
                        PlacePlayer();
                        ApplyWorldModel();
                        break;
                    case LoadManagerState.Travel:
                        Debug.LogWarning("Travel");
                        PlacePlayer();
                        ApplyWorldModel();
                        break;
                }
                // Control sensitivity, water quality and test items are reapplied after every
                // gameplay scene load, whatever the state.
                InitSettings();
                CheckTestManager();
            }
        }

        private void ShowTutorial()
        {
            var uiView = _gameManager.DisplayManager.ShowView("TutorialHUDPanel");
            uiView.Init(_gameManager);
            uiView.Show();
        }

        private void PlacePlayer()
        {
        }

        /// <summary>
        /// Starting kit for a new game: play time reset to zero, one "hook" item, default skills
        /// and air-drop day 0.
        /// </summary>
        private void SetPlayerInitialData()
        {
            var player = _gameManager.LevelManager.Player;
            player.StartGameTime = DateTime.Now;
            player.TotalSecondsPlayed = 0;
            player.Inventory.Add(FactoryManager.ItemHolderFactory.GetItem("hook", 1));
            player.PlayerStatsManager.LoadDefaultSkillsData();
            player.LastAirDropDay = 0;
        }

        /// <summary>
        /// A null or empty string gives a blank SaveModel; otherwise SaveModel parses the given
        /// JSON.
        /// </summary>
        private void CreateWorldModel(string json = "")
        {
            if (string.IsNullOrEmpty(json))
            {
                GameWorldModel = new SaveModel();
            }
            else
            {
                GameWorldModel = new SaveModel(json);
            }
            
        }

        /// <summary>
        /// Replaces the player part of the model and the entry for the current scene only. Data
        /// stored under other scene names is kept, so each visited scene keeps its own state across
        /// travel. The scene container is created first if the model lacks one.
        /// </summary>
        private void UpdateWorldModel()
        {
            var player = _gameManager.LevelManager.Player;
            GameWorldModel.PlayerSaveModel = player.GetModel();
            if (GameWorldModel.AllScenesSaveModel == null)
            {
                GameWorldModel.AllScenesSaveModel = new AllScenesSaveModel();
            }
            GameWorldModel.AllScenesSaveModel.ScenesData[_gameManager.LevelManager.CurrentScene] = _gameManager.LevelManager.GetModel();
            // The scene recorded here is what LoadGame later reads to choose which scene to open.
            GameWorldModel.PlayerSaveModel.CurrentScene = _gameManager.LevelManager.CurrentScene;
        }

        /// <summary>
        /// The player is restored before the level, and the game state moves to LevelInitialized
        /// only after both.
        /// </summary>
        private void ApplyWorldModel()
        {
            var player = _gameManager.LevelManager.Player;

            player.RestoreDataFromSaveModel(GameWorldModel.PlayerSaveModel);
            _gameManager.LevelManager.RestoreFromModel(GameWorldModel);
            _gameManager.CurrentGameState = GameState.LevelInitialized;
        }

        private void LoadCurrentScene()
        {
            Debug.LogWarning("Load Scene "+_gameManager.LevelManager.CurrentScene);
            _gameManager.LoadLevelOnAsync(_gameManager.LevelManager.CurrentScene);
        }

        private void CreateClearScene()
        {
            _gameManager.LevelManager.SetDefaultSceneSettings();
            _gameManager.CurrentGameState = GameState.LevelInitialized;
        }

        private void SavedGameLoaded()
        {
            _gameManager.LevelManager.CurrentScene = GameWorldModel.PlayerSaveModel.CurrentScene;
            InitSettings();
            _gameManager.CurrentGameState = GameState.LevelInitialized;
        }

        /// <summary>
        /// Saves first, then changes the recorded scene in memory only, so the stored save data
        /// still names the previous scene until the next save. This load goes straight through
        /// SceneManager and sets no state flag.
        /// </summary>
        public void LoadProgressOnScene(string sceneName)
        {
            SaveGame(false);
            GameWorldModel.PlayerSaveModel.CurrentScene = sceneName;
            SceneManager.LoadScene(sceneName, LoadSceneMode.Single);
        }

        /// <summary>
        /// Returns the decrypted save fetched from the network service, or an empty string when
        /// nothing came back.
        /// </summary>
        private string GetProgressFromServer()
        {
            string savedGame = _gameManager.NetworkService.LoadSavedGame();
            if (!string.IsNullOrEmpty(savedGame))
            {
                var result = WorkWithFiles.AES.Decrypt(savedGame, "");
                Debug.Log("GetProgressFromServer()" + result);
                return result;
            }
            else
            {
                Debug.Log("GetProgressFromServer()is EMPTY");
                return string.Empty;
            }
        }

        /// <summary>
        /// The model is refreshed from live objects before it is serialized; achievements and
        /// ratings are then saved alongside it.
        /// </summary>
        public void SaveGame(bool onBed = false)
        {
            UpdateWorldModel();
            SaveLocalProgress();
            _gameManager.DataManager.SocialManager.AchievementsController.SaveLocalAchievements();
            _gameManager.DataManager.SocialManager.RatingsController.SaveLocalRatings();
        }

        /// <summary>
        /// Prefers a fresh serialization of the model. With no model, the previous
        /// CurrentSaveString is written back unchanged.
        /// </summary>
        private void SaveLocalProgress()
        {
            if (GameWorldModel != null)
            {
                var jsonResult = GameWorldModel.GetSerializedJson();
                CurrentSaveString = jsonResult.ToString();
                Debug.Log("SaveLocalProgress from GameWorldModel: " + CurrentSaveString);
            }
            else if(!string.IsNullOrEmpty(CurrentSaveString))
            {
                Debug.Log("SaveLocalProgress from CurrentSaveString: " + CurrentSaveString);
            }
            // Encrypts then compresses, the reverse of Init, and flags the user record as changed.
            _gameManager.NetworkService.User.SaveData = StringCompression.Compress(WorkWithFiles.AES.Encrypt(CurrentSaveString, "SAVE_ENCRYPTION_KEY_PLACEHOLDER"));
            _gameManager.NetworkService.User.IsDirty = true;
        }

        private void SaveProgressToParseServer(string currentSaveString)
        {
            Debug.Log("SaveProgressToParseServer = " + currentSaveString);
            _gameManager.NetworkService.SaveGame(currentSaveString);
        }

        /// <summary>
        /// When testing is enabled, each ItemsToAdd entry (item key to count) is added to the
        /// inventory on every gameplay scene load, saved games included.
        /// </summary>
        private void CheckTestManager()
        {
            var test = _gameManager.DataManager.GameTestingManager;
            if (test.Enabled)
            {
                foreach (var item in test.ItemsToAdd)
                {
                    _gameManager.LevelManager.Player.Inventory.Add(FactoryManager.ItemHolderFactory.GetItem(item.Key, item.Value));
                }
            }
        }

        private void InitSettings()
        {
            var playerController = _gameManager.LevelManager.Player;
            var settingsModel = _gameManager.DataManager.SettingsManager;
            playerController.MoveController.SensivityMult = settingsModel.CurrentPreset.ControlSensivity;

            // The water controller is looked up in the loaded scene and skipped when the scene has
            // none.
            var waterController = FindObjectOfType<WaterVolumeController>();
            if (waterController!=null)
            {
                waterController.SetWaterQuality(settingsModel.CurrentPreset.WaterQuality);
            }
        }


        /// <summary>
        /// Whole in-game days: saved play seconds divided by one day-night cycle, rounded down. For
        /// example, 1000 seconds with a 300-second cycle gives 3. It uses the model's saved
        /// seconds, so it reflects the last UpdateWorldModel, not live play time.
        /// </summary>
        public int GetIngameDays()
        {
            if (GameWorldModel != null)
            {
                return Mathf.FloorToInt(GameWorldModel.PlayerSaveModel.TotalSecondsPlayed/_gameManager.LevelManager.WorldController.GameTimeController.GetFullCycleTime());
            }

            return 0;
        }

    }
}
