/*
 * Switches off this object's mesh renderer on Awake, leaving the object itself active.
 */
using UnityEngine;

namespace Controllers.World
{
    public class NoConstructionZoneController : MonoBehaviour
    {
        private void Awake()
        {
            var mr = GetComponent<MeshRenderer>();
            if (mr != null) mr.enabled = false;
        }
    }
}
