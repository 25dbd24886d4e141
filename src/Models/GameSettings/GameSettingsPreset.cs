/*
 * Holds the player's five settings values. The constructor reads them from a JSON object, and
 * GetSerializedJson writes them back under the same keys, so a serialized preset can be fed to the
 * constructor again.
 */
using Controllers;
using NGUI.Scripts.Internal;
using ThirdParty.JSON;
using UnityEngine;
using WorkWithFiles;
using Debug = UnityEngine.Debug;

namespace Models.GameSettings
{
    public class GameSettingsPreset
    {
        public float ControlSensivity;
        public float SoundVolume;
        public int GraphicsQuality;
        public int WaterQuality;
        public string CurrentLanguage;

        private static int _defaultWaterQuality = 0;
        private static float _defaultControlSensivity = 0.5f;
        private static float _defaultSoundVolume = 0.5f;
        private static int _defaultGraphicsQuality = 1;

        public GameSettingsPreset(JSONObject presetJson, string language = "")
        {
            // Each field is read through MyJsonHelper together with its static default: 0.5 for
            // sensitivity and volume, 1 for graphics quality and 0 for water quality.
            ControlSensivity = MyJsonHelper.GetFloatField(presetJson, "ControlSensivity", _defaultControlSensivity);
            SoundVolume = MyJsonHelper.GetFloatField(presetJson, "SoundVolume", _defaultSoundVolume);
            GraphicsQuality = MyJsonHelper.GetIntField(presetJson, "GraphicsQuality", _defaultGraphicsQuality);
            WaterQuality = MyJsonHelper.GetIntField(presetJson, "WaterQuality", _defaultWaterQuality);
            // A non-empty language argument takes precedence over the JSON. Otherwise the JSON
            // "CurrentLanguage" value is read, with "English" as the default passed to the helper.
            CurrentLanguage = !string.IsNullOrEmpty(language)
                ? language
                : MyJsonHelper.GetStringField(presetJson, "CurrentLanguage", "English");
        }

        public JSONObject GetSerializedJson()
        {
            var preset = new JSONObject();
            preset.AddField("ControlSensivity", ControlSensivity);
            preset.AddField("SoundVolume", SoundVolume);
            preset.AddField("GraphicsQuality", GraphicsQuality);
            preset.AddField("WaterQuality", WaterQuality);
            preset.AddField("CurrentLanguage", CurrentLanguage);
            return preset;
        }
    }
}
