/*
 * Handles two HUD mode buttons: one opens the in-game shop, the other opens the interactive panel
 * in non-shop mode. Both actions are ignored while the player holds a raft hook that is not in
 * hand, which IsHook checks against the current item controller.
 */
using Controllers;
using Models.PlayerItems.ItemControllers;
using NGUI.Scripts.Internal;
using NGUI.Scripts.UI;
using UI.HUD.raft;
using UI.Menu;
using UnityEngine;

namespace UI.HUD
{
    public class UiModeButtonsView : UiBaseWidget
    {
        public GameObject InteractivePanelButton;
        public GameObject ItemsShopButton;

        private Models.PlayerViewController _player;

        protected override void OnInitialize()
        {
            base.OnInitialize();

            _player = GameManager.LevelManager.Player;
            UIEventListener.Get(InteractivePanelButton).onClick += OnInteractiveClick;
            UIEventListener.Get(ItemsShopButton).onClick += OnItemsShopClick;
        }

        private void OnItemsShopClick(GameObject go)
        {
            if (IsHook())
            {
                return;
            }

            // The shop prefab is created under the first UI root, so it sits above the other HUD
            // widgets.
            var shopView = GameResourcesManager.AddChildFromReference(UIRoot.list[0].gameObject, "IngameShopPanel").GetComponent<UIView>();
            shopView.Init(GameManager);

            ((UiNewShopView) shopView).SetMoneyMode(false);
        }

        private void OnInteractiveClick(GameObject go)
        {
            if (IsHook())
            {
                return;
            }

            // AsShop is set before Init because Init passes it down to the left panel.
            var panel = GameManager.DisplayManager.ShowView(@"InteractiveHUDPanel") as InteractiveHudPanel;
            panel.AsShop = false;
            panel.Init(GameManager);
        }

        private bool IsHook()
        {
            // The cast yields null for any item controller that is not a hook, so other items
            // never block the buttons.
            var hookController =
                    GameManager.LevelManager.Player.PlayerEquipmentController.GetCurrentItemController() as
                        RaftHookController;
            if (hookController != null && hookController.HookState != HookState.InHand)
            {
                return true;
            }

            return false;
        }
    }
}
