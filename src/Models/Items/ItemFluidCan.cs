/*
 * Builds a fluid can item from JSON. The constructor sets both the Common craft category and the
 * FluidCans item category. GetModel fills a new instance with the shared item fields plus the
 * liquid type name and the can's volume. It reads no prefab field.
 */
using System;
using Controllers;
using Controllers.LockedData;
using ThirdParty.JSON;
using UnityEngine;
using WorkWithFiles;

namespace Models.Items
{
    [Serializable]
    public class ItemFluidCan : ItemBase
    {
        public string LiquidType;
        public float CanVolume;
        
        public ItemFluidCan() : base()
        {
            CraftCategory = CraftCategory.Common;
            ItemCategory = ItemCategory.FluidCans;
        }
        
        public static ItemFluidCan GetModel(JSONObject jsonObj)
        {
            ItemFluidCan model = new ItemFluidCan();
            model.Names = MyJsonHelper.GetListStringField(jsonObj, "names");
            model.LocalizedName = MyJsonHelper.GetStringField(jsonObj, "localized_name", "");
            model.Icon = MyJsonHelper.GetStringField(jsonObj, "icon", "");
            
            string localizedDescription = MyJsonHelper.GetStringField(jsonObj, "localized_description", "");
            // Only a non-empty description replaces the base value.
            if (!string.IsNullOrEmpty(localizedDescription))
            {
                model.LocalizedDescription = localizedDescription;
            }
        
            // A new LockedInt per model, so price objects are not shared.
            model.ShopPrice = new LockedInt();
            model.ShopPrice.Value = MyJsonHelper.GetIntField(jsonObj, "shop_price", 0);
            model.CraftTime = MyJsonHelper.GetFloatField(jsonObj, "craft_time", 0.0f);
            model.CraftPointsToLearn = MyJsonHelper.GetFloatField(jsonObj, "craft_points_to_learn", 0.0f);
            model.MaxConditionPoints = MyJsonHelper.GetFloatField(jsonObj, "max_condition_points", 0.0f);
            // LiquidType is kept as the raw string, empty when absent. CanVolume is a float that
            // falls back to 0.
            model.LiquidType = MyJsonHelper.GetStringField(jsonObj, "liquid_type", "");
            model.CanVolume = MyJsonHelper.GetFloatField(jsonObj, "can_volume", 0.0f);
            model.NeedWorkbench = MyJsonHelper.GetBoolField(jsonObj, "need_workbench", false);
            model.Recipe = MyJsonHelper.GetDictStringInt(jsonObj, "recipe");
            
            return model;
        }
    }
}
