/*
 * Shows an oxygen gauge only while the player's oxygen is below 100, with the fill set to current
 * over maximum. The enabled flag means the root object is activated or deactivated only when the
 * state changes.
 */
using Models;
using UnityEngine;
using NGUI.Scripts.UI;

namespace UI.HUD
{
    public class UiOxygenLevelView : MonoBehaviour
    {
        public GameObject RootObj;
        public UISprite StateSprite;
        private PlayerViewController _playerViewController;
        private bool _enabled;

        public void Init(PlayerViewController playerVC)
        {
            _playerViewController = playerVC;
            _enabled = false;
            RootObj.SetActive(false);
        }

        private void Update()
        {
            // Until Init supplies a player, nothing happens.
            if (_playerViewController == null) return;

            var o2Level = _playerViewController.PlayerStatsManager.O2Level;
            // The threshold is the fixed value 100, not the stat's maximum. Example: 40 of 100
            // shows the gauge filled to 0.4.
            if (o2Level.CurrentValue < 100)
            {
                if (!_enabled)
                {
                    _enabled = true;
                    RootObj.SetActive(true);
                }
                StateSprite.fillAmount = o2Level.CurrentValue / o2Level.MaxValue;
            }
            else if (_enabled)
            {
                _enabled = false;
                RootObj.SetActive(false);
            }
        }
    }
}
