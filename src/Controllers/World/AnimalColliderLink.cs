/*
 * Forwards hits and material queries from this collider's object to the linked BasicLifeForm, so a
 * separate collider object can be hit as if it were the animal itself.
 */
using Controllers.Characters;
using Controllers.World.Base;
using Controllers.World.Spawn;
using Models.Items;
using UnityEngine;

namespace Controllers.World
{
    public class AnimalColliderLink : MonoBehaviour, IHitable 
    {
        public BasicLifeForm Animal;

        public void Hit(Models.Items.ItemBase item, float damageCoeff)
        {
            Animal.Hit(item, damageCoeff);
        }

        public MaterialType GetMaterialType()
        {
            return Animal.GetMaterialType();
        }
    }
}
