// Stand-in for the box navmesh baker (ThirdParty.NavMeshComponents.BoxNavMeshBaker): records the box and agent type of the last
// bake; the navmesh stand-in ends at that box while the baker lives.
using UnityEngine;

namespace ThirdParty.NavMeshComponents
{
	public class BoxNavMeshBaker : MonoBehaviour
	{
		public bool Initialized;
		public Bounds BakedBounds;
		public int AgentTypeId;

		public void Initialize()
		{
			Initialized = true;
		}

		public void Bake(Bounds bounds, int agentTypeId)
		{
			BakedBounds = bounds;
			AgentTypeId = agentTypeId;
			UnityEngine.AI.NavMesh.BakedBounds = bounds;
		}

		private void OnDestroy()
		{
			UnityEngine.AI.NavMesh.BakedBounds = null;
		}
	}
}
