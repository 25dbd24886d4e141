/*
 * Shows the in-game date, time and temperature, refreshing every frame while visible. The time
 * controller is found lazily from the world controller, so the labels start filling on the call
 * after it becomes available.
 */
using Controllers.World;
using NGUI.Scripts.UI;
using UnityEngine;

namespace UI.HUD
{
    public class UiGameTimeWidget : UiBaseWidget
    {
        public UILabel DateLabel;
        public UILabel TimeLabel;
        public UILabel TemperatureLabel;
        private GameTimeController _gameTime;

        private void Update()
        {
            if (Root.activeInHierarchy)
            {
                Refresh();
            }
        }

        public void Refresh()
        {
            if (_gameTime != null)
            {
                DateLabel.text = _gameTime.MonthName + @" " + _gameTime.MonthDay;
                // Pads minutes below ten with a zero. Example: 12 hours and 7 minutes shows "12 :
                // 07".
                TimeLabel.text = _gameTime.Hours + @" : " + (_gameTime.Minutes < 10 ? @"0" : string.Empty) + _gameTime.Minutes;
                TemperatureLabel.text = _gameTime.CurrentTemp + @" c";
            }
            else if (GameManager.LevelManager != null && GameManager.LevelManager.WorldController != null)
            {
                // This call only caches the controller; the labels update on the next Refresh.
                _gameTime = GameManager.LevelManager.WorldController.GameTimeController;
            }
        }
    }
}
