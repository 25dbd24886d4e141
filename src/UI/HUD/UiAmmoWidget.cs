/*
 * Shows the current weapon's loaded ammo, its total reserve, an icon and a fill bar, driven by the
 * equipment controller's ammo-change event. The widget starts hidden and is shown only while the
 * event reports a weapon; a null weapon hides it.
 */
using Models;
using Models.Items;
using NGUI.Scripts.Internal;
using NGUI.Scripts.UI;

namespace UI.HUD
{
    public class UiAmmoWidget : UiBaseWidget
    {
        public UILabel AmmoLabel;
        public UISprite IconSprite;
        public UISprite FilledSprite;
        private PlayerViewController _playerViewController;
        private int _oldAmmoCount;

        protected override void OnInitialize()
        {
            _playerViewController = GameManager.LevelManager.Player;
            _playerViewController.PlayerEquipmentController.OnAmmoChange += OnAmmoChange;
            Disable();
        }

        private void OnAmmoChange(ItemFirearm weaponItem, int ammo, int fullAmmo, ItemAmmo ammoItem)
        {
            // A negative total leaves the last known reserve count in place, so updates that carry
            // only the loaded count keep the old total.
            if (fullAmmo >= 0)
            {
                _oldAmmoCount = fullAmmo;
            }

            if (weaponItem != null)
            {
                // The ammo item is read only in this branch and must not be null here.
                AmmoLabel.text = ammo + @"/" + _oldAmmoCount;
                IconSprite.spriteName = ammoItem.Icon;
                GameHelper.SetSpriteSizeByHeight(IconSprite, 100, 0);
                // The cast avoids integer division. Example: 12 loaded of a 30 maximum fills 0.4.
                FilledSprite.fillAmount = (float) ammo/weaponItem.MaxAmmo;
                Enable();
            }
            else
            {
                Disable();
            }
        }

        private void OnDestroy()
        {
            _playerViewController.PlayerEquipmentController.OnAmmoChange -= OnAmmoChange;
        }
    }
}
