/*
 * Builds the options screen from four slider prefabs placed in a grid and loads their positions
 * from the current settings preset. On save it writes the slider positions back into that preset,
 * sends it and returns to the main menu. Sound volume is applied live as its slider moves, and
 * video quality is applied on open and on save. The other values reach the preset only on save.
 * Init needs a "GameManager" entry in its parameters, because InitSettings and the volume callback
 * read the inherited GameManager field.
 */
using System.Collections.Generic;
using Controllers;
using NGUI.Scripts.Interaction;
using NGUI.Scripts.Internal;
using UnityEngine;

namespace UI.MainMenuControllers
{
    public class UiOptionsPanel : UiMenuPanel
    {
        public UIGrid CommonGrid;
        public UiMenuButton SaveAndCloseButton;
        private UiMenuSlider _videoQuality;
        private UiMenuSlider _soundVolume;
        private UiMenuSlider _controlSensivity;
        private UiMenuSlider _waterQuality;

        private int _videoQualityValue;
        private float _soundVolumeValue;
        private float _controlSensivityValue;
        private int _waterQualityValue;

        public override void Init(Dictionary<string, object> param = null)
        {
            base.Init(param);

            UIEventListener.Get(SaveAndCloseButton.gameObject).onClick = SaveAndCloseButtonClicked;
            _videoQuality = GameResourcesManager.AddChildFromReference(CommonGrid.gameObject,"SettingsScrollBar").GetComponent<UiMenuSlider>();
            // With N quality levels the slider gets N-1 steps and MaxLevel N-2, so 6 levels give
            // positions 0, 0.25 … 1 and levels 0–4.
            _videoQuality.MaxLevel = QualitySettings.names.Length - 2;
            _videoQuality.ScrollBar.numberOfSteps = QualitySettings.names.Length - 1;
            _videoQuality.Title.text = Localization.Get("video_options-quality");
            _soundVolume = GameResourcesManager.AddChildFromReference(CommonGrid.gameObject, "SettingsScrollBar").GetComponent<UiMenuSlider>();
            _soundVolume.Title.text = Localization.Get("audio_options-sound_volume");
            _soundVolume.OnSliderValueChange += soundVolume =>
            {
                GameManager.SoundManager.SetCommonFxVolume(soundVolume);
            };
            _controlSensivity = GameResourcesManager.AddChildFromReference(CommonGrid.gameObject, "SettingsScrollBar").GetComponent<UiMenuSlider>();
            _controlSensivity.Title.text = Localization.Get("control_options-control_sensivity");
            _waterQuality = GameResourcesManager.AddChildFromReference(CommonGrid.gameObject, "SettingsScrollBar").GetComponent<UiMenuSlider>();
            // Two steps make the water slider either 0 or 1, matching the stored integer.
            _waterQuality.MaxLevel = 1;
            _waterQuality.ScrollBar.numberOfSteps = 2;
            _waterQuality.Title.text = Localization.Get("video_options-water_quality");

            CommonGrid.repositionNow = true;
            InitSettings();
        }

        private void InitSettings()
        {
            var settings = GameManager.DataManager.SettingsManager;

            _videoQualityValue = settings.CurrentPreset.GraphicsQuality;
            // The stored level is divided by the same N-2 that is used on save, so level 2 out of
            // 6 levels puts the slider at 0.5.
            _videoQuality.ScrollBar.value = (float)_videoQualityValue / (UnityEngine.QualitySettings.names.Length - 2);
            _soundVolumeValue = settings.CurrentPreset.SoundVolume;
            _soundVolume.ScrollBar.value = _soundVolumeValue;
            // The preset keeps sensitivity on a 0–4 scale and the slider shows a quarter of it, so
            // 2 becomes 0.5; WriteSettings multiplies by 4 again.
            _controlSensivityValue = settings.CurrentPreset.ControlSensivity / 4f;
            _controlSensivity.ScrollBar.value = _controlSensivityValue;
            // Reads the level back from the slider, so the quality applied now matches what the
            // slider shows.
            _videoQualityValue = (int)(_videoQuality.ScrollBar.value * (UnityEngine.QualitySettings.names.Length - 2));
            UnityEngine.QualitySettings.SetQualityLevel(_videoQualityValue);

            _waterQualityValue = settings.CurrentPreset.WaterQuality;
            _waterQuality.ScrollBar.value = _waterQualityValue;
        }

        private void WriteSettings()
        {
            // Truncates the slider position back to a level index, the inverse of the division in
            // InitSettings.
            _videoQualityValue = (int)(_videoQuality.ScrollBar.value * (UnityEngine.QualitySettings.names.Length - 2));
            UnityEngine.QualitySettings.SetQualityLevel(_videoQualityValue);
            _waterQualityValue = (int)_waterQuality.ScrollBar.value;


            //Запись настроек
            var settings = GameManager.DataManager.SettingsManager;
            settings.CurrentPreset.GraphicsQuality = _videoQualityValue;
            settings.CurrentPreset.SoundVolume = _soundVolume.ScrollBar.value;
            settings.CurrentPreset.ControlSensivity = _controlSensivity.ScrollBar.value * 4f;
            settings.CurrentPreset.WaterQuality = _waterQualityValue;
            settings.SendSettings();
        }

        private void SaveAndCloseButtonClicked(GameObject go)
        {
            WriteSettings();
            ShowPanel("MainMenuPanel");
            Hide();
        }
    }
}
