/*
 * Inspector entry: animal type, number of tries and percent chance.
 */
using System;

namespace Controllers.World.Spawn
{
    [Serializable]
    public class SerializedAnimalSpawnObject
    {
        public AnimalType SpawnableAnimal;
        public int Amount;
        public float Chance;
    }
}
