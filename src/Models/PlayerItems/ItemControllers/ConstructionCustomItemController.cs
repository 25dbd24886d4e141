/*
 * Places custom construction items, such as a window or a door, into slots of built pieces.
 * Selecting the item turns construction mode on and spawns the item's template as the held object.
 * Every frame, ManualUpdate snaps that template to a matching placer under the screen centre, or
 * leaves it at the carry point if none is found. AttackClicked runs the same search, places the
 * real object and takes one item. Disabling the controller turns construction mode off.
 */
using Controllers;
using Controllers.World.Base;
using Models.Items;
using Models.MapConstructions;
using UnityEngine;

namespace Models.PlayerItems.ItemControllers
{
    /// <summary>
    /// Fits a window or a door from the quick slot into a free custom placer of a built piece.
    /// </summary>
    public class ConstructionCustomItemController : BaseItemController
    {
        private const float RAYCAST_DISTANCE = 10;

        protected override void OnItemWasSelected(ItemHolder itemHolder)
        {
            GameManager.LevelManager.ConstructionManager.SetConstructionMode(true);
            HandsController.InstantiatedWeapon = GameResourcesManager.InstantiateFromReference((itemHolder.Item as ItemConstructionCustom).TemplatePrefab, null);
        }

        protected override void OnControllerDisable()
        {
            GameManager.LevelManager.ConstructionManager.SetConstructionMode(false);
        }

        public override void ManualUpdate(float deltaTime)
        {
            if (HandsController.InstantiatedWeapon == null)
                return;

            var templateTransform = HandsController.InstantiatedWeapon.transform;
            var placer = FindFreePlacer();
            if (placer != null)
            {
                templateTransform.position = placer.transform.position;
                templateTransform.rotation = placer.transform.rotation;
            }
            else
            {
                // Only the position is set here, so the template keeps the rotation of the last
                // placer it snapped to.
                templateTransform.position = Player.CarryObjectPoint.transform.position;
            }
        }

        public override void AttackClicked()
        {
            var placer = FindFreePlacer();
            if (placer != null)
            {
                placer.MainObject.PlaceCustomObject(SelectedItem.Item as ItemConstructionCustom, placer);
                ReduceItemAmount(1);
            }
        }

        private ConstructionCustomPartPlacer FindFreePlacer()
        {
            // Viewport point (0.5, 0.5) is the centre of the screen, so the ray follows the main
            // camera's aim.
            var ray = Camera.main.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));
            var placer = Player.RaycastWhileNotFound<ConstructionCustomPartPlacer>(ray, RAYCAST_DISTANCE);
            var item = SelectedItem.Item as ItemConstructionCustom;
            // A placer counts only if its ConnectableCustomObjects contains the selected item's
            // ConstructionType. A placer meant for another type gives null, so the template does
            // not snap to it and no item is used.
            return placer != null && placer.ConnectableCustomObjects.Contains(item.ConstructionType) ? placer : null;
        }
    }
}
