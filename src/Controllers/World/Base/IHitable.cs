/*
 * Contract for objects that are hit by an item with a damage multiplier and that report their
 * surface material.
 */
#region using directives

using Models.Items;
using UnityEngine;

#endregion


namespace Controllers.World.Base
{
    public enum MaterialType
    {
        None,
        Wood,
        Stone,
        Meat
    }

    public interface IHitable
    {
        void Hit(ItemBase item, float damageCoeff);
        MaterialType GetMaterialType();
    }
}
