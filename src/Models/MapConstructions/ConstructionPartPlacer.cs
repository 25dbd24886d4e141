/*
 * Marks an attachment point on a construction piece; ConstructionObject collects these in Init and
 * fills them through Place.
 */
using System.Collections.Generic;
using Models.Items;
using UnityEngine;

namespace Models.MapConstructions
{
    public class ConstructionPartPlacer : MonoBehaviour
    {
        public List<ConstructionObjectType> ConnectableObjects;
        public ConstructionObject MainObject;
    }
}
