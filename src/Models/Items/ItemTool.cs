/*
 * Hand-held tools and weapons (ItemTool, ItemBow, ItemConstructionTool, ItemTorch and
 * RaftBaseHandItem) plus ItemArrow, each built from one JSON object by its own static GetModel.
 * The constructor runs first and sets the craft category; GetModel then reads every field by key
 * through MyJsonHelper, falling back to the stated default for absent keys, and wraps the shop
 * price in a LockedInt. Each class reads a slightly different set of keys, so a key read by one
 * loader is ignored by another: for example only ItemArrow reads stack settings, and only ItemTool
 * reads a conditional description.
 */
using Controllers.LockedData;
using ThirdParty.JSON;
using WorkWithFiles;

namespace Models.Items
{
    /// <summary>
    /// Prefab and InHandPrefab are inherited from ItemHandy, which this class fills alongside its
    /// own attack fields.
    /// </summary>
    public class ItemTool : ItemHandy
    {
        /// <summary>
        /// Read from "attack_time", default 0.
        /// </summary>
        public float AttackTime;
        /// <summary>
        /// Read from "is_mining", default false.
        /// </summary>
        public bool IsMining;
        /// <summary>
        /// Each sound field holds the name read from its "attack_*_sound" key, empty when the key
        /// is missing, so there is one sound per kind of surface hit.
        /// </summary>
        public string AttackAirSound;
        public string AttackWoodSound;
        public string AttackStoneSound;
        public string AttackBodySound;

        public ItemTool()
            : base()
        {
            CraftCategory = CraftCategory.Tools;
        }

