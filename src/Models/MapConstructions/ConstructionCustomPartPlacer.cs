/*
 * Marks a spot on a construction where custom parts of the listed types can attach, with a link to
 * the main construction object. Awake caches the object's BoxCollider, which is null if it has
 * none.
 */
using System.Collections.Generic;
using UnityEngine;
using Models.Items;

namespace Models.MapConstructions
{
    public class ConstructionCustomPartPlacer : MonoBehaviour
    {
        public List<ConstructionCustomType> ConnectableCustomObjects;
        public ConstructionObject MainObject;
    
        public BoxCollider Collider { get; set; }

        private void Awake()
        {
            Collider = GetComponent<BoxCollider>();
        }
    }
}
