/*
 * A destructible custom part attached to a construction, holding its id, item definition and hit
 * points. Init must run before use, since saving, hits and destruction all read the manager and
 * item it stores. Hits lower the HP, and once HP drops below zero the object tells its parent,
 * spawns its recipe ingredients and destroys its GameObject. GetSerializedObject captures the id,
 * item name, parent link and current HP for saving.
 */
using System;
using Controllers;
using Controllers.World.Base;
using Models.Items;
using UnityEngine;

namespace Models.MapConstructions
{
    public class ConstructionCustomObject : MonoBehaviour, IHitable, IDamageable
    {
        private ConstructionManager _manager;
        private ItemConstructionCustom _item;
        private string _id;
        private float _maxHp;
        private float _hp;

        public ConstructionObject Parent { get; set; }

        public int IdInParent { get; set; }
        
        public void Init(ConstructionManager manager, ItemConstructionCustom item, string id = "")
        {
            _manager = manager;
            _item = item;
            // Pass the saved id when loading so parent links still match; an empty id makes a new
            // one.
            _id = string.IsNullOrEmpty(id) ? GenerateId() : id;
            _maxHp = _item.MaxConditionPoints;
            _hp = _maxHp;
        }

        public string GetCommonId()
        {
            return _id;
        }

        public ItemConstructionCustom GetItem()
        {
            return _item;
        }

        private string GenerateId()
        {
            // Joins the UTC tick count with a random 0–999 suffix, for example ticks
            // 638000000000000000 and 42 give "63800000000000000042".
            return DateTime.UtcNow.Ticks.ToString() + UnityEngine.Random.Range(0, 1000).ToString();
        }

        public CustomConstructionObjectSaveModel GetSerializedObject()
        {
            CustomConstructionObjectSaveModel constructionSaveData = new CustomConstructionObjectSaveModel();
            constructionSaveData.Id = _id;
            // Only the first name is saved, so the item must have at least one name.
            constructionSaveData.BaseItemName = _item.Names[0];
            constructionSaveData.ParentId = Parent == null ? string.Empty : Parent.GetCommonId();
            // Without a parent, the placer id is saved as 0, whatever IdInParent holds.
            constructionSaveData.ParentPlacerId = Parent == null ? 0 : IdInParent;
            constructionSaveData.Hp = GetHp();
            return constructionSaveData;
        }

        public void DestroyCustomObject()
        {
            // The parent is told first, while this component is still whole; Unity's Destroy takes
            // effect later in the frame.
            if (Parent != null)
            {
                Parent.CustomChildWasDestroyed(this);
            }

            SpawnCraftIngredients();
            Destroy(gameObject);
        }

        private void SpawnCraftIngredients()
        {
            _manager.GameManager.LevelManager.Player.CreateWorldObjectFromRecipe(_item);
        }

        public void Hit(ItemBase item, float damage)
        {
            // HP 100, item DamagePoints 10 and damage 0.5 leave 95.
            _hp -= item.DamagePoints * damage;

            // A crowbar always forces the HP below zero, so one hit destroys the object.
            if (item.Names.Contains("crowbar"))
            {
                _hp = -1f;
            }

            // The test is strict, so HP of exactly 0 survives.
            if (_hp < 0f)
            {
                DestroyCustomObject();
            }
        }

        public MaterialType GetMaterialType()
        {
            return MaterialType.Wood;
        }

        /// <summary>
        /// Unlike Hit, this does not check whether the object should be destroyed.
        /// </summary>
        public void SetHp(float hp)
        {
            _hp = hp;
        }

        public float GetMaxHp()
        {
            return _maxHp;
        }

        public float GetHp()
        {
            return _hp;
        }

        public bool NeedShowDamage()
        {
            return true;
        }
    }
}
