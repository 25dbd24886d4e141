/*
 * Hand rig for melee items: after the base animation table is built, it maps idle, attack and run
 * to clip names for this rig.
 */
using UnityEngine;

namespace Models.PlayerItems.HandsControllers
{
    public class MeleeHandsController : BaseHandsController
    {
        protected override void InitAnimations()
        {
            base.InitAnimations();

            Animations[HandsAnimationType.Idle]     = "BaseIdle";
            Animations[HandsAnimationType.Attack]   = "Attack";
            Animations[HandsAnimationType.Run]      = "Run";
        }
    }
}
