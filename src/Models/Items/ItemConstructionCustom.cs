/*
 * Builds a custom construction item from one JSON object. GetModel creates the model through the
 * constructor, which files it under the Construction craft category and makes it selectable. It
 * then copies each JSON field into the model, using the default passed to each helper call when a
 * field is absent. Last, it maps the construction_type_custom string onto ConstructionCustomType.
 * Each call returns a new, independent model.
 */
using Controllers.LockedData;
using ThirdParty.JSON;
using UnityEngine;
using WorkWithFiles;

namespace Models.Items
{
    public class ItemConstructionCustom : ItemBase
    {
        public string Prefab;
        public string TemplatePrefab;
        public ConstructionCustomType ConstructionType;
        
        public ItemConstructionCustom() : base()
        {
            CraftCategory = CraftCategory.Construction;
            IsSelectable = true;
        }
        
        public static ItemConstructionCustom GetModel(JSONObject jsonObj)
        {
            ItemConstructionCustom model = new ItemConstructionCustom();
            model.Names = MyJsonHelper.GetListStringField(jsonObj, "names");
            model.LocalizedName = MyJsonHelper.GetStringField(jsonObj, "localized_name", "");
            model.Icon = MyJsonHelper.GetStringField(jsonObj, "icon", "");
            model.Prefab = MyJsonHelper.GetStringField(jsonObj, "prefab", "");
            model.TemplatePrefab = MyJsonHelper.GetStringField(jsonObj, "template_prefab", "");
            
            string localizedDescription = MyJsonHelper.GetStringField(jsonObj, "localized_description", "");
            // The description is assigned only when the JSON holds a non-empty one, so an empty or
            // absent entry leaves whatever value the base class gave LocalizedDescription.
            if (!string.IsNullOrEmpty(localizedDescription))
            {
                model.LocalizedDescription = localizedDescription;
            }
        
            // A new LockedInt is made for each model before its Value is set, so no two models
            // share one price object.
            model.ShopPrice = new LockedInt();
            model.ShopPrice.Value = MyJsonHelper.GetIntField(jsonObj, "shop_price", 0);
            model.CraftTime = MyJsonHelper.GetFloatField(jsonObj, "craft_time", 0.0f);
            model.CraftPointsToLearn = MyJsonHelper.GetFloatField(jsonObj, "craft_points_to_learn", 0.0f);
            model.MaxConditionPoints = MyJsonHelper.GetFloatField(jsonObj, "max_condition_points", 0.0f);
            model.NeedWorkbench = MyJsonHelper.GetBoolField(jsonObj, "need_workbench", false);
            model.IsStackable = MyJsonHelper.GetBoolField(jsonObj, "is_stackable", false);
            model.MaxInSlot = MyJsonHelper.GetIntField(jsonObj, "max_in_slot", 0);
            model.Recipe = MyJsonHelper.GetDictStringInt(jsonObj, "recipe");
            
            string constructionTypeCustom = MyJsonHelper.GetStringField(
                jsonObj, "construction_type_custom", "");
            // The comparisons are exact and case-sensitive, and at most one of them can match. Any
            // other value, such as the empty default or "Door", leaves ConstructionType at its
            // enum default.
            if (constructionTypeCustom == "window")
                model.ConstructionType = ConstructionCustomType.Window;
            if (constructionTypeCustom == "door")
                model.ConstructionType = ConstructionCustomType.Door;
            if (constructionTypeCustom == "wallplaced")
                model.ConstructionType = ConstructionCustomType.WallPlaced;
        
            return model;
        }
    }
}
