/*
 * Item controller for ground-placed items other than farming ones. Selection puts the item's
 * placement template at the carry point and initializes its GroundPlacementItemController. Attack
 * creates the object at the template's position and rotation and takes one item from the stack.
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
    public class GroundplacedItemController : BaseItemController
    {
        protected override void OnControllerEnable()
        {
            base.OnControllerEnable();
            GameManager.LevelManager.Player.Interface.MainHud.SwitchHudMode(MainHudMode.Simple);
        }

        /// <summary>
        /// ItemFarming items get no template here, and neither do items with an empty
        /// TemplatePrefab.
        /// </summary>
        protected override void OnItemWasSelected(ItemHolder itemHolder)
        {
            var item = itemHolder.Item as ItemGroundPlaced;
            if (!string.IsNullOrEmpty(item.TemplatePrefab) && !(item is ItemFarming))
            {
                HandsController.InstantiatedWeapon = GameResourcesManager.InstantiateFromReferenceScaleSaving(item.TemplatePrefab,
                    Player.CarryObjectPoint);

                HandsController.InstantiatedWeapon.GetComponent<GroundPlacementItemController>().Init(Player);
            }
        }

        /// <summary>
        /// No readiness check is made here, unlike for farming items, so each attack places an
        /// object while the item has a TemplatePrefab.
        /// </summary>
        public override void AttackClicked()
        {
            base.AttackClicked();

            ItemGroundPlaced item = SelectedItem.Item as ItemGroundPlaced;
            if (!string.IsNullOrEmpty(item.TemplatePrefab))
            {
                CreateBaseGroundObject(item, HandsController.InstantiatedWeapon);
            }
        }

        void CreateBaseGroundObject(ItemBase item, GameObject referenceObj)
        {
            GameManager.LevelManager.WorldObjectsCreator.CreateGroundPlacementObject(item as ItemGroundPlaced, referenceObj.transform.position, referenceObj.transform.rotation.eulerAngles, -1);
            ReduceItemAmount(1);
        }
    }
}
