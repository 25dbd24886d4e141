/*
 * Makes a bed that the player can highlight, carry and break. Use simply reports success. Grab
 * parents the bed to the player's carry point and freezes its physics, Place restores the old
 * parent and physics, and IsUsing reports whether the bed is currently held. Hits drain
 * StrengthPoints, and once it reaches zero or below, the world objects creator is asked to remove
 * the bed.
 */
using Controllers;
using Controllers.World;
using Controllers.World.Base;
using UnityEngine;

using UI;

namespace Models.Interactive
{
    public class BedInteractive : MonoBehaviour, IBaseInteractive, IHitable, IMoveable, IDamageable
    {
        public float StrengthPoints;
        
        /// <summary>
        /// Maximum strength, captured in Start and returned by GetMaxHp.
        /// </summary>
        private float _maxHp;
        
        private GameManager _gameManager;
        /// <summary>
        /// Parent the bed had before Grab. Place puts it back, so Place relies on Grab having run
        /// first.
        /// </summary>
        private Transform _oldParentTransform;

        private bool _isUsing = false;
        
        

        /// <summary>
        /// Highlight switched by EnableInteractiveView and DisableInteractiveView. It may be null,
        /// so both methods check it first.
        /// </summary>
        private Outline _outline;
        
        #region Interfaces-----
        
        public bool OneTimeUse { get; set; }
        public GameObject MainGameObject { get; set; }
        public int GlobalId { get; set; }
        #endregion
        
        #region SelfMethods-----
       
        
        private void Awake()
        {
            MainGameObject = gameObject;
            _outline = GetComponent<Outline>();
            if (_outline == null)
            {
                Debug.Log("killer--BedInteractive outline at "  + gameObject.name);
            }
        }

        private void Start()
        {
            _gameManager = FindObjectOfType<GameManager>();
            // Start overwrites any Inspector value with 250 and records that as the maximum.
            StrengthPoints = 250;
            _maxHp = StrengthPoints;
        }
        #endregion

        public bool Use(PlayerViewController pvc = null)
        {
            return true;
        }

        public bool IsUsing()
        {
            return _isUsing;
        }

        public void EnableInteractiveView()
        {
            if (_outline != null)
            {
                _outline.enabled = true;
            }
        }

        public void DisableInteractiveView()
        {
            if (_outline != null)
            {
                _outline.enabled = false;
            }
        }

        public void Hit(Models.Items.ItemBase item, float damageCoeff)
        {
            // Damage is the item's DamagePoints scaled by damageCoeff. For example, 25 points at a
            // coefficient of 2 remove 50, leaving 200 of 250.
            StrengthPoints -= item.DamagePoints * damageCoeff;
            if (StrengthPoints <= 0)
            {
                SelfDestroy();
            }
        }

        public MaterialType GetMaterialType()
        {
            return MaterialType.Wood;
        }

        public float GetHp()
        {
            return StrengthPoints;
        }

        public bool NeedShowDamage()
        {
            return true;
        }

        /// <summary>
        /// Changes only the current value; _maxHp stays as it is.
        /// </summary>
        public void SetHp(float newHp)
        {
            StrengthPoints = newHp;
        }

        public float GetMaxHp()
        {
            return _maxHp;
        }

        public bool Grab(PlayerViewController player)
        {
            _isUsing = true;

            _oldParentTransform = transform.parent;
            // Setting transform.parent keeps the world position, so the next lines zero the local
            // pose to snap the bed onto the carry point.
            transform.parent = player.CarryObjectPoint.transform;

            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;
            // A kinematic body is not moved by physics, so the bed stays on the carry point while
            // held.
            GetComponent<Rigidbody>().isKinematic = true;

            return true;
        }

        public bool Place()
        {
            _isUsing = false;

            // Restoring the parent keeps the bed where it was carried, and turning physics back on
            // lets it settle from that spot.
            transform.parent = _oldParentTransform;
            GetComponent<Rigidbody>().isKinematic = false;

            return true;
        }

        void SelfDestroy()
        {
            // Removal goes through the world objects creator. _gameManager is only looked up in
            // Start, so this depends on Start having run.
            _gameManager.LevelManager.WorldObjectsCreator.RemoveGroundPlacementObject(this);
        }
    }
}
