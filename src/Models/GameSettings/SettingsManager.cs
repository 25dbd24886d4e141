/*
 * Owns the current settings preset. Initialize builds it from the settings the network service
 * returns, and SendSettings pushes its JSON back to the network service and caches it on the user
 * record. Language switching cycles through a fixed list of nine names and applies the choice to
 * NGUI's Localization right away. The static GetSystemLanguage maps the device language onto one
 * of those same names. Initialize must run first, because every instance method reads
 * CurrentPreset or _gameManager.
 */
using System;
using System.Collections.Generic;
using NGUI.Scripts.Internal;
using ThirdParty.JSON;
using UnityEngine;
using WorkWithFiles;
using Debug = UnityEngine.Debug;

namespace Models.GameSettings
{
    public class SettingsManager
    {
        private Controllers.GameManager _gameManager;
        /// <summary>
        /// Cycling order for SetNextLanguage. The spellings are the same strings that
        /// GetSystemLanguage returns.
        /// </summary>
        private List<string> _languageKeyList = new List<string>()
            {"English", "Russian", "Italian", "German", "French", "Spanish", "Portuguese", "Turkish", "Polish"};

        public GameSettingsPreset CurrentPreset { get; set; }

        public void Initialize(Controllers.GameManager gameManager)
        {
            _gameManager = gameManager;
            CurrentPreset = new GameSettingsPreset(_gameManager.NetworkService.GetSettings());
        }

        public void SendSettings()
        {
            var json = CurrentPreset.GetSerializedJson();
            _gameManager.NetworkService.SendSettings(json);

            // The same JSON object is also stored on the user record with IsDirty set, so the
            // local copy matches what was sent.
            _gameManager.NetworkService.User.Settings = json;
            _gameManager.NetworkService.User.IsDirty = true;
        }

        /// <summary>
        /// Serializes the preset stored under "ios_default" in the models data.
        /// </summary>
        JSONObject GetOptimalSettings()
        {
            var json =
                Controllers.ModelsManager
                    .ModelsData.GameSettingsPresets["ios_default"]
                    .GetSerializedJson();
            return json;
        }

        public string GetCurrentLanguage()
        {
            return CurrentPreset.CurrentLanguage;
        }

        public string SetNextLanguage()
        {
            // IndexOf returns -1 for a name that is not in the list, so an unknown language moves
            // to index 0, which is English. From Polish, the last entry at index 8, the index
            // becomes 9 and wraps to 0.
            int index = _languageKeyList.IndexOf(CurrentPreset.CurrentLanguage) + 1;
            if (index >= _languageKeyList.Count) index = 0;
            CurrentPreset.CurrentLanguage = _languageKeyList[index];
            // Changes NGUI's active language immediately. Nothing here sends the change to the
            // network; that happens only through SendSettings.
            Localization.language = CurrentPreset.CurrentLanguage;
            return CurrentPreset.CurrentLanguage;
        }

        /// <summary>
        /// Static, so it can be used before Initialize. Any SystemLanguage other than the nine
        /// listed returns "English".
        /// </summary>
        public static string GetSystemLanguage()
        {
            string systemLanguage = "English";
            if (Application.systemLanguage == SystemLanguage.Russian)
            {
                systemLanguage = "Russian";
            }
            else if (Application.systemLanguage == SystemLanguage.English)
            {
                systemLanguage = "English";
            }
            else if (Application.systemLanguage == SystemLanguage.Italian)
            {
                systemLanguage = "Italian";
            }
            else if (Application.systemLanguage == SystemLanguage.German)
            {
                systemLanguage = "German";
            }
            else if (Application.systemLanguage == SystemLanguage.French)
            {
                systemLanguage = "French";
            }
            else if (Application.systemLanguage == SystemLanguage.Spanish)
            {
                systemLanguage = "Spanish";
            }
            else if (Application.systemLanguage == SystemLanguage.Portuguese)
            {
                systemLanguage = "Portuguese";
            }
            else if (Application.systemLanguage == SystemLanguage.Polish)
            {
                systemLanguage = "Polish";
            }
            else if (Application.systemLanguage == SystemLanguage.Turkish)
            {
                systemLanguage = "Turkish";
            }
            else
            {
                systemLanguage = "English";
            }

            return systemLanguage;
        }
    }
}
