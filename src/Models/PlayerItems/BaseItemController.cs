/*
 * Base for the controllers that run the player's held item. It stores the selected ItemHolder, the
 * hands controller and cached player references, and it shows and hides the hands. Input arrives
 * through the virtual click methods and per-frame work through ManualUpdate, all of which do
 * nothing here. Subclasses hook into selection, initialization, enable and disable. Initialize
 * must run first, because every other member reads the references it caches.
 */
using Controllers;
using Controllers.PlayerActions;
using Controllers.World.Base;
using Models.Items;
using Models.PlayerItems.HandsControllers;
using Models.PlayerItems.ItemControllers;
using UI.HUD;
using UnityEngine;
using NGUI.Scripts.Internal;

namespace Models.PlayerItems
{
    public class BaseItemController : MonoBehaviour
    {
        public ItemHolder SelectedItem { get; protected set; }

        protected GameManager GameManager;
        protected PlayerViewController Player;
        protected PlayerEquipmentController EquipmentController;
        protected BaseHandsController HandsController;

        protected bool RunMode = false;

        /// <summary>
        /// Caches the player and its equipment controller from the level manager, then calls
        /// OnControllerInitialize, so overrides can already use these references.
        /// </summary>
        public void Initialize(GameManager gameManager, BaseHandsController handsController)
        {
            GameManager = gameManager;
            Player = GameManager.LevelManager.Player;
            EquipmentController = Player.PlayerEquipmentController;
            HandsController = handsController;

            OnControllerInitialize();
        }

        /// <summary>
        /// The order matters. SelectedItem is set and the hands are cleared before the hands are
        /// activated and OnControllerEnable runs, and OnItemWasSelected runs last. Selection hooks
        /// can therefore read SelectedItem and anything the enable hook prepared.
        /// </summary>
        public void ItemWasSelected(ItemHolder itemHolder)
        {
            SelectedItem = itemHolder;
            HandsController.ClearHands();
            
            EnableController();
            OnItemWasSelected(itemHolder);
            
        }

        public void EnableController()
        {
            HandsController.gameObject.SetActive(true);

            OnControllerEnable();
        }

        /// <summary>
        /// Leaves the controller with no selection and hidden hands, and subclasses see that state
        /// in OnControllerDisable.
        /// </summary>
        public void DisableController()
        {
            HandsController.ClearHands();
            SelectedItem = null;
            HandsController.gameObject.SetActive(false);

            OnControllerDisable();
        }

        /// <summary>
        /// Subtracts from the stack. For example, 3 minus 1 leaves 2 and only refreshes the
        /// quickslots, while 1 minus 1 reaches 0: that clears the active slot's holder and the slot
        /// itself, refreshes, and then switches equipment to empty hands. A result below 0 is
        /// handled the same as 0.
        /// </summary>
        protected void ReduceItemAmount(int amount)
        {
            SelectedItem.Amount -= amount;

            if (SelectedItem.Amount <= 0)
            {
                SelectedItem = null;
                Player.Interface.QuickslotsPanel.ActiveSlot.ItemHolder = null;
                Player.Interface.QuickslotsPanel.ActiveSlot = null;
            }

            Player.Interface.QuickslotsPanel.Refresh();
            if (SelectedItem == null)
                EquipmentController.SetEmptyHands();
        }

        #region Controlls transfer

        public virtual void AttackClicked()
        {
            
        }

        public virtual void ReloadClicked()
        {

        }

        public virtual void PlusClicked()
        {

        }

        public virtual void MinusClicked()
        {

        }

        public virtual void RotateClicked()
        {

        }

        public virtual void ReloadFinished()
        {

        }
        #endregion

        // Control Unity Events Proxying to Child Classes
        // Besause in some subclasse we could rewrite them,
        // These methods necessary to prevent incorrect behaves
        // when we use inherited base methods, e.g. Start.

        #region Unity Methods

        protected virtual void OnItemWasSelected(ItemHolder itemHolder) {}

        protected virtual void OnControllerInitialize() {}

        protected virtual void OnControllerEnable() {}

        protected virtual void OnControllerDisable() {}

        public virtual void ManualUpdate(float deltaTime) {}
        #endregion
    }
}
