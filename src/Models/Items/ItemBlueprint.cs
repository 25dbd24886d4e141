/*
 * Blueprint definition read from JSON. GetModel fills names, text, price and the Item string, and
 * uses a fixed icon name rather than one from JSON.
 */
using Controllers.LockedData;
using ThirdParty.JSON;
using WorkWithFiles;

namespace Models.Items
{
    public class ItemBlueprint : ItemBase
    {
        /// <summary>
        /// Item id read from the item field; empty when missing.
        /// </summary>
        public string Item;

        public ItemBlueprint() : base()
        {
        }
        
        public static ItemBlueprint GetModel(JSONObject jsonObj)  
        {
            // The icon is always "blueprint_icon", whatever the JSON holds.
            ItemBlueprint blueprint = new ItemBlueprint
            {
                Icon = "blueprint_icon",
                
                Names = MyJsonHelper.GetListStringField(jsonObj, "names"),
                LocalizedName = MyJsonHelper.GetStringField(jsonObj, "localized_name", string.Empty)
            };

            var localizedDescription = MyJsonHelper.GetStringField(jsonObj, "localized_description", string.Empty);
	        if (!string.IsNullOrEmpty(localizedDescription))
	        {
		        blueprint.LocalizedDescription = localizedDescription;
	        }

            blueprint.ShopPrice = new LockedInt();
	        blueprint.ShopPrice.Value = MyJsonHelper.GetIntField(jsonObj, "shop_price", 0);

            blueprint.Item = MyJsonHelper.GetStringField(jsonObj, "item", string.Empty);

            return blueprint;
        }
    }
}
