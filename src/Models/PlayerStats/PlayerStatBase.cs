/*
 * Holds a stat's name, localization key, icon and value range.
 */
using UnityEngine;
using Models.PlayerStats;

namespace Models.PlayerStats {
    public class PlayerStatBase
    {
        public string StatName;
        public string StatNameLocalized;
        public string StatIcon;
        public float MinValue = 0;
        public float MaxValue;

        public float CurrentValue;

        public PlayerStatBase() {

        }
        /// <summary>
        /// Sets names and range only. CurrentValue stays at its field value, 0 when new, until set
        /// directly.
        /// </summary>
        public void Initialize(string statName, string localizationName, float minValue, float maxValue) {
            StatName = statName;
            StatNameLocalized = localizationName;
            MinValue = minValue;
            MaxValue = maxValue;
        }
    }
}
