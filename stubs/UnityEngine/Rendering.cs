// Stand-in for Unity's rendering and lighting (UnityEngine): Renderer, MeshRenderer, LineRenderer, MeshFilter, Light,
// LensFlare, RenderSettings, FogMode and QualitySettings hold what the code sets; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Behaviour
	{
		// Materials this renderer copied for itself (readonly, so a clone made by Instantiate copies its own again).
		private readonly HashSet<Material> _ownMaterials = new HashSet<Material>();

		public Material sharedMaterial { get; set; }

		public Material material
		{
			get
			{
				if (sharedMaterial == null || !_ownMaterials.Contains(sharedMaterial))
				{
					sharedMaterial = sharedMaterial == null ? new Material() : new Material(sharedMaterial);
					_ownMaterials.Add(sharedMaterial);
				}

				return sharedMaterial;
			}
			set
			{
				sharedMaterial = value;
				_ownMaterials.Add(value);
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class LineRenderer : Renderer
	{
		private Vector3[] _positions = new Vector3[2];

		public Color startColor { get; set; } = Color.white;

		public Color endColor { get; set; } = Color.white;

		public float startWidth { get; set; } = 1f;

		public float endWidth { get; set; } = 1f;

		public void SetPosition(int index, Vector3 position)
		{
			_positions[index] = position;
		}

		public void SetColors(Color start, Color end)
		{
			startColor = start;
			endColor = end;
		}

		public void SetWidth(float start, float end)
		{
			startWidth = start;
			endWidth = end;
		}
	}

	public class MeshFilter : Component
	{
		private readonly HashSet<Mesh> _ownMeshes = new HashSet<Mesh>();

		public Mesh sharedMesh { get; set; }

		public Mesh mesh
		{
			get
			{
				if (sharedMesh == null || !_ownMeshes.Contains(sharedMesh))
				{
					sharedMesh = sharedMesh == null ? new Mesh() : (Mesh) sharedMesh.Copy();
					_ownMeshes.Add(sharedMesh);
				}

				return sharedMesh;
			}
			set
			{
				sharedMesh = value;
				_ownMeshes.Add(value);
			}
		}
	}

	public class Light : Behaviour
	{
	}

	public class LensFlare : Behaviour
	{
	}

	public enum FogMode
	{
		Linear = 1,
		Exponential,
		ExponentialSquared
	}

	public static class RenderSettings
	{
		public static bool fog { get; set; }

		public static FogMode fogMode { get; set; } = FogMode.ExponentialSquared;

		public static float fogStartDistance { get; set; }

		public static float fogEndDistance { get; set; } = 300f;

		public static Color fogColor { get; set; }
	}

	public static class QualitySettings
	{
		// The project's levels; the options slider offers all but the last.
		public static readonly string[] names = { "Low", "Medium", "High", "Ultra" };

		private static int _level = 1;

		public static void SetQualityLevel(int index)
		{
			_level = index;
		}
	}
}
