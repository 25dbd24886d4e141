using NGUI.Scripts.Interaction;
using NGUI.Scripts.Internal;
using NGUI.Scripts.UI;
using Models;
using UnityEngine;
using Controllers;
using Controllers.Shop;
using UnityEngine.Purchasing;
using InApps = Controllers.InApps;

namespace UI.ShopUi
{
    public class ShopIapSlotController : MonoBehaviour
    {
        public UISprite Icon;
        public UILabel AmountLabel;
        public UILabel PlusPercentLabel;
        public GameObject TagObject;
        public UILabel TagLabel;
        public ButtonController BuyButton;

        private GameManager _gameManager;
        private ShopItemMoneyModel _itemModel;

        public void Init(GameManager gameManager, ShopItemMoneyModel shopItem)
        {
            _gameManager = gameManager;
            _itemModel = shopItem;

            Icon.spriteName = _itemModel.Icon;
            GameHelper.SetSpriteSizeByHeight(Icon, 178, 224);
            AmountLabel.text = _itemModel.Amount.ToString();

            InitializeProfitFields();

            SetPrice();

            UIEventListener.Get(BuyButton.gameObject).onClick += BuyClicked;
        }

        private void InitializeProfitFields()
        {
            if (_itemModel.PlusPercent > 0)
            {
                int percent = _itemModel.PlusPercent;
                int percentToRound = percent - percent%5 + 5;
                PlusPercentLabel.text = "+" + percentToRound + "%";
            }
            else
            {
                PlusPercentLabel.enabled = false;
            }

            if (!string.IsNullOrEmpty(_itemModel.Tag))
            {
                TagObject.SetActive(true);
                TagLabel.text = Localization.Get(_itemModel.Tag);
            }
            else
            {
                TagObject.SetActive(false);
            }
        }

        private void SetPrice()
        {
#if UNITY_ANDROID || UNITY_IOS
            if (InApps.OihInAppController.m_StoreController != null)
            {
                var product = InApps.OihInAppController.m_StoreController.products.WithID(_itemModel.InnerName);
                BuyButton.Label.text = product.metadata.localizedPriceString + " " + product.metadata.isoCurrencyCode;
                return;
            }
#endif

            BuyButton.Label.text = _itemModel.DefaultPriceTag + "USD";
        }

        public void BuyClicked(GameObject go)
        {
#if UNITY_ANDROID || UNITY_IOS
            _gameManager.ShopManager.InAppController.BuyConsumable(_itemModel.InnerName);
#endif
        }
    }
}
