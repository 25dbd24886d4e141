/*
 * Hand rig for the rod: after the base table, it maps idle, attack as pull, show and run, and uses
 * the Custom slot for a fish bite clip. It also exposes a public rod object reference.
 */
using Models.PlayerItems.ItemControllers;
using UnityEngine;

namespace Models.PlayerItems.HandsControllers
{
    public class RodHandsController : BaseHandsController
    {
        public GameObject RodObject;

        protected override void InitAnimations()
        {
            base.InitAnimations();

            Animations[HandsAnimationType.Idle]     = "BaseIdle";
            Animations[HandsAnimationType.Attack]   = "Pull";
            Animations[HandsAnimationType.Show]     = "Show";
            Animations[HandsAnimationType.Run]      = "Run";
            Animations[HandsAnimationType.Custom]   = "FishBite";
        }
    }
}
