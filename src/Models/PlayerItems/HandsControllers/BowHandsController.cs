/*
 * Hand rig for the bow: after the base animation table is built, it maps idle, shot, show and run
 * to its own clip names, and it exposes a public arrow object reference.
 */
using UnityEngine;

namespace Models.PlayerItems.HandsControllers
{
    public class BowHandsController : BaseHandsController
    {
        public GameObject ArrowObject;

        protected override void InitAnimations()
        {
            base.InitAnimations();

            Animations[HandsAnimationType.Idle]   = "BaseIdle";
            Animations[HandsAnimationType.Attack] = "Shot";
            Animations[HandsAnimationType.Show]   = "Show";
            Animations[HandsAnimationType.Run]    = "Run";
        }
    }
}
