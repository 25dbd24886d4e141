/*
 * Shows the player's gold and opens the in-game shop. The label is filled once from the current
 * amount and then kept in step by the money-changed event.
 */
using Controllers;
using NGUI.Scripts.Internal;
using NGUI.Scripts.UI;
using UI.Menu;
using UnityEngine;

namespace UI.HUD
{
    public class UiGoldInfoWidget : UiBaseWidget
    {
        public GameObject OpenShopButton;
        public UILabel GoldAmountLabel;

        protected override void OnInitialize()
        {
            UIEventListener.Get(OpenShopButton).onClick += ShopButtonClicked;
            GoldAmountLabel.text = GameManager.GameMoney.GetMoneyAmount().ToString();
            GameManager.GameMoney.OnMoneyChanged += goldAmount => { GoldAmountLabel.text = goldAmount.ToString(); };
        }

        private void ShopButtonClicked(GameObject go)
        {
            // The shop is created as a child of the first UI root and initialised, rather than
            // shown through the display manager.
            var shop = GameResourcesManager.AddChildFromReference(UIRoot.list[0].gameObject, "IngameShopPanel").GetComponent<UIView>();
            shop.Init(GameManager);
        }
    }
}
