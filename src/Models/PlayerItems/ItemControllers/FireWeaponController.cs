/*
 * Item controller for firearms. Selection spawns the in-hand model, looks up the ammo item and
 * reports the ammo counts. Attack fires a hitscan shot from the screen centre if a round is
 * loaded. When a reload finishes, rounds move from the inventory into the weapon. Loaded rounds
 * are stored in the ItemHolder's AmmoAmount and spare rounds in the inventory under the weapon's
 * Ammo name; each change is reported through OnAmmoChange when it has listeners.
 */
using Controllers;
using Controllers.PlayerActions;
using Controllers.World.Base;
using Models.Items;
using Models.MapConstructions;
using Models.PlayerItems.HandsControllers;
using Models.PlayerItems.ItemControllers;
using UI.HUD;
using UnityEngine;
using Controllers.WeaponControllers;

namespace Models.PlayerItems.ItemControllers
{
    public class FireWeaponController : BaseItemController
    {
        protected ItemFirearm WeaponItem;
        protected ItemAmmo AmmoItem;
        protected GunController GunController;

        protected override void OnControllerEnable()
        {
            base.OnControllerEnable();
            GameManager.LevelManager.Player.Interface.MainHud.SwitchHudMode(MainHudMode.Weapon);
        }

        /// <summary>
        /// Reads SelectedItem, which ItemWasSelected has already set to itemHolder. The
        /// OnAmmoChange call passes the weapon, the loaded count, the spare count in the inventory
        /// and the ammo item.
        /// </summary>
        protected override void OnItemWasSelected(ItemHolder itemHolder)
        {
            WeaponItem = SelectedItem.Item as ItemFirearm;
            HandsController.InstantiatedWeapon = GameResourcesManager.InstantiateFromReferenceScaleSaving(WeaponItem.InHandPrefab,
                HandsController.WeaponPlacer);
            HandsController.SetAnimation(HandsAnimationType.Idle);

            GunController = HandsController.InstantiatedWeapon.GetComponent<GunController>();
            GunController.Initialize(Player);

            AmmoItem = FactoryManager.ItemBasePool.GetItem(WeaponItem.Ammo) as ItemAmmo;
            if (Player.PlayerEquipmentController.OnAmmoChange != null)
            {
                Player.PlayerEquipmentController.OnAmmoChange.Invoke(WeaponItem, SelectedItem.AmmoAmount, Player.Inventory.GetAmountResourceByName(WeaponItem.Ammo), AmmoItem);
            }
        }

        /// <summary>
        /// Fills the weapon up to MaxAmmo from the inventory. With MaxAmmo 8 and 3 loaded there is
        /// room for 5: 12 spare rounds move 5, while 2 spare rounds move 2. A full weapon or no
        /// spare ammo returns early, with no notification or refresh.
        /// </summary>
        public override void ReloadFinished()
        {
            base.ReloadFinished();

            int availableToFillAmount = WeaponItem.MaxAmmo - SelectedItem.AmmoAmount;

            if (availableToFillAmount == 0)
            {
                return;
            }

            int ammoAmount = Player.Inventory.GetAmountResourceByName(WeaponItem.Ammo);

            if (ammoAmount == 0)
            {
                return;
            }

            if (availableToFillAmount < ammoAmount)
            {
                SelectedItem.AmmoAmount += availableToFillAmount;
                Player.Inventory.RemoveAmountResourceByName(WeaponItem.Ammo, availableToFillAmount);
            }
            else
            {
                SelectedItem.AmmoAmount += ammoAmount;
                Player.Inventory.RemoveAmountResourceByName(WeaponItem.Ammo, ammoAmount);
            }

            if (Player.PlayerEquipmentController.OnAmmoChange != null)
            {
                Player.PlayerEquipmentController.OnAmmoChange.Invoke(WeaponItem, SelectedItem.AmmoAmount, Player.Inventory.GetAmountResourceByName(WeaponItem.Ammo), AmmoItem);
            }

            // Marks the inventory for refresh and redraws the quickslots, so the spent spare ammo
            // is shown.
            Player.Inventory.NeedsRefresh = true;
            Player.Interface.QuickslotsPanel.Refresh();
        }

        /// <summary>
        /// With no rounds loaded, it plays the empty sound and stops. Otherwise the ray, up to
        /// ShootRange, hits any IHitable once with the ammo item and pushes a Rigidbody with an
        /// impulse of 10 along the ray. One round is spent whether or not anything was hit.
        /// </summary>
        public override void AttackClicked()
        {
            base.AttackClicked();

            int ammoAmount = SelectedItem.AmmoAmount;
            if (ammoAmount == 0)
            {
                GameManager.SoundManager.PlayGameFxForced(WeaponItem.EmptySound);
                return;
            }

            HandsController.SetAnimation(HandsAnimationType.Attack);

            GameManager.SoundManager.PlayGameFxForced(WeaponItem.ShotSound);

            GunController.MakeShotEffect();
            
            Ray ray = Player.PlayerCamera.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));

            RaycastHit hit;
            if (Player.RaycastIgnorePlayer(ray, out hit, WeaponItem.ShootRange))
            {
                IHitable hitable = hit.collider.gameObject.GetComponent<IHitable>();
                if (hitable != null)
                {
                    hitable.Hit(AmmoItem, 1);
                }

                Rigidbody rigidbody = hit.collider.gameObject.GetComponent<Rigidbody>();
                if (rigidbody != null)
                {
                    rigidbody.AddForce(ray.direction.normalized * 10, ForceMode.Impulse);
                }
            }

            SelectedItem.AmmoAmount -= 1;
            if (Player.PlayerEquipmentController.OnAmmoChange != null)
            {
                Player.PlayerEquipmentController.OnAmmoChange.Invoke(WeaponItem, SelectedItem.AmmoAmount, Player.Inventory.GetAmountResourceByName(WeaponItem.Ammo), AmmoItem);
            }
        }

        /// <summary>
        /// Only plays the reload sound. Subclasses start the reload itself, and ReloadFinished
        /// moves the rounds.
        /// </summary>
        public override void ReloadClicked()
        {
            base.ReloadClicked();

            GameManager.SoundManager.PlayGameFx(WeaponItem.ReloadSound);
        }
    }
}
