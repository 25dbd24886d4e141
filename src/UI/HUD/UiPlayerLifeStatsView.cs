/*
 * Hands the player's health, hunger and thirst stats to their bar views and passes the player to
 * the oxygen gauge.
 */
using Models;
using Models.PlayerStats;

namespace UI.HUD
{
    public class UiPlayerLifeStatsView : UiBaseWidget
    {
        public UiChangingStatView HealthView;
        public UiChangingStatView HungerView;
        public UiChangingStatView ThirstView;
        public UiOxygenLevelView OxygenLevelView;

        protected override void OnInitialize()
        {
            PlayerViewController playerVC = GameManager.LevelManager.Player;
            HealthView.Init(playerVC.PlayerStatsManager.Health);
            HungerView.Init(playerVC.PlayerStatsManager.Hunger);
            ThirstView.Init(playerVC.PlayerStatsManager.Thirst);
            OxygenLevelView.Init(playerVC);
        }
    }
}
