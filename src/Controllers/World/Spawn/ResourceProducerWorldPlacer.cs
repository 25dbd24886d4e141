/*
 * Position and type of one resource producer spot, keyed by reference.
 */
using Models;
using UnityEngine;

namespace Controllers.World.Spawn
{
    public class ResourceProducerWorldPlacer
    {
        public Vector3 Position;
        public ResourceProducerType ProducerType;
    }
}
