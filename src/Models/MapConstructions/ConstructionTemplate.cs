/*
 * A MonoBehaviour holding one ConstructionObjectType value as PartType.
 */
using Models.Items;
using UnityEngine;

namespace Models.MapConstructions
{
    public class ConstructionTemplate : MonoBehaviour
    {
        public Items.ConstructionObjectType PartType;
    }
}
