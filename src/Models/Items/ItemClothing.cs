/*
 * Clothing definition read from JSON. GetModel fills names, text, icon, prefab, price, crafting
 * values, condition, recipe, wear point and effects. The wear point string is kept as read and
 * also mapped to a WearPoint value, which is None for anything other than head, body, legs or
 * feet. Every clothing item belongs to the Clothing craft category.
 */
using Controllers.LockedData;
using ThirdParty.JSON;
using WorkWithFiles;
using System.Collections.Generic;

namespace Models.Items
{
    public class ItemClothing : ItemBase
    {
        public string Prefab;
        public string WearPoint;
        /// <summary>
        /// Maps effect names to integer values, read from the effects field.
        /// </summary>
        public Dictionary<string, int> Effects;

	    /// <summary>
	    /// Parsed form of WearPoint; stays None from the constructor unless the string matches.
	    /// </summary>
	    public WearPoint WearPointType;
	    
	    public ItemClothing() : base()
	    {
		    CraftCategory = Items.CraftCategory.Clothing;
		    WearPointType = Items.WearPoint.None;
	    }

	    public static ItemClothing GetModel(JSONObject jsonObj)
        {
            ItemClothing itemClothing = new ItemClothing
            {
                Names = MyJsonHelper.GetListStringField(jsonObj, "names"),
                LocalizedName = MyJsonHelper.GetStringField(jsonObj, "localized_name", string.Empty),
                Icon = MyJsonHelper.GetStringField(jsonObj, "icon", string.Empty),
                Prefab = MyJsonHelper.GetStringField(jsonObj, "prefab", string.Empty)
            };

	        var localizedDescription = MyJsonHelper.GetStringField(jsonObj, "localized_description", string.Empty);
	        if (!string.IsNullOrEmpty(localizedDescription))
	        {
		        itemClothing.LocalizedDescription = localizedDescription;
	        }
	        
	        itemClothing.ShopPrice = new LockedInt();
	        itemClothing.ShopPrice.Value = MyJsonHelper.GetIntField(jsonObj, "shop_price", 0);

	        itemClothing.CraftTime = MyJsonHelper.GetFloatField(jsonObj, "craft_time", 0.0f);
            itemClothing.CraftPointsToLearn = MyJsonHelper.GetFloatField(jsonObj, "craft_points_to_learn", 0.0f);

            // Clothing reads its own max condition, which CreateItemHolder uses as a new holder's
            // starting condition.
            itemClothing.MaxConditionPoints = MyJsonHelper.GetFloatField(jsonObj, "max_condition_points", 0.0f);

            itemClothing.NeedWorkbench = MyJsonHelper.GetBoolField(jsonObj, "need_workbench", false);

            itemClothing.Recipe = MyJsonHelper.GetDictStringInt(jsonObj, "recipe");
            
            itemClothing.WearPoint = MyJsonHelper.GetStringField(jsonObj, "wear_point", string.Empty);

	        // Comparisons are exact and case-sensitive, so "Head" or " head" leaves WearPointType
	        // at None.
	        if (itemClothing.WearPoint == "head")
	        {
		        itemClothing.WearPointType = Items.WearPoint.Head;
	        }

	        if (itemClothing.WearPoint == "body")
	        {
		        itemClothing.WearPointType = Items.WearPoint.Body;
	        }
	        if (itemClothing.WearPoint == "legs")
	        {
		        itemClothing.WearPointType = Items.WearPoint.Legs;
	        }
	        if (itemClothing.WearPoint == "feet")
	        {
		        itemClothing.WearPointType = Items.WearPoint.Feet;
	        }

            // Stays whatever GetDictStringInt returns for a missing effects field.
            itemClothing.Effects = MyJsonHelper.GetDictStringInt(jsonObj, "effects");

            return itemClothing;
        }
    }
}
