/*
 * One resource spawner to create, carried in JM_CreateResourceSpawner.Items: global id, prefab,
 * resource type, mining flags, minimum and maximum mined amounts, amount, and position and
 * rotation per axis.
 */
namespace Multiplayer.JsonMessages.InternalData
{
    public class ResourceSpawnerCreateCommand
    {
        public int GlobalItemId;
        public string PrefabName;

        public int ResourceType;
        public bool StepMining;
        public bool SelfDestroyWhenEmpty;

        public int MaxMinedAmount;
        public int MinMinedAmount;
        public int Amount;
        
        public float PosX;
        public float PosY;
        public float PosZ;
        public float RotX;
        public float RotY;
        public float RotZ;
    }
}
