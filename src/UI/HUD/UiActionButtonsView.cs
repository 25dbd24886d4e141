/*
 * Routes each HUD action button to the matching handler on the level's player controller once the
 * widget is initialised. Use and sprint listen to press events, which report both the down and the
 * up state; the rest react to clicks.
 */
using NGUI.Scripts.Internal;
using UnityEngine;

namespace UI.HUD
{
    public class UiActionButtonsView : UiBaseWidget
    {
        public GameObject AttackButton;

        public GameObject JumpButton;
        public GameObject SprintButton;
        public GameObject MapButton;
        public GameObject StatsPanelButton;
        public GameObject StatsButton;
        public ButtonController UseButton;

        protected override void OnInitialize()
        {
            base.OnInitialize();
            // The player must already exist in the level manager, because the handlers are bound
            // to this instance and are never rebound.
            var playerVC = GameManager.LevelManager.Player;
            UIEventListener.Get(UseButton.gameObject).onPress += playerVC.UseButtonPressed;
            UIEventListener.Get(AttackButton).onClick += playerVC.AttackButtonClicked;
            UIEventListener.Get(JumpButton).onClick += playerVC.JumpButtonClicked;
            UIEventListener.Get(SprintButton).onPress += playerVC.SprintButtonPressed;
            UIEventListener.Get(MapButton).onClick += playerVC.MapButtonClicked;
            UIEventListener.Get(StatsPanelButton).onClick += playerVC.StatsPanelButtonClicked;
            UIEventListener.Get(StatsButton).onClick += playerVC.StatsButtonClicked;
        }
    }
}
