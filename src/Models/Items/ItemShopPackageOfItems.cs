/*
 * Shop bundles that grant several items at once. GetModel reads the display fields and price,
 * marks the item as a package and loads the bundle contents as a map from item name to count from
 * "items_in_package".
 */
using System.Collections.Generic;
using Controllers.LockedData;
using ThirdParty.JSON;
using WorkWithFiles;

namespace Models.Items
{
    public class ItemShopPackageOfItems : ItemBase
    {
        /// <summary>
        /// Keys are item names and values are the amounts granted, for example {"water_bottle": 3}.
        /// </summary>
        public Dictionary<string, int> ItemsInPackage;

        public ItemShopPackageOfItems()
            : base()
        { }

        public static ItemShopPackageOfItems GetModel(JSONObject jsonObj)
        {
            // IsPackage is forced to true here, whatever the JSON holds.
            var newModel = new ItemShopPackageOfItems()
            {
                Names = MyJsonHelper.GetListStringField(jsonObj, "names"),
                LocalizedName = MyJsonHelper.GetStringField(jsonObj, "localized_name", string.Empty),
                Icon = MyJsonHelper.GetStringField(jsonObj, "icon", string.Empty),
                ShopPrice = new LockedInt() { Value = MyJsonHelper.GetIntField(jsonObj, "shop_price", 0) },
                IsPackage = true,
                ItemsInPackage = MyJsonHelper.GetDictStringInt(jsonObj, "items_in_package"),
            };
            var description = MyJsonHelper.GetStringField(jsonObj, "localized_description", string.Empty);
            if (!string.IsNullOrEmpty(description))
            {
                newModel.LocalizedDescription = description;
            }
            return newModel;
        }
    }
}
