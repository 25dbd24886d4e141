// Stand-in for Unity's Terrain and TerrainCollider (UnityEngine): flat ground at height 0; Terrain.activeTerrain is
// always that ground, and a TerrainCollider is a solid slab whose top is at height 0.
namespace UnityEngine
{
	public class Terrain : Behaviour
	{
		private static readonly Terrain _ground = new Terrain();

		public static Terrain activeTerrain
		{
			get { return _ground; }
		}

		public float SampleHeight(Vector3 worldPosition)
		{
			return 0f;
		}
	}

	public class TerrainCollider : Collider
	{
		public override Bounds bounds
		{
			get { return new Bounds(new Vector3(0f, -500f, 0f), new Vector3(100000f, 1000f, 100000f)); }
		}
	}
}
