/*
 * Returns a random world-space point on the zone's mesh. It picks a triangle by index, not by
 * area, blends a point inside it, and converts that point from local to world space. OnAwake hides
 * the mesh so the zone is invisible in play. When there is no MeshFilter or no shared mesh, the
 * result is Vector3.zero.
 */
namespace Controllers.ZoneSystem.ZoneApi
{
	using UnityEngine;

	public class TriangulateZoneApi : ZoneApi
	{
		public TriangulateZoneApi()
		{
		}

		protected override void OnAwake()
		{
			var meshRenderer = GetComponent<MeshRenderer>();
			if (meshRenderer != null && meshRenderer.enabled)
			{
				meshRenderer.enabled = false;
			}
		}

		public override Vector3 GetRandomPointVector3()
		{
			var meshFilter = GetComponent<MeshFilter>();
			if (meshFilter != null)
			{
				var mesh = meshFilter.sharedMesh;
				if (mesh != null)
				{
					// The triangles array stores three vertex indices per triangle, so triangle n
					// uses entries 3n, 3n+1 and 3n+2.
					var trianglesCount = mesh.triangles.Length / 3;
					var triangleNumber = Random.Range(0, trianglesCount);
					var triangle = new Triangle
					{
						VertexA = mesh.vertices[mesh.triangles[triangleNumber*3]], 
						VertexB = mesh.vertices[mesh.triangles[triangleNumber*3 + 1]],
						VertexC = mesh.vertices[mesh.triangles[triangleNumber*3 + 2]]
					};

					return transform.TransformPoint(triangle.GetRandomPoint());
				}
				return Vector3.zero;
			}
			return Vector3.zero;
		}

		private struct Triangle
		{
			public Vector3 VertexA;
			public Vector3 VertexB;
			public Vector3 VertexC;
			public Vector3 GetRandomPoint()
			{
				// A point on AB and a point on AC are blended, so the result always stays inside
				// the triangle.
				var v1 = VertexA + (VertexB - VertexA) * Random.Range(0f, 1f);
				var v2 = VertexA + (VertexC - VertexA) * Random.Range(0f, 1f);
				return v1 + (v2 - v1) * Random.Range(0f, 1f);
			}
		}
	}
}
