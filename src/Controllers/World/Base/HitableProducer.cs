/*
 * Abstract base for world objects that can be hit and produce items: subclasses supply the hit
 * response, material type, product list with counts, ProductSize and a Produce method returning an
 * ItemHolder.
 */
using Controllers.MainManagers;
using Models;
using Models.Items;
using System.Collections.Generic;
using UnityEngine;

namespace Controllers.World.Base
{
    public abstract class HitableProducer : BaseWorldObject, IHitable, IProducer
    {
        public abstract void Hit(ItemBase item, float damage);
        public abstract MaterialType GetMaterialType();

        public abstract List<KeyValuePair<ItemBase, int>> Products { get; set; }
        public abstract int ProductSize { get; set; }
        public abstract ItemHolder Produce(KeyValuePair<ItemBase, int> item, int idx, int count);
    }
}
