/*
 * On reload, plays the hands' reload animation and calls the gun controller's reload with 3.
 */
using UI.HUD;

namespace Models.PlayerItems.ItemControllers
{
    public class RifleItemController : FireWeaponController
    {
        public override void ReloadClicked()
        {
            base.ReloadClicked();
            HandsController.SetAnimation(HandsAnimationType.Reload);
            GunController.ReloadWeapon(3);
        }
    }
}
