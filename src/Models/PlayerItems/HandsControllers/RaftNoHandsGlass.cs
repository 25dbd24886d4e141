/*
 * Hands controller holding three glass objects: one empty, one with salt water and one with clean
 * water.
 */
using UnityEngine;

namespace Models.PlayerItems.HandsControllers
{
    public class RaftNoHandsGlass : BaseHandsController
    {
        public GameObject GlassEmpty;

        public GameObject GlassSaltWater;

        public GameObject GlassCleanWater;
    }
}
