/*
 * Describes one purchasable money pack, filled from a JSON object with the snake_case keys shown
 * in the sample inside the class. The constructor copies each key into a field and turns
 * product_type into a Unity Purchasing ProductType.
 */
using Controllers.LockedData;
using ThirdParty.JSON;
using UnityEngine.Purchasing;

namespace Controllers.Shop
{
    public class ShopItemMoneyModel
    {
        /*
            {
                "inner_name":"NemoPack",
                "localized_name":"nemo_fish_pack",
                "google_play_id":"nemo_pack_android_id",
                "app_store_id":"nemo_pack_ios_id",
                "amazone_id":"nemo_pack_amazone_id",
                "default_price_tag":1,
                "product_type":"non_consumable",
                "icon":"nemo_pack",
                "tag":"best_offer",
                "money_to_add":350
            }
            */
        public string InnerName=string.Empty;
        public string LocalizedName = string.Empty;
        public ProductType ProductType = ProductType.Consumable;
        public string GooglePlayId=string.Empty;
        public string AppStoreId=string.Empty;
        public string AmazoneId=string.Empty;
        /// <summary>
        /// Stays -1 unless the constructor sets it from default_price_tag.
        /// </summary>
        public float DefaultPriceTag=-1;
        public string Icon=string.Empty;
        public string Tag=string.Empty;
        /// <summary>
        /// PlusPercent, RegularAmount and Amount are not read from the JSON and keep their defaults
        /// after construction.
        /// </summary>
        public int PlusPercent = 0;
        /// <summary>
        /// Read and written through its Value property, as the constructor does.
        /// </summary>
        public LockedInt MoneyToAdd=new LockedInt();
        public int RegularAmount;
        public int Amount;

        public ShopItemMoneyModel(JSONObject json)
        {
            InnerName = json["inner_name"].str;
            LocalizedName = json["localized_name"].str;
            // Only the exact string "consumable" gives Consumable; any other string, such as
            // "non_consumable", gives NonConsumable.
            if (json["product_type"].str == "consumable")
            {
                ProductType = ProductType.Consumable;
            }
            else
            {
                ProductType = ProductType.NonConsumable;
            }
            GooglePlayId = json["google_play_id"].str;
            AppStoreId = json["app_store_id"].str;
            AmazoneId = json["amazone_id"].str;
            Icon = json["icon"].str;
            Tag = json["tag"].str;
            DefaultPriceTag = json["default_price_tag"].n ;
            // The JSON number is truncated toward zero when cast to int, so 350.9 would give 350.
            MoneyToAdd.Value = (int)json["money_to_add"].n;
        }
    }
}
