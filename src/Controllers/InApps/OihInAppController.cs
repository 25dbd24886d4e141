/*
 * Sells coin packages for real money through Unity IAP. Init reads the packages from the MoneyShop
 * reference, registers each one under its per-store ids, starts IAP initialization and then works
 * out each package's display amounts from the prices known at that moment. OnInitialized stores
 * the store controller that BuyConsumable and GetPrice depend on; until it arrives, purchases are
 * refused and prices fall back to each package's DefaultPriceTag. Coins are credited in
 * ProcessPurchase, which adds them, passes the transaction id to the network service and completes
 * the purchase.
 */
using System.Collections.Generic;
using Controllers.GameReferences;
using Controllers.Shop;
using ThirdParty.JSON;
using UnityEngine;
using UnityEngine.Purchasing;

namespace Controllers.InApps
{
    /// <summary>
    /// Покупки за реальные деньги (Unity IAP): пакеты монет из референса MoneyShop.
    /// Монеты начисляются только в ProcessPurchase, то есть после оплаты.
    /// </summary>
    public class OihInAppController : MonoBehaviour, IStoreListener
    {
        /// <summary>
        /// Static, so the controller from OnInitialized is shared by every instance;
        /// InitializePurchasing clears it before each new initialization.
        /// </summary>
        public static IStoreController m_StoreController;
        private static IExtensionProvider m_StoreExtensionProvider;

        private GameManager _gameManager;

        public List<ShopItemMoneyModel> MoneyItems { get; private set; }

        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;

            MoneyItems = new List<ShopItemMoneyModel>();
            var moneyShop = new JSONObject(_gameManager.ReferencesManager.GetReference(ReferencesNames.MoneyShop));
            foreach (var itemJson in moneyShop.list)
            {
                MoneyItems.Add(new ShopItemMoneyModel(itemJson));
            }

            InitializePurchasing();
            // m_StoreController was just set to null, so unless OnInitialized has already run,
            // every price used here is the package's DefaultPriceTag.
            InitializeCurrencyDepensiveData();
        }

        private void InitializePurchasing()
        {
            // Clearing it first makes BuyConsumable refuse purchases until this initialization
            // reports back through OnInitialized.
            m_StoreController = null;
            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            foreach (var item in MoneyItems)
            {
                // The product id is the package's InnerName, and the same id maps to each store's
                // own product id; ProcessPurchase and BuyConsumable look packages up by that
                // InnerName.
                builder.AddProduct(item.InnerName, item.ProductType, new IDs
                {
                    { item.GooglePlayId, GooglePlay.Name },
                    { item.AppStoreId, AppleAppStore.Name },
                    { item.AmazoneId, AmazonApps.Name }
                });
            }

            UnityPurchasing.Initialize(this, builder);
        }

        /// <summary>
        /// Количество монет и выгода пакета относительно самого невыгодного курса (монет за единицу цены).
        /// </summary>
        public void InitializeCurrencyDepensiveData()
        {
            // regularRate ends as the lowest coins-per-price ratio among packages with a positive
            // price. Example: 100 coins at 1.0 and 1200 coins at 10.0 give rates 100 and 120, so
            // regularRate is 100.
            float regularRate = 0;
            foreach (var item in MoneyItems)
            {
                var price = GetPrice(item);
                // Packages with a zero or negative price are skipped; the first positive-priced
                // package seeds the rate, and each later one replaces it only with a lower ratio.
                if (price > 0 && (regularRate <= 0 || item.MoneyToAdd.Value / price < regularRate))
                {
                    regularRate = item.MoneyToAdd.Value / price;
                }
            }

            foreach (var item in MoneyItems)
            {
                item.Amount = item.MoneyToAdd.Value;
                // RegularAmount is what this package's price would buy at the worst rate, and
                // PlusPercent is the bonus over that. With rate 100, 1200 coins at 10.0 give
                // RegularAmount 1000 and PlusPercent (1200 - 1000) * 100 / 1000 = 20. A package
                // whose RegularAmount is 0 gets PlusPercent 0, which also avoids a division by
                // zero.
                item.RegularAmount = Mathf.RoundToInt(GetPrice(item) * regularRate);
                item.PlusPercent = item.RegularAmount > 0 ? (item.Amount - item.RegularAmount) * 100 / item.RegularAmount : 0;
            }
        }

        public void AddCaps(int caps)
        {
            var gameMoney = _gameManager.GameMoney;
            // WriteMoney receives the new total and the amount added.
            gameMoney.WriteMoney(gameMoney.GetMoneyAmount() + caps, caps);
        }

        public void BuyConsumable(string innerName)
        {
            if (m_StoreController == null)
            {
                Debug.LogWarning("BuyConsumable: store is not initialized");
                return;
            }

            var product = m_StoreController.products.WithID(innerName);
            // A purchase starts only when the store knows the id and reports it as purchasable;
            // otherwise a warning is logged and nothing is charged.
            if (product != null && product.availableToPurchase)
            {
                Debug.Log("Purchasing product: " + product.definition.id);
                m_StoreController.InitiatePurchase(product);
            }
            else
            {
                Debug.LogWarning("BuyConsumable: product is not available " + innerName);
            }
        }

        private float GetPrice(ShopItemMoneyModel item)
        {
            if (m_StoreController != null)
            {
                var product = m_StoreController.products.WithID(item.InnerName);
                // The store's localized price is used only when it is positive; otherwise the
                // package's DefaultPriceTag is used.
                if (product != null && product.metadata.localizedPrice > 0)
                {
                    return (float) product.metadata.localizedPrice;
                }
            }

            return item.DefaultPriceTag;
        }

        #region IStoreListener

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            Debug.Log("In-app purchasing initialized");
            m_StoreController = controller;
            m_StoreExtensionProvider = extensions;
        }

        public void OnInitializeFailed(InitializationFailureReason error)
        {
            Debug.LogWarning("In-app purchasing initialization failed: " + error);
        }

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
        {
            var product = args.purchasedProduct;
            // The purchased product is matched to a package by its id, which is the package's
            // InnerName registered in InitializePurchasing.
            var item = MoneyItems.Find(moneyItem => moneyItem.InnerName == product.definition.id);
            if (item == null)
            {
                Debug.LogError("ProcessPurchase: unknown product " + product.definition.id);
                // An unknown product still returns Complete, so the transaction is finished with
                // the store even though no coins are added.
                return PurchaseProcessingResult.Complete;
            }

            Debug.Log("ProcessPurchase: " + item.InnerName + " +" + item.MoneyToAdd.Value);
            // Coins are added before the transaction id is reported, and Complete is returned only
            // after both, so the transaction stays open if either call throws.
            AddCaps(item.MoneyToAdd.Value);
            _gameManager.NetworkService.WriteMoneyPurchase(product.transactionID);
            return PurchaseProcessingResult.Complete;
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
        {
            Debug.LogWarning("Purchase failed: " + (product != null ? product.definition.id : "unknown") + ", " + failureReason);
        }

        #endregion
    }
}
