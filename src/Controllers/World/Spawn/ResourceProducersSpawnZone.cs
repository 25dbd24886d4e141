/*
 * Fills ResourceProducerPlacers with positions and types rolled from SpawnList when the base Init
 * calls SpawnObjects; no producer objects are created here.
 */
using System;
using System.Collections.Generic;
using Models;
using UnityEngine;

namespace Controllers.World.Spawn
{
    public class ResourceProducersSpawnZone : SpawnZone
    {
        public List<SerializedResourceProducerSpawnType> SpawnList;
        [HideInInspector]
        public List<ResourceProducerWorldPlacer> ResourceProducerPlacers = new List<ResourceProducerWorldPlacer>();
    
        protected override void SpawnObjects()
        {
            foreach (var spawnObj in SpawnList)
            {
                for (int i = 0; i < spawnObj.Amount; ++i)
                {
                    // Each of Amount tries passes with Chance percent: Amount 10 and Chance 25
                    // yield about two or three placers, and Chance 100 always passes.
                    if (UnityEngine.Random.Range(0f, 100f) <= spawnObj.Chance)
                    {
                        var producerPlacer = new ResourceProducerWorldPlacer();
                        var pos = ZoneApi.GetRandomPointVector3();
                        // Positions sit 0.6 units above the active terrain's height at the random
                        // zone point.
                        pos.y = Terrain.activeTerrain.SampleHeight(pos) + 0.6f;
                        producerPlacer.Position = pos;
                        producerPlacer.ProducerType = spawnObj.ResourceProducerPlacerType;
                        ResourceProducerPlacers.Add(producerPlacer);
                    }
                }
            }
        }
    
        void Update () {
        
        }
    }
    
    [Serializable]
    public class SerializedResourceProducerSpawnType
    {
        public ResourceProducerType ResourceProducerPlacerType;
        public int Amount;
        public float Chance;
    }    
}
