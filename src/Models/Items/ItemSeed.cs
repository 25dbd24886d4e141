/*
 * Seed item definitions built from JSON by GetModel, which reads names, icon, the plant name, shop
 * price and stack settings, but none of the craft fields. The constructor sets the item category
 * to Seeds rather than a craft category.
 */
using Controllers.LockedData;
using ThirdParty.JSON;
using WorkWithFiles;

namespace Models.Items
{
    public class ItemSeed : ItemBase
    {
        /// <summary>
        /// Read from "base_plant", empty when missing.
        /// </summary>
        public string BasePlant;

        public ItemSeed()
            : base()
        {
            ItemCategory = ItemCategory.Seeds;
        }

        public static ItemSeed GetModel(JSONObject jsonObj)
        {
            var newModel = new ItemSeed()
            {
                Names = MyJsonHelper.GetListStringField(jsonObj, "names"),
                LocalizedName = MyJsonHelper.GetStringField(jsonObj, "localized_name", string.Empty),
                Icon = MyJsonHelper.GetStringField(jsonObj, "icon", string.Empty),
                BasePlant = MyJsonHelper.GetStringField(jsonObj, "base_plant", string.Empty),
                ShopPrice = new LockedInt() { Value = MyJsonHelper.GetIntField(jsonObj, "shop_price", 0) },
                IsStackable = MyJsonHelper.GetBoolField(jsonObj, "is_stackable", false),
                MaxInSlot = MyJsonHelper.GetIntField(jsonObj, "max_in_slot", 0)
            };
            // Only a non-empty description replaces the base value.
            var description = MyJsonHelper.GetStringField(jsonObj, "localized_description", string.Empty);
            if (!string.IsNullOrEmpty(description))
            {
                newModel.LocalizedDescription = description;
            }
            return newModel;
        }
    }
}
