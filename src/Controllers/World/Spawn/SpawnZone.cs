/*
 * Base zone: Init hides the zone's mesh, takes the ZoneApi on the same object, then calls
 * SpawnObjects, which subclasses override.
 */
using Controllers.ZoneSystem.ZoneApi;
using UnityEngine;

namespace Controllers.World.Spawn
{
	public class SpawnZone : MonoBehaviour
	{
		protected ZoneApi ZoneApi { get; set; }

		protected GameManager GameManager;
	
		public virtual void Init(GameManager gameManager)
		{
			GameManager = gameManager;
			GetComponent<MeshRenderer>().enabled = false;
			ZoneApi = gameObject.GetComponent<ZoneApi>();
			SpawnObjects();
		}

		protected virtual void SpawnObjects()
		{
		
		}

	}
}
