/*
 * Hands controller holding public references to a weapon, its start and end points, a rope reel,
 * the weapon's Animation and a material.
 */
using UnityEngine;

namespace Models.PlayerItems.HandsControllers
{
    public class RaftNoHands : BaseHandsController
    {
        public GameObject Weapon;

        public GameObject WeaponStartPoint;

        public GameObject WeaponEndPoint;

        public GameObject RopeReel;

        public Animation WeaponAnimation;

        public Material CustomMaterial;
    }
}
