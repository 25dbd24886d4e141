using System;
using Models.PlayerStats;
using NGUI.Scripts.Tweening;
using UnityEngine;
using NGUI.Scripts.UI;

namespace UI.HUD
{
    /// <summary>
    /// Shows one player stat as a fill bar and turns on a scale tween while the stat is at or below
    /// 20% of its maximum.
    /// </summary>
    public class UiChangingStatView : MonoBehaviour
    {
        public UISprite FillSprite;
        private PlayerStatChanging _stat;
        private String _maxStatLevel;
        private bool _initialized;
        public bool TwinnerEnabled;

        private TweenScale _scaleTweener;

        public void Init(PlayerStatChanging changingStat)
        {
            _stat = changingStat;
            // Formatted with no decimals; only refreshed here and in FullUpdate.
            _maxStatLevel = _stat.MaxValue.ToString(@"0");
            _initialized = true;
            _scaleTweener = GetComponent<TweenScale>();
        }

        private void Update()
        {
            // Does nothing until Init has supplied a stat and the tween component.
            if (_initialized)
            {
                FillSprite.fillAmount = _stat.CurrentValue/_stat.MaxValue;
                // Example: 15 of 100 gives a fill of 0.15, so the tween runs; at 21 it stops.
                TwinnerEnabled = FillSprite.fillAmount <= 0.2f;
                _scaleTweener.enabled = TwinnerEnabled;
            }
        }

        /// <summary>
        /// Re-reads the maximum and applies the fill at once, for cases where the maximum itself
        /// has changed.
        /// </summary>
        public void FullUpdate()
        {
            _maxStatLevel = _stat.MaxValue.ToString(@"0");
            FillSprite.fillAmount = _stat.CurrentValue/_stat.MaxValue;
        }
    }
}
