// Stand-in for Unity's Camera and DepthTextureMode (UnityEngine): Camera.main and viewport rays with perspective math
// from the camera's transform.
using System;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		private const float NearClipPlane = 0.3f;

		public float fieldOfView { get; set; } = 60f;

		public DepthTextureMode depthTextureMode { get; set; }

		// The first enabled camera tagged "MainCamera", else the first enabled camera.
		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (var camera in FindObjectsOfType<Camera>())
				{
					if (!camera.enabled)
					{
						continue;
					}

					if (camera.CompareTag("MainCamera"))
					{
						return camera;
					}

					first = first ?? camera;
				}

				return first;
			}
		}

		// A ray from the near plane through a viewport point ((0,0) bottom left, (1,1) top right).
		public Ray ViewportPointToRay(Vector3 position)
		{
			float tan = MathF.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			float aspect = (float) Screen.width / Screen.height;
			var direction = transform.rotation * new Vector3((position.x * 2f - 1f) * tan * aspect, (position.y * 2f - 1f) * tan, 1f);
			return new Ray(transform.position + direction * NearClipPlane, direction);
		}
	}

	public enum DepthTextureMode
	{
		None = 0,
		Depth = 1
	}
}
