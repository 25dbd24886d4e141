/*
 * Sets up the data-side services during loading. A child "DataScripts" object hosts the component
 * managers, plain-object managers are created directly, and each receives the GameManager in a
 * fixed order. It also seeds the static RandomInt offset used by LockedInt and collects errors and
 * exceptions from Unity's log into GameErrors. ApplyMainSettings applies the current settings
 * preset to the quality level and sound volumes.
 */
using System.Collections.Generic;
using Models;
using Models.GameSettings;
using Multiplayer;
using UnityEngine;

namespace Controllers.MainManagers
{
    public class DataManager : MonoBehaviour
    {
        #region private data

        private GameManager _gameManager;
        /// <summary>
        /// Parent object for the component managers, kept under this object's transform.
        /// </summary>
        private GameObject _dataScriptsGo;

        #endregion

        #region public data

        public SettingsManager SettingsManager { get; private set; }
        public AnalyticsSystem Analytics;
        public SaveLoadManager SaveLoadManager;
        public SocialManager SocialManager;
        public GameResourcesManager ResourcesManager { get; private set; }
        public JsonMessagesManager JsonMessagesManager { get; private set; }
        public Controllers.GameTasks.GameQuestManager GameQuestManager { get; private set; }

        public List<GameErrorData> GameErrors;

        public GameTestingManager GameTestingManager { get; private set; }

        #endregion

        /// <summary>
        /// Per-run offset shared by every LockedInt. It changes on each Initialize, so values
        /// stored before that would read back differently.
        /// </summary>
        public static int RandomInt;

        public PlayerCommonParameters CommonParameters { get; private set; }

        public void Initialize(GameManager gameManager) {
            _gameManager = gameManager;

            _dataScriptsGo = new GameObject("DataScripts");
            _dataScriptsGo.transform.parent = transform;
            
            // Random.Range with ints excludes the upper bound, so the offset is between 4 and 101.
            RandomInt = Random.Range(4, 102);

            Models.FactoryManager.JsonMessageFactory.Init(_gameManager);

            SettingsManager = new SettingsManager();
            SettingsManager.Initialize(_gameManager);

            Analytics = _dataScriptsGo.AddComponent<AnalyticsSystem>();
            Analytics.StartSession();

            CommonParameters = new PlayerCommonParameters();
            CommonParameters.Initialize(_gameManager);

            SaveLoadManager = _dataScriptsGo.AddComponent<SaveLoadManager>();
            SaveLoadManager.Init(_gameManager);

            // Found among the GameManager object's children rather than added, so it must already
            // exist in the scene; otherwise Init is called on null.
            SocialManager = _gameManager.gameObject.GetComponentInChildren<SocialManager>();
            SocialManager.Init(_gameManager);

            ResourcesManager = _dataScriptsGo.AddComponent<GameResourcesManager>();
            ResourcesManager.Init(_gameManager);

            JsonMessagesManager = _dataScriptsGo.AddComponent<JsonMessagesManager>();
            JsonMessagesManager.Init(_gameManager);

            GameQuestManager = _dataScriptsGo.AddComponent<Controllers.GameTasks.GameQuestManager>();
            GameQuestManager.Initialize(_gameManager);

            GameTestingManager = new GameTestingManager();
            GameTestingManager.Initialize(_gameManager);

            // Created before the log subscription below, so the handler always has a list to add
            // to.
            GameErrors = new List<GameErrorData>();
            
            Application.logMessageReceived += ApplicationOnLogMessageReceived;
        }

        /// <summary>
        /// Keeps only errors and exceptions; warnings, asserts and plain logs are ignored.
        /// </summary>
        private void ApplicationOnLogMessageReceived(string condition, string stackTrace, LogType type) {
            if (type == LogType.Error || type == LogType.Exception) {
                var data = new GameErrorData(type, condition, stackTrace);
                GameErrors.Add(data);
            }
        }

        /// <summary>
        /// Needs the SoundManager, which the loading sequence creates after this manager, so call
        /// this only once loading has reached that stage. The single SoundVolume value drives both
        /// effects and music.
        /// </summary>
        public void ApplyMainSettings() {
            QualitySettings.SetQualityLevel(SettingsManager.CurrentPreset.GraphicsQuality);
            _gameManager.SoundManager.SetCommonFxVolume(SettingsManager.CurrentPreset.SoundVolume);
            _gameManager.SoundManager.SetCommonMusicVolume(SettingsManager.CurrentPreset.SoundVolume);
        }
    }
}
