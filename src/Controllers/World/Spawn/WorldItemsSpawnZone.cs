/*
 * Rolls world item placers from SpawnList the same way as the resource producer zone, but 0.1
 * units above the terrain and naming the item by the ItemType of the listed WorldItem prefab.
 */
using System;
using System.Collections.Generic;
using Controllers.World.Base;
using UnityEngine;

namespace Controllers.World.Spawn
{
	public class WorldItemsSpawnZone : SpawnZone
	{
		public List<SerializedWorldItemSpawnType> SpawnList;

		[HideInInspector]
		public List<WorldItemSpawnPlacer> WorldItemsPlacers = new List<WorldItemSpawnPlacer>();
	
		protected override void SpawnObjects()
		{
			foreach (var spawnObj in SpawnList)
			{
				for (int i = 0; i < spawnObj.Amount; ++i)
				{
					// Chance is a percentage; with Chance 50 about half of the Amount tries
					// produce a placer.
					if (UnityEngine.Random.Range(0f, 100f) <= spawnObj.Chance)
					{
						var worldItemPlacer = new WorldItemSpawnPlacer();
						var pos = ZoneApi.GetRandomPointVector3();
						pos.y = Terrain.activeTerrain.SampleHeight(pos) + 0.1f;
						worldItemPlacer.Position = pos;
						worldItemPlacer.ItemName = spawnObj.WorldItemToSpawn.ItemType;
						WorldItemsPlacers.Add(worldItemPlacer);
					}
				}
			}
		}
	
		void Update () {
		
		}
	}
	
	[Serializable]
	public class SerializedWorldItemSpawnType
	{
		public WorldItem WorldItemToSpawn;
		public int Amount;
		public float Chance;
	}
}
