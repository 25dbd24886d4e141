/*
 * Ammunition definition built from JSON. GetModel reads names, text, icon, price, damage, crafting
 * values, stacking and recipe, using defaults for missing fields. The constructor puts every ammo
 * item in the Weapons craft category.
 */
using Controllers.LockedData;
using ThirdParty.JSON;
using WorkWithFiles;

namespace Models.Items
{
    public class ItemAmmo : ItemBase
    {
        public ItemAmmo() : base()
        {
            CraftCategory = Items.CraftCategory.Weapons;
        }
        
        public static ItemAmmo GetModel(JSONObject jsonObj)
        {
            ItemAmmo itemAmmo = new ItemAmmo
            {
                Names = MyJsonHelper.GetListStringField(jsonObj, "names"),
                LocalizedName = MyJsonHelper.GetStringField(jsonObj, "localized_name", string.Empty),
                Icon = MyJsonHelper.GetStringField(jsonObj, "icon", string.Empty)
            };

	        var localizedDescription = MyJsonHelper.GetStringField(jsonObj, "localized_description", string.Empty);
	        // An empty description leaves the base value, which is null.
	        if (!string.IsNullOrEmpty(localizedDescription))
	        {
		        itemAmmo.LocalizedDescription = localizedDescription;
	        }
	        
	        // The price is held in a LockedInt and defaults to 0.
	        itemAmmo.ShopPrice = new LockedInt();
	        itemAmmo.ShopPrice.Value = MyJsonHelper.GetIntField(jsonObj, "shop_price", 0);
	        
            itemAmmo.DamagePoints = MyJsonHelper.GetFloatField(jsonObj, "damage_points", 0.0f);
            itemAmmo.CraftTime = MyJsonHelper.GetFloatField(jsonObj, "craft_time", 0.0f);
            itemAmmo.CraftPointsToLearn = MyJsonHelper.GetFloatField(jsonObj, "craft_points_to_learn", 0.0f);
            
            itemAmmo.NeedWorkbench = MyJsonHelper.GetBoolField(jsonObj, "need_workbench", false);
            
            itemAmmo.IsStackable = MyJsonHelper.GetBoolField(jsonObj, "is_stackable", false);
            // A missing max_in_slot gives 0, replacing the base default of 1.
            itemAmmo.MaxInSlot = MyJsonHelper.GetIntField(jsonObj, "max_in_slot", 0);
            
            itemAmmo.Recipe = MyJsonHelper.GetDictStringInt(jsonObj, "recipe");
            
            return itemAmmo;
        }
    }
}
