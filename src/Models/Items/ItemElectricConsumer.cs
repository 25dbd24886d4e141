/*
 * Builds an electric consumer item from JSON. The constructor marks it as a Common craft item, and
 * ItemGroundPlaced makes it selectable. GetModel fills a new instance with the shared item and
 * prefab fields plus a Power value. Missing fields take the default passed to each helper call.
 */
using System;
using Controllers.LockedData;
using ThirdParty.JSON;
using UnityEngine;
using WorkWithFiles;

namespace Models.Items
{
    [Serializable]
    public class ItemElectricConsumer : ItemGroundPlaced
    {
        public int Power;
        
        public ItemElectricConsumer() : base()
        {
            // The category is fixed here, and GetModel does not change it.
            CraftCategory = CraftCategory.Common;
        }
        
        public static ItemElectricConsumer GetModel(JSONObject jsonObj)
        {
            ItemElectricConsumer model = new ItemElectricConsumer();
            model.Names = MyJsonHelper.GetListStringField(jsonObj, "names");
            model.LocalizedName = MyJsonHelper.GetStringField(jsonObj, "localized_name", "");
            model.Icon = MyJsonHelper.GetStringField(jsonObj, "icon", "");
            
            model.Prefab = MyJsonHelper.GetStringField(jsonObj, "prefab", "");
            model.TemplatePrefab = MyJsonHelper.GetStringField(jsonObj, "template_prefab", "");
            
            string localizedDescription = MyJsonHelper.GetStringField(jsonObj, "localized_description", "");
            // Only a non-empty description overwrites the base class's LocalizedDescription.
            if (!string.IsNullOrEmpty(localizedDescription))
            {
                model.LocalizedDescription = localizedDescription;
            }
        
            // A fresh LockedInt per model keeps the price object unshared.
            model.ShopPrice = new LockedInt();
            model.ShopPrice.Value = MyJsonHelper.GetIntField(jsonObj, "shop_price", 0);
            model.CraftTime = MyJsonHelper.GetFloatField(jsonObj, "craft_time", 0.0f);
            model.CraftPointsToLearn = MyJsonHelper.GetFloatField(jsonObj, "craft_points_to_learn", 0.0f);
            model.MaxConditionPoints = MyJsonHelper.GetFloatField(jsonObj, "max_condition_points", 0.0f);
            model.NeedWorkbench = MyJsonHelper.GetBoolField(jsonObj, "need_workbench", false);
            // Power is an int read from the power field, and it is 0 when the field is absent.
            model.Power = MyJsonHelper.GetIntField(jsonObj, "power", 0);
            model.Recipe = MyJsonHelper.GetDictStringInt(jsonObj, "recipe");
        
            return model;

        }
    }
}
