/*
 * An empty marker component with no fields or behaviour.
 */
using UnityEngine;

namespace Controllers.CraftResources
{
    public class MiningTreeMarker : MonoBehaviour
    {
        public MiningTreeMarker()
        {
        }
    }
}
