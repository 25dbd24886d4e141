/*
 * Tags a template object with the custom part type it stands for.
 */
using Models.Items;
using UnityEngine;

namespace Models.MapConstructions
{
    public class ConstructionCustomTemplate : MonoBehaviour
    {
        public ConstructionCustomType PartType;
    }
}
