/*
 * Hand rig for rifles: after the base table is built, it maps idle, attack as a single shot,
 * reload and run to clip names.
 */
using UnityEngine;

namespace Models.PlayerItems.HandsControllers
{
    public class RifleHandsController : BaseHandsController
    {
        protected override void InitAnimations()
        {
            base.InitAnimations();

            Animations[HandsAnimationType.Idle]   = "BaseIdle";
            Animations[HandsAnimationType.Attack] = "ShotSingle";
            Animations[HandsAnimationType.Reload] = "Reload";
            Animations[HandsAnimationType.Run]    = "Run";
        }
    }
}
