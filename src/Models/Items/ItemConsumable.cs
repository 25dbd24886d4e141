/*
 * Base for consumable items: the constructor starts all five stat effects at zero and marks the
 * item consumable, so a subclass that reads no effect for a stat keeps zero.
 */
using System;
using Controllers.LockedData;
using ThirdParty.JSON;
using UnityEngine;

namespace Models.Items
{
    [Serializable]
    public class ItemConsumable : ItemBase
    {
        public int HungerEffect;
        public int ThirstEffect;
        public int HealthEffect;
        public int EnergyEffect;
        public int ComfortEffect;

        public ItemConsumable() : base()
        {
            HungerEffect = 0;
            ThirstEffect = 0;
            HealthEffect = 0;
            EnergyEffect = 0;
            ComfortEffect = 0;
            IsConsumable = true;
        }
    }
}
