/*
 * Plain record of one animal spawn spot, its zone, animal type and state flags.
 */
using UnityEngine;

namespace Controllers.World.Spawn
{
    public class AnimalSpawnPlacer
    {
        public AnimalsSpawnZone SpawnZone;
        public Vector3 Position;
        public AnimalType AnimalToSpawn;
        public bool IsKilled;
        public bool IsEnabled;
    }
}