        /// <summary>
        /// DamagePoints is read with the int reader here, so the JSON value goes through the
        /// integer path.
        /// </summary>
        public static ItemTool GetModel(JSONObject jsonObj)
        {
            var newModel = new ItemTool()
            {
                Names = MyJsonHelper.GetListStringField(jsonObj, "names"),
                LocalizedName = MyJsonHelper.GetStringField(jsonObj, "localized_name", string.Empty),
                Icon = MyJsonHelper.GetStringField(jsonObj, "icon", string.Empty),
                Prefab = MyJsonHelper.GetStringField(jsonObj, "prefab", string.Empty),
                InHandPrefab = MyJsonHelper.GetStringField(jsonObj, "in_hand_prefab", string.Empty),
                AttackAirSound = MyJsonHelper.GetStringField(jsonObj, "attack_air_sound", string.Empty),
                AttackWoodSound = MyJsonHelper.GetStringField(jsonObj, "attack_wood_sound", string.Empty),
                AttackStoneSound = MyJsonHelper.GetStringField(jsonObj, "attack_stone_sound", string.Empty),
                AttackBodySound = MyJsonHelper.GetStringField(jsonObj, "attack_body_sound", string.Empty),
                ShopPrice = new LockedInt() { Value = MyJsonHelper.GetIntField(jsonObj, "shop_price", 0) },
                DamagePoints = MyJsonHelper.GetIntField(jsonObj, "damage_points", 0),
                AttackTime = MyJsonHelper.GetFloatField(jsonObj, "attack_time", 0),
                CraftTime = MyJsonHelper.GetFloatField(jsonObj, "craft_time", 0),
                CraftPointsToLearn = MyJsonHelper.GetFloatField(jsonObj, "craft_points_to_learn", 0),
                MaxConditionPoints = MyJsonHelper.GetFloatField(jsonObj, "max_condition_points", 0),
                IsMining = MyJsonHelper.GetBoolField(jsonObj, "is_mining", false),
                NeedWorkbench = MyJsonHelper.GetBoolField(jsonObj, "need_workbench", false),
                Recipe = MyJsonHelper.GetDictStringInt(jsonObj, "recipe"),
            };
            // A missing or empty description leaves the base value in place.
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
    /// Derives from ItemBase directly, so it declares its own Prefab and InHandPrefab instead of
    /// inheriting them from ItemHandy.
    /// </summary>
    public class ItemArrow : ItemBase
    {
        public string Prefab;
        public string InHandPrefab;
        public float AttackTime;
        public string Ammo;
        public string PrepareSound;
        public string ShotSound;
        public float ShootRange;

        public ItemArrow()
            : base()
        {
            CraftCategory = CraftCategory.Weapons;
        }

        public static ItemArrow GetModel(JSONObject jsonObj)
        {
            // Reads the stack settings "is_stackable" and "max_in_slot", which the hand-held
            // loaders here do not, and reads no "max_condition_points". AttackTime, Ammo, the
            // sounds and ShootRange are not read, so they keep their type defaults after loading.
            return new ItemArrow()
            {
                Names = MyJsonHelper.GetListStringField(jsonObj, "names"),
                LocalizedName = MyJsonHelper.GetStringField(jsonObj, "localized_name", string.Empty),
                Icon = MyJsonHelper.GetStringField(jsonObj, "icon", string.Empty),
                Prefab = MyJsonHelper.GetStringField(jsonObj, "prefab", string.Empty),
                InHandPrefab = MyJsonHelper.GetStringField(jsonObj, "in_hand_prefab", string.Empty),
                ShopPrice = new LockedInt() { Value = MyJsonHelper.GetIntField(jsonObj, "shop_price", 0) },
                DamagePoints = MyJsonHelper.GetIntField(jsonObj, "damage_points", 0),
                CraftTime = MyJsonHelper.GetFloatField(jsonObj, "craft_time", 0),
                CraftPointsToLearn = MyJsonHelper.GetFloatField(jsonObj, "craft_points_to_learn", 0),
                NeedWorkbench = MyJsonHelper.GetBoolField(jsonObj, "need_workbench", false),
                IsStackable = MyJsonHelper.GetBoolField(jsonObj, "is_stackable", false),
                MaxInSlot = MyJsonHelper.GetIntField(jsonObj, "max_in_slot", 0),
                Recipe = MyJsonHelper.GetDictStringInt(jsonObj, "recipe")
            };
        }
    }

    /// <summary>
    /// Ranged weapon model; Prefab and InHandPrefab come from ItemHandy.
    /// </summary>
    public class ItemBow : ItemHandy
    {
        public float AttackTime;
        /// <summary>
        /// Read from "ammo", empty when missing.
        /// </summary>
        public string Ammo;
        public string PrepareSound;
        public string ShotSound;
        /// <summary>
        /// Read from "shoot_range", default 0.
        /// </summary>
        public float ShootRange;

        public ItemBow()
            : base()
        {
            CraftCategory = CraftCategory.Weapons;
        }

        public static ItemBow GetModel(JSONObject jsonObj)
        {
            // Reads the bow-specific keys "ammo", "prepare_sound", "shot_sound" and "shoot_range"
            // on top of the shared hand-item keys. No description is read, so the base value
            // stays.
            return new ItemBow()
            {
                Names = MyJsonHelper.GetListStringField(jsonObj, "names"),
                LocalizedName = MyJsonHelper.GetStringField(jsonObj, "localized_name", string.Empty),
                Icon = MyJsonHelper.GetStringField(jsonObj, "icon", string.Empty),
                Prefab = MyJsonHelper.GetStringField(jsonObj, "prefab", string.Empty),
                InHandPrefab = MyJsonHelper.GetStringField(jsonObj, "in_hand_prefab", string.Empty),
                ShopPrice = new LockedInt() { Value = MyJsonHelper.GetIntField(jsonObj, "shop_price", 0) },
                AttackTime = MyJsonHelper.GetFloatField(jsonObj, "attack_time", 0),
                CraftTime = MyJsonHelper.GetFloatField(jsonObj, "craft_time", 0),
                CraftPointsToLearn = MyJsonHelper.GetFloatField(jsonObj, "craft_points_to_learn", 0),
                MaxConditionPoints = MyJsonHelper.GetFloatField(jsonObj, "max_condition_points", 0),
                NeedWorkbench = MyJsonHelper.GetBoolField(jsonObj, "need_workbench", false),
                Recipe = MyJsonHelper.GetDictStringInt(jsonObj, "recipe"),
                Ammo = MyJsonHelper.GetStringField(jsonObj, "ammo", string.Empty),
                PrepareSound = MyJsonHelper.GetStringField(jsonObj, "prepare_sound", string.Empty),
                ShotSound = MyJsonHelper.GetStringField(jsonObj, "shot_sound", string.Empty),
                ShootRange = MyJsonHelper.GetFloatField(jsonObj, "shoot_range", 0),
            };
        }
    }

    /// <summary>
    /// Craft category Tools; the only field it adds to ItemHandy is AttackTime.
    /// </summary>
    public class ItemConstructionTool : ItemHandy
    {
        public float AttackTime;

        public ItemConstructionTool()
            : base()
        {
            CraftCategory = CraftCategory.Tools;
        }

        public static ItemConstructionTool GetModel(JSONObject jsonObj)
        {
            // Reads the same key set as ItemTorch and RaftBaseHandItem apart from description and
            // damage.
            return new ItemConstructionTool()
            {
                Names = MyJsonHelper.GetListStringField(jsonObj, "names"),
                LocalizedName = MyJsonHelper.GetStringField(jsonObj, "localized_name", string.Empty),
                Icon = MyJsonHelper.GetStringField(jsonObj, "icon", string.Empty),
                Prefab = MyJsonHelper.GetStringField(jsonObj, "prefab", string.Empty),
                InHandPrefab = MyJsonHelper.GetStringField(jsonObj, "in_hand_prefab", string.Empty),
                ShopPrice = new LockedInt() { Value = MyJsonHelper.GetIntField(jsonObj, "shop_price", 0) },
                AttackTime = MyJsonHelper.GetFloatField(jsonObj, "attack_time", 0),
                CraftTime = MyJsonHelper.GetFloatField(jsonObj, "craft_time", 0),
                CraftPointsToLearn = MyJsonHelper.GetFloatField(jsonObj, "craft_points_to_learn", 0),
                MaxConditionPoints = MyJsonHelper.GetFloatField(jsonObj, "max_condition_points", 0),
                NeedWorkbench = MyJsonHelper.GetBoolField(jsonObj, "need_workbench", false),
                Recipe = MyJsonHelper.GetDictStringInt(jsonObj, "recipe")
            };
        }
    }

    /// <summary>
    /// Loaded the same way as ItemConstructionTool; only the class differs.
    /// </summary>
    public class ItemTorch : ItemHandy
    {
        public float AttackTime;

        public ItemTorch()
            : base()
        {
            CraftCategory = CraftCategory.Tools;
        }

        public static ItemTorch GetModel(JSONObject jsonObj)
        {
            return new ItemTorch()
            {
                Names = MyJsonHelper.GetListStringField(jsonObj, "names"),
                LocalizedName = MyJsonHelper.GetStringField(jsonObj, "localized_name", string.Empty),
                Icon = MyJsonHelper.GetStringField(jsonObj, "icon", string.Empty),
                Prefab = MyJsonHelper.GetStringField(jsonObj, "prefab", string.Empty),
                InHandPrefab = MyJsonHelper.GetStringField(jsonObj, "in_hand_prefab", string.Empty),
                ShopPrice = new LockedInt() { Value = MyJsonHelper.GetIntField(jsonObj, "shop_price", 0) },
                AttackTime = MyJsonHelper.GetFloatField(jsonObj, "attack_time", 0),
                CraftTime = MyJsonHelper.GetFloatField(jsonObj, "craft_time", 0),
                CraftPointsToLearn = MyJsonHelper.GetFloatField(jsonObj, "craft_points_to_learn", 0),
                MaxConditionPoints = MyJsonHelper.GetFloatField(jsonObj, "max_condition_points", 0),
                NeedWorkbench = MyJsonHelper.GetBoolField(jsonObj, "need_workbench", false),
                Recipe = MyJsonHelper.GetDictStringInt(jsonObj, "recipe")
            };
        }
    }

    /// <summary>
    /// Like ItemTorch, but its loader also reads a description and damage.
    /// </summary>
    public class RaftBaseHandItem : ItemHandy
    {
        public float AttackTime;

        public RaftBaseHandItem()
            : base()
        {
            CraftCategory = CraftCategory.Tools;
        }

        public static RaftBaseHandItem GetModel(JSONObject jsonObj)
        {
            // The description is assigned unconditionally with an empty default, so a missing key
            // replaces the base value with the helper's result. DamagePoints is read with the
            // float reader here, while ItemTool and ItemArrow use the int reader.
            return new RaftBaseHandItem()
            {
                Names = MyJsonHelper.GetListStringField(jsonObj, "names"),
                LocalizedName = MyJsonHelper.GetStringField(jsonObj, "localized_name", string.Empty),
                LocalizedDescription = MyJsonHelper.GetStringField(jsonObj, "localized_description", string.Empty),
                Icon = MyJsonHelper.GetStringField(jsonObj, "icon", string.Empty),
                Prefab = MyJsonHelper.GetStringField(jsonObj, "prefab", string.Empty),
                InHandPrefab = MyJsonHelper.GetStringField(jsonObj, "in_hand_prefab", string.Empty),
                ShopPrice = new LockedInt() { Value = MyJsonHelper.GetIntField(jsonObj, "shop_price", 0) },
                AttackTime = MyJsonHelper.GetFloatField(jsonObj, "attack_time", 0),
                DamagePoints = MyJsonHelper.GetFloatField(jsonObj, "damage_points", 0),
                CraftTime = MyJsonHelper.GetFloatField(jsonObj, "craft_time", 0),
                CraftPointsToLearn = MyJsonHelper.GetFloatField(jsonObj, "craft_points_to_learn", 0),
                MaxConditionPoints = MyJsonHelper.GetFloatField(jsonObj, "max_condition_points", 0),
                NeedWorkbench = MyJsonHelper.GetBoolField(jsonObj, "need_workbench", false),
                Recipe = MyJsonHelper.GetDictStringInt(jsonObj, "recipe")
            };
        }
    }
}
