/*
 * Builds a food item from JSON. ItemConsumable's constructor zeroes the five stat effects and
 * marks the item consumable, and this constructor sets the Common craft category. GetModel fills a
 * new instance with the shared item fields, the leave_after_use and effects maps and, when
 * present, a conversion entry. The effects map is kept whole and also copied into the matching
 * stat fields.
 */
using System;
using System.Collections.Generic;
using Controllers.LockedData;
using WorkWithFiles;
using ThirdParty.JSON;
using UnityEngine;

namespace Models.Items
{
    [Serializable]
    public class ItemFood : ItemConsumable
    {
        /// <summary>
        /// Holds every entry of the effects map, including keys that have no matching stat field.
        /// </summary>
        public Dictionary<string, int> Effects;
        
        public ConversionOfItem Conversion;
        
        public ItemFood() : base()
        {
            CraftCategory = CraftCategory.Common;
        }
        
        public static ItemFood GetModel(JSONObject jsonObj)
        {
            ItemFood model = new ItemFood();
            model.Names = MyJsonHelper.GetListStringField(jsonObj, "names");
            model.LocalizedName = MyJsonHelper.GetStringField(jsonObj, "localized_name", "");
            model.Icon = MyJsonHelper.GetStringField(jsonObj, "icon", "");
            model.Prefab = MyJsonHelper.GetStringField(jsonObj, "prefab", "");
            
            string localizedDescription = MyJsonHelper.GetStringField(jsonObj, "localized_description", "");
            if (!string.IsNullOrEmpty(localizedDescription))
            {
                model.LocalizedDescription = localizedDescription;
            }
        
            model.ShopPrice = new LockedInt();
            model.ShopPrice.Value = MyJsonHelper.GetIntField(jsonObj, "shop_price", 0);
            model.CraftTime = MyJsonHelper.GetFloatField(jsonObj, "craft_time", 0.0f);
            model.CraftPointsToLearn = MyJsonHelper.GetFloatField(jsonObj, "craft_points_to_learn", 0.0f);
            model.NeedWorkbench = MyJsonHelper.GetBoolField(jsonObj, "need_workbench", false);
            model.IsStackable = MyJsonHelper.GetBoolField(jsonObj, "is_stackable", false);
            model.MaxInSlot = MyJsonHelper.GetIntField(jsonObj, "max_in_slot", 0);
            model.Recipe = MyJsonHelper.GetDictStringInt(jsonObj, "recipe");
            model.LeaveAfterUse = MyJsonHelper.GetDictStringInt(jsonObj, "leave_after_use");
            model.Effects = MyJsonHelper.GetDictStringInt(jsonObj, "effects");
            // Each known key is copied only when present, so absent stats keep ItemConsumable's 0.
            // For example, {"hunger": 20, "thirst": -5} gives HungerEffect 20, ThirstEffect -5,
            // and 0 for the rest. Matching is exact, so "Hunger" is ignored.
            if (model.Effects.ContainsKey("health")) model.HealthEffect = model.Effects["health"];
            if (model.Effects.ContainsKey("hunger")) model.HungerEffect = model.Effects["hunger"];
            if (model.Effects.ContainsKey("thirst")) model.ThirstEffect = model.Effects["thirst"];
            if (model.Effects.ContainsKey("energy")) model.EnergyEffect = model.Effects["energy"];
            if (model.Effects.ContainsKey("comfort")) model.ComfortEffect = model.Effects["comfort"];

            // Conversion is built only when the JSON has a conversion object, and otherwise the
            // field keeps its default. Inside it, the converter type and result map are read with
            // the usual helper defaults.
            if (jsonObj.HasField("conversion"))
            {
                JSONObject conversionJsonObj = jsonObj["conversion"];
                model.Conversion = new ConversionOfItem();
                model.Conversion.ConverterType = MyJsonHelper.GetStringField(conversionJsonObj, "converter_type", "");
                model.Conversion.ConvertResult = MyJsonHelper.GetDictStringInt(conversionJsonObj, "convert_result");
            }

            return model;
        }
    }
}
