/*
 * Flag button for the game language: Initialize builds the language-to-sprite map and shows the
 * flag of the current setting, and each click advances the settings to the next language and shows
 * its flag. A language name missing from the map makes the dictionary lookup throw.
 */
using System.Collections.Generic;
using Controllers;
using NGUI.Scripts.UI;
using UnityEngine;

namespace UI.MainMenuControllers
{
    public class LanguageSelector : MonoBehaviour
    {
        public UISprite FlagSprite;

        private GameManager _gameManager;
        /// <summary>
        /// Maps language names, as the settings manager returns them, to flag sprite names.
        /// </summary>
        private Dictionary<string, string> _langToFlag;

        public void Initialize(GameManager gameManager)
        {
            _gameManager = gameManager;
            // The map must be built before the lookup in the next call.
            InitializeSprites();
            GetLanguageFromSettings();
        }

        private void GetLanguageFromSettings()
        {
            FlagSprite.spriteName = _langToFlag[_gameManager.DataManager.SettingsManager.GetCurrentLanguage()]; 
        }

        /// <summary>
        /// Called by NGUI when the button is clicked.
        /// </summary>
        void OnClick()
        {
            // The settings manager chooses the next language and returns its name.
            var curLang = _gameManager.DataManager.SettingsManager.SetNextLanguage();
            FlagSprite.spriteName = _langToFlag[curLang];
        }

        private void InitializeSprites()
        {
            _langToFlag = new Dictionary<string, string>();
            _langToFlag["English"] = "Flag_UsEng";
            _langToFlag["Russian"] = "Flag_Russia";
            _langToFlag["Italian"] = "Flag_Italy";
            _langToFlag["German"] = "Flag_Germany";
            _langToFlag["French"] = "Flag_France";
            _langToFlag["Spanish"] = "Flag_Spain";
            _langToFlag["Portuguese"] = "Flag_Portugal";
            _langToFlag["Turkish"] = "Flag_Turkey";
            _langToFlag["Polish"] = "Flag_Poland";
        }
    }
}
