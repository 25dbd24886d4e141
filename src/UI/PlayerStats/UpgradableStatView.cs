/*
 * Shows one upgradable player stat: its icon, localized name, level, and progress toward the
 * current level's maximum. Initialize stores the stat and draws it, and UpdateView redraws from
 * the stored stat.
 */
using Models;
using Models.PlayerStats;
using NGUI.Scripts.Internal;
using NGUI.Scripts.UI;
using UnityEngine;

namespace UI.PlayerStats
{
    public class UpgradableStatView : MonoBehaviour
    {
        public UISprite StatIcon;
        public UILabel StatTitle;
        public UILabel StatLevelInfo;
        public UILabel StatProgressInfo;
        public UISprite StatProgressSprite;

        private PlayerStatUpgradable _stat;

        public void Initialize(PlayerStatUpgradable stat)
        {
            _stat = stat;
            UpdateView();
        }

        public void UpdateView()
        {
            StatIcon.spriteName = _stat.StatIcon;
            StatTitle.text = Localization.Get(_stat.StatNameLocalized);
            // Levels are zero-based in the model and one-based on screen, so CurrentLevel 0 shows
            // level 1.
            StatLevelInfo.text = Localization.Get("ui-level") + " " + (_stat.CurrentLevel + 1);
            StatProgressInfo.text = GetStatProgressString();
            // The bar fills by the fraction of the current level's maximum, e.g. 25 of 100 fills a
            // quarter.
            StatProgressSprite.fillAmount = _stat.CurrentValue / _stat.MaxOnLevels[_stat.CurrentLevel];
        }

        private string GetStatProgressString()
        {
            return _stat.CurrentValue.ToString("0") + "/" + _stat.MaxOnLevels[_stat.CurrentLevel].ToString("0");
        }
    }
}
