/*
 * Builds a firearm item from JSON. The constructor files it under the Weapons craft category, and
 * ItemHandy makes it selectable. GetModel fills a new instance with the shared item fields, the
 * in-hand prefab, and a weapon category decoded from a string. It also reads damage, timing, sound
 * names, ammo and range. Absent fields take the default passed to each helper call.
 */
using System;
using Controllers.LockedData;
using ThirdParty.JSON;
using UnityEngine;
using WorkWithFiles;

namespace Models.Items
{
    [Serializable]
    public class ItemFirearm : ItemHandy
    {
        public WeaponCategory Category;
        public float AttackTime;
        public string Ammo;
        public string ShotSound;
        public string EmptySound;
        public string ReloadSound;
        public int MaxAmmo;
        public int ShootRange;
        
        public ItemFirearm() : base()
        {
            CraftCategory = CraftCategory.Weapons;
        }
        
        public static ItemFirearm GetModel(JSONObject jsonObj)
        {
            ItemFirearm model = new ItemFirearm();
            model.Names = MyJsonHelper.GetListStringField(jsonObj, "names");
            model.LocalizedName = MyJsonHelper.GetStringField(jsonObj, "localized_name", "");
            model.Icon = MyJsonHelper.GetStringField(jsonObj, "icon", "");
        
            model.Prefab = MyJsonHelper.GetStringField(jsonObj, "prefab", "");
            model.InHandPrefab = MyJsonHelper.GetStringField(jsonObj, "in_hand_prefab", "");
        
            string localizedDescription = MyJsonHelper.GetStringField(jsonObj, "localized_description", "");
            // An empty or missing description leaves the base class's LocalizedDescription in
            // place.
            if (!string.IsNullOrEmpty(localizedDescription))
            {
                model.LocalizedDescription = localizedDescription;
            }
            string category = MyJsonHelper.GetStringField(jsonObj, "weapon_category", "");
            // Category is reset to None first, so any string other than an exact, case-sensitive
            // "pistol" or "rifle" yields None. For example, "shotgun" or "Rifle" both give None.
            model.Category = WeaponCategory.None;
            if (category == "pistol") model.Category = WeaponCategory.Pistol;
            if (category == "rifle") model.Category = WeaponCategory.Rifle;
            
            // Each model gets its own new LockedInt for the price.
            model.ShopPrice = new LockedInt();
            model.ShopPrice.Value = MyJsonHelper.GetIntField(jsonObj, "shop_price", 0);
            model.DamagePoints = MyJsonHelper.GetIntField(jsonObj, "damage_points", 0);
            model.AttackTime = MyJsonHelper.GetFloatField(jsonObj, "attack_time", 0.0f);
            model.CraftTime = MyJsonHelper.GetFloatField(jsonObj, "craft_time", 0.0f);
            model.CraftPointsToLearn = MyJsonHelper.GetFloatField(jsonObj, "craft_points_to_learn", 0.0f);
            model.MaxConditionPoints = MyJsonHelper.GetFloatField(jsonObj, "max_condition_points", 0.0f);
            model.NeedWorkbench = MyJsonHelper.GetBoolField(jsonObj, "need_workbench", false);
            model.Recipe = MyJsonHelper.GetDictStringInt(jsonObj, "recipe");
            // Ammo and the three sound fields are plain strings that are empty when absent.
            // MaxAmmo and ShootRange are whole numbers that default to 0.
            model.Ammo = MyJsonHelper.GetStringField(jsonObj, "ammo", "");
            model.ShotSound = MyJsonHelper.GetStringField(jsonObj, "shot_sound", "");
            model.EmptySound = MyJsonHelper.GetStringField(jsonObj, "empty_sound", "");
            model.ReloadSound = MyJsonHelper.GetStringField(jsonObj, "reload_sound", "");
            model.MaxAmmo = MyJsonHelper.GetIntField(jsonObj, "max_ammo", 0);
            model.ShootRange = MyJsonHelper.GetIntField(jsonObj, "shoot_range", 0);

            return model;
        }
    }
}
