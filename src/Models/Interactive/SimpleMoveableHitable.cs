/*
 * A movable world object that can be damaged. Awake sets its hit points to MaxHp, and Hit
 * subtracts the item's damage times a coefficient. Once hit points reach zero or below, it asks
 * the scene's GameManager to remove it as a ground-placed object. Its highlight is an Outline
 * component found in Awake, which the interactive-view methods switch on and off. Use always
 * reports success and does nothing else.
 */
using System;
using Controllers;
using UnityEngine;

namespace Models.Interactive
{
    public class SimpleMoveableHitable : SimpleMoveable, Controllers.World.Base.IHitable, Controllers.World.Base.IDamageable, IBaseInteractive
    {
        public float MaxHp;

        private float _hp;

        private MeshRenderer _targetMeshRenderer;
        private Material _sourceMaterial;
        private Material _outlineMaterial;
        private Outline _outline;

        public GameObject MainGameObject { get; set; }
        public int GlobalId { get; set; }

        public bool OneTimeUse { get; set; }

        private void Awake()
        {
            // Runs before any Hit, so damage comes off the inspector's MaxHp until SetHp replaces
            // the value.
            _hp = MaxHp;
            OneTimeUse = true;

            MainGameObject = this.gameObject;

            _outline = GetComponent<Outline>();
            if (_outline == null)
            {
                Debug.Log("killer--SimpleMoveableHitable No outline at " + gameObject.name);
            }
        }

        public void Hit(Models.Items.ItemBase item, float damageCoeff)
        {
            // Example: DamagePoints 10 at coefficient 1.5 removes 15, so an object with MaxHp 20
            // drops to 5 on the first hit and is removed on the second, at -10.
            _hp -= item.DamagePoints * damageCoeff;
            if (_hp <= 0)
            {
                SelfDestroy();
            }
        }

        public Controllers.World.Base.MaterialType GetMaterialType()
        {
            return Controllers.World.Base.MaterialType.Wood;
        }

        public void SetHp(float newHp)
        {
            _hp = newHp;
        }

        public float GetMaxHp()
        {
            return MaxHp;
        }

        public float GetHp()
        {
            return _hp;
        }

        public bool NeedShowDamage()
        {
            return true;
        }

        private void SelfDestroy()
        {
            // The scene is searched on each destruction; if no GameManager is found, nothing
            // happens and the object stays.
            var gameManager = UnityEngine.Object.FindObjectOfType<GameManager>();
            if (gameManager != null)
            {
                gameManager.LevelManager.WorldObjectsCreator.RemoveGroundPlacementObject(this);
            }
        }

        public bool Use(PlayerViewController pvc = null)
        {
            return true;
        }

        public bool IsUsing()
        {
            return false;
        }

        public void EnableInteractiveView()
        {
            // A missing Outline is only logged in Awake, so these null checks make the highlight
            // optional.
            if (_outline != null)
                _outline.enabled = true;
        }

        public void DisableInteractiveView()
        {
            if (_outline != null)
                _outline.enabled = false;
        }
    }
}
