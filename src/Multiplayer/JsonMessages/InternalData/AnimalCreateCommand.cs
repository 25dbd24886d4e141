/*
 * Plain data for one animal to spawn, carried in JM_CreateAnimals.Animals: global id, prefab,
 * habitat, and position and rotation per axis.
 */
namespace Multiplayer.JsonMessages.InternalData
{
    public class AnimalCreateCommand
    {
        public int GlobalAnimalId;
    
        public string PrefabName;
        public int HabitatId;
    
        public float PosX;
        public float PosY;
        public float PosZ;
    
        public float RotX;
        public float RotY;
        public float RotZ;
    }
}
