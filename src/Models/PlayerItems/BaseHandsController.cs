/*
 * Base for first-person hands: plays animations by trigger name and holds the spawned weapon.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Models.PlayerItems
{
    public class BaseHandsController : MonoBehaviour
    {
        public GameObject WeaponPlacer;
        public GameObject InstantiatedWeapon { get; set; }

        protected Animator HandsAnimator;
        protected Dictionary<HandsAnimationType, string> Animations;

        /// <summary>
        /// Must run before SetAnimation. Subclasses fill Animations in InitAnimations, mapping each
        /// type to an Animator trigger name.
        /// </summary>
        public void Initialize()
        {
            HandsAnimator = GetComponent<Animator>();
            Animations = new Dictionary<HandsAnimationType, string>();
            InitAnimations();
        }

        protected virtual void InitAnimations()
        {
        }

        /// <summary>
        /// Types with no mapping are ignored. Every known trigger is reset before the new one is
        /// set, so an earlier trigger that was not yet consumed can't fire after it.
        /// </summary>
        public void SetAnimation(HandsAnimationType animationType)
        {
            if (Animations.ContainsKey(animationType))
            {
                foreach (var anim in Animations.Values)
                {
                    HandsAnimator.ResetTrigger(anim);
                }
                HandsAnimator.SetTrigger(Animations[animationType]);
            }
        }

        /// <summary>
        /// Destroys the weapon object; the property still holds the reference afterwards.
        /// </summary>
        public void ClearHands()
        {
            if (InstantiatedWeapon != null)
            {
                Destroy(InstantiatedWeapon);
            }
        }
    }
}
