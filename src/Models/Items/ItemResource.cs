/*
 * Resource item definitions built from one JSON object. GetModel fills the common item fields and
 * the stack settings, sets the description only when it is non-empty, and attaches a conversion
 * rule only when the JSON has a "conversion" object. The constructor puts every resource in the
 * Resource craft category before any of these fields are read.
 */
using Controllers.LockedData;
using ThirdParty.JSON;
using WorkWithFiles;

namespace Models.Items
{
    public class ItemResource : ItemBase
    {
        public string Prefab;
        public bool IsMining;
        /// <summary>
        /// Stays null unless the source JSON has a "conversion" object, so readers must check for
        /// null.
        /// </summary>
        public ConversionOfItem Conversion;

        public ItemResource()
            : base()
        {
            CraftCategory = CraftCategory.Resource;
        }

        public static ItemResource GetModel(JSONObject jsonObj)
        {
            var newModel = new ItemResource()
            {
                Names = MyJsonHelper.GetListStringField(jsonObj, "names"),
                LocalizedName = MyJsonHelper.GetStringField(jsonObj, "localized_name", string.Empty),
                Icon = MyJsonHelper.GetStringField(jsonObj, "icon", string.Empty),
                Prefab = MyJsonHelper.GetStringField(jsonObj, "prefab", string.Empty),
                ShopPrice = new LockedInt() { Value = MyJsonHelper.GetIntField(jsonObj, "shop_price", 0) },
                CraftTime = MyJsonHelper.GetFloatField(jsonObj, "craft_time", 0),
                CraftPointsToLearn = MyJsonHelper.GetFloatField(jsonObj, "craft_points_to_learn", 0),
                NeedWorkbench = MyJsonHelper.GetBoolField(jsonObj, "need_workbench", false),
                IsStackable = MyJsonHelper.GetBoolField(jsonObj, "is_stackable", false),
                MaxInSlot = MyJsonHelper.GetIntField(jsonObj, "max_in_slot", 0),
                Recipe = MyJsonHelper.GetDictStringInt(jsonObj, "recipe"),
            };
            var description = MyJsonHelper.GetStringField(jsonObj, "localized_description", string.Empty);
            if (!string.IsNullOrEmpty(description))
            {
                newModel.LocalizedDescription = description;
            }
            // The nested object supplies the converter type and a result map from item name to
            // amount, for example {"convert_result": {"wood_plank": 2}}.
            if (jsonObj.HasField("conversion"))
            {
                var convObj = jsonObj["conversion"];
                newModel.Conversion = new ConversionOfItem()
                {
                    ConverterType = MyJsonHelper.GetStringField(convObj, "converter_type", string.Empty),
                    ConvertResult = MyJsonHelper.GetDictStringInt(convObj, "convert_result")
                };
            }
            return newModel;
        }
    }
}
