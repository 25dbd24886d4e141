/*
 * One item spot; IsCollected stops the pool from showing it again.
 */
using UnityEngine;

namespace Controllers.World.Spawn
{
	public class WorldItemSpawnPlacer
	{
		public Vector3 Position;
		public string ItemName;
		public bool IsCollected;
	}
}
