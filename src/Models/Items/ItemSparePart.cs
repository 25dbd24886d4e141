/*
 * Spare part item definitions built from JSON by GetModel. It reads the common display, price,
 * craft and recipe fields, sets the description only when it is non-empty, and always marks the
 * part as breakable, whatever the JSON contains. The constructor places spare parts in the Common
 * craft category.
 */
using Controllers.LockedData;
using ThirdParty.JSON;
using WorkWithFiles;

namespace Models.Items
{
    public class ItemSparePart : ItemBase
    {
        public string Prefab;
        public string TemplatePrefab;

        public ItemSparePart()
            : base()
        {
            CraftCategory = CraftCategory.Common;
        }

        public static ItemSparePart GetModel(JSONObject jsonObj)
        {
            // IsBreakable is set to true in code, not read from JSON.
            var newModel = new ItemSparePart()
            {
                Names = MyJsonHelper.GetListStringField(jsonObj, "names"),
                LocalizedName = MyJsonHelper.GetStringField(jsonObj, "localized_name", string.Empty),
                Icon = MyJsonHelper.GetStringField(jsonObj, "icon", string.Empty),
                ShopPrice = new LockedInt() { Value = MyJsonHelper.GetIntField(jsonObj, "shop_price", 0) },
                CraftTime = MyJsonHelper.GetFloatField(jsonObj, "craft_time", 0),
                CraftPointsToLearn = MyJsonHelper.GetFloatField(jsonObj, "craft_points_to_learn", 0),
                MaxConditionPoints = MyJsonHelper.GetFloatField(jsonObj, "max_condition_points", 0),
                NeedWorkbench = MyJsonHelper.GetBoolField(jsonObj, "need_workbench", false),
                Recipe = MyJsonHelper.GetDictStringInt(jsonObj, "recipe"),
                IsBreakable = true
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
