/*
 * Item controller for farming items. Selecting one puts its placement template at the player's
 * carry point. Attack creates a farming object at the template's pose and uses up one item, but
 * only once the template's FarmingPlacementController reports IsReady.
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

namespace Models.PlayerItems.ItemControllers
{
    public class FarmingItemController : BaseItemController
    {
        protected override void OnControllerEnable()
        {
            base.OnControllerEnable();
            GameManager.LevelManager.Player.Interface.MainHud.SwitchHudMode(MainHudMode.Simple);
        }

        /// <summary>
        /// An item that is not an ItemFarming, or that has no TemplatePrefab, gets no template, and
        /// AttackClicked then does nothing for it.
        /// </summary>
        protected override void OnItemWasSelected(ItemHolder itemHolder)
        {
            var item = itemHolder.Item as ItemFarming;
            if (item != null && !string.IsNullOrEmpty(item.TemplatePrefab))
            {
                HandsController.InstantiatedWeapon = GameResourcesManager.InstantiateFromReferenceScaleSaving(item.TemplatePrefab,
                    Player.CarryObjectPoint);

                HandsController.InstantiatedWeapon.GetComponent<FarmingPlacementController>().Init(Player);
            }
        }

        public override void AttackClicked()
        {
            base.AttackClicked();

            ItemFarming item = SelectedItem.Item as ItemFarming;
            if (item != null &&
                !string.IsNullOrEmpty(item.TemplatePrefab) &&
                HandsController.InstantiatedWeapon.GetComponent<FarmingPlacementController>().IsReady)
            {
                CreateFarmingGroundObject(item, HandsController.InstantiatedWeapon);
            }
        }

        /// <summary>
        /// Passes the template's world position and Euler rotation to the world objects creator,
        /// then takes one item from the stack. That can empty the slot and switch to empty hands.
        /// </summary>
        void CreateFarmingGroundObject(ItemBase item, GameObject referenceObj)
        {
            GameManager.LevelManager.WorldObjectsCreator.CreateFarmingObject(item as ItemGroundPlaced, referenceObj.transform.position, referenceObj.transform.rotation.eulerAngles, -1);
            ReduceItemAmount(1);
        }
    }
}
