/*
 * Item definitions for decor items and workbenches, each built from one JSON object by its static
 * GetModel. GetModel reads each field by key through MyJsonHelper, using the given default when
 * the key is absent, and wraps the shop price in a LockedInt. The constructor runs first and sets
 * the craft category, so GetModel only adds the data-driven fields on top of it.
 */
using Controllers.LockedData;
using ThirdParty.JSON;
using WorkWithFiles;

namespace Models.Items
{
    public class ItemOutside : ItemBase
    {
        public string Prefab;
        public string TemplatePrefab;

        /// <summary>
        /// Runs after the base constructor, so Decor replaces whatever craft category the base set.
        /// </summary>
        public ItemOutside()
            : base()
        {
            CraftCategory = CraftCategory.Decor;
        }

        public static ItemOutside GetModel(JSONObject jsonObj)
        {
            var newModel = new ItemOutside()
            {
                Names = MyJsonHelper.GetListStringField(jsonObj, "names"),
                LocalizedName = MyJsonHelper.GetStringField(jsonObj, "localized_name", string.Empty),
                Icon = MyJsonHelper.GetStringField(jsonObj, "icon", string.Empty),
                Prefab = MyJsonHelper.GetStringField(jsonObj, "prefab", string.Empty),
                TemplatePrefab = MyJsonHelper.GetStringField(jsonObj, "template_prefab", string.Empty),
                ShopPrice = new LockedInt() { Value = MyJsonHelper.GetIntField(jsonObj, "shop_price", 0) },
                CraftTime = MyJsonHelper.GetFloatField(jsonObj, "craft_time", 0),
                CraftPointsToLearn = MyJsonHelper.GetFloatField(jsonObj, "craft_points_to_learn", 0),
                MaxConditionPoints = MyJsonHelper.GetFloatField(jsonObj, "max_condition_points", 0),
                NeedWorkbench = MyJsonHelper.GetBoolField(jsonObj, "need_workbench", false),
                Recipe = MyJsonHelper.GetDictStringInt(jsonObj, "recipe")
            };
            // The description is assigned only when non-empty, so a missing or blank
            // "localized_description" keeps the value the base class already holds.
            var description = MyJsonHelper.GetStringField(jsonObj, "localized_description", string.Empty);
            if (!string.IsNullOrEmpty(description))
            {
                newModel.LocalizedDescription = description;
            }
            return newModel;
        }
    }
}

namespace Models.Items.SpecialItems
{
    /// <summary>
    /// Prefab and TemplatePrefab are not declared here, so they come from ItemGroundPlaced.
    /// </summary>
    public class ItemWorkbench : ItemGroundPlaced
    {
        /// <summary>
        /// Read from "have_inventory", default false.
        /// </summary>
        public bool HaveInventory;
        /// <summary>
        /// Read from "inventory_slots", default 0.
        /// </summary>
        public int InventorySlots;

        public ItemWorkbench()
            : base()
        {
            CraftCategory = CraftCategory.Common;
        }

        public static ItemWorkbench GetModel(JSONObject jsonObj)
        {
            // Unlike ItemOutside, the description is assigned unconditionally with a null default,
            // so a missing "localized_description" overwrites any base value with whatever the
            // helper returns for that default.
            return new ItemWorkbench()
            {
                Names = MyJsonHelper.GetListStringField(jsonObj, "names"),
                LocalizedName = MyJsonHelper.GetStringField(jsonObj, "localized_name", string.Empty),
                Icon = MyJsonHelper.GetStringField(jsonObj, "icon", string.Empty),
                LocalizedDescription = MyJsonHelper.GetStringField(jsonObj, "localized_description", null),
                Prefab = MyJsonHelper.GetStringField(jsonObj, "prefab", string.Empty),
                TemplatePrefab = MyJsonHelper.GetStringField(jsonObj, "template_prefab", string.Empty),
                ShopPrice = new LockedInt() { Value = MyJsonHelper.GetIntField(jsonObj, "shop_price", 0) },
                CraftTime = MyJsonHelper.GetFloatField(jsonObj, "craft_time", 0),
                CraftPointsToLearn = MyJsonHelper.GetFloatField(jsonObj, "craft_points_to_learn", 0),
                MaxConditionPoints = MyJsonHelper.GetFloatField(jsonObj, "max_condition_points", 0),
                NeedWorkbench = MyJsonHelper.GetBoolField(jsonObj, "need_workbench", false),
                Recipe = MyJsonHelper.GetDictStringInt(jsonObj, "recipe"),
                HaveInventory = MyJsonHelper.GetBoolField(jsonObj, "have_inventory", false),
                InventorySlots = MyJsonHelper.GetIntField(jsonObj, "inventory_slots", 0)
            };
        }
    }
}
