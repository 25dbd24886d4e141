/*
 * Pistol version of the firearm controller: it names the in-hand model, and when reload is clicked
 * it starts a real reload with an animation and the gun controller.
 */
using Controllers.PlayerActions;
using Controllers.World.Base;
using Models.Items;
using Models.PlayerItems.HandsControllers;
using Models.PlayerItems.ItemControllers;
using UI.HUD;
using UnityEngine;
using NGUI.Scripts.Internal;

namespace Models.PlayerItems.ItemControllers
{
    public class PistolItemController : FireWeaponController
    {
        protected override void OnItemWasSelected(ItemHolder itemHolder)
        {
            base.OnItemWasSelected(itemHolder);
            HandsController.InstantiatedWeapon.name = "gun";
        }

        /// <summary>
        /// The base call plays the reload sound first, then the Reload animation runs and the
        /// GunController reload starts.
        /// </summary>
        public override void ReloadClicked()
        {
            base.ReloadClicked();

            HandsController.SetAnimation(HandsAnimationType.Reload);
            GunController.ReloadWeapon(1.5f);
        }
    }
}
