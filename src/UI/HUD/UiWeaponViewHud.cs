/*
 * Initialises the ammo widget, makes it visible, and binds the reload button to the player.
 */
using NGUI.Scripts.Internal;
using UnityEngine;

namespace UI.HUD
{
    public class UiWeaponViewHud : UiBaseWidget
    {
        public UiAmmoWidget AmmoWidget;
        public GameObject ReloadButton;

        protected override void OnInitialize()
        {
            base.OnInitialize();
            AmmoWidget.Initialize(GameManager);
            // Enable is called after Initialize because the ammo widget's own initialisation hides
            // it.
            AmmoWidget.Enable();
            UIEventListener.Get(ReloadButton).onClick += GameManager.LevelManager.Player.ReloadButtonClicked;
        }
    }
}
