/*
 * Positions a placement preview where the main camera's center ray hits within 12 units, snapped
 * to a 1-unit grid horizontally and to 0.2-unit steps vertically, and tints it red or green
 * depending on whether the spot is usable. Update re-runs CanPlace on a timer, and CanPlace moves
 * the object and sets IsReady as a side effect. FixCurrentHeight toggles a height lock, which
 * CanPlace then uses instead of the hit height. Init must be called first: Update does nothing
 * until it has run, and CanPlace needs the collider it fetches.
 */
using Models;
using UI;
using UnityEngine;
using System.Collections.Generic;

namespace Controllers
{
	public class FarmingPlacementController : MonoBehaviour
	{
		public bool IsReady { get; set; }

		public bool IsHeightFixed { get; set; }

		public float FixedHeight { get; set; }

		public float ObjectHeight;

		public List<Renderer> ChangeColorList;

		private PlayerViewController _player;

		private Transform _cachedTransform;

		private bool _isInitialized;

		private bool _lockedColor;

		/// <summary>
		/// The first check happens 0.2 seconds after Init, and later checks repeat every 0.1
		/// seconds.
		/// </summary>
		float _raycastTimer = 0.2f;

		BoxCollider _mainCollider;

		Vector3 _lastCalcPos;

		public void Init(PlayerViewController player)
		{
			_cachedTransform = transform;
			_player = player;
			_mainCollider = GetComponent<BoxCollider>();
			IsHeightFixed = false;

			_isInitialized = true;
		}

		public void FixCurrentHeight()
		{
			// A second call releases the lock without checking anything.
			if (!IsHeightFixed)
			{
				if (CanPlace())
				{
					// CanPlace has just stored the snapped position on success, so the lock takes
					// the current snapped height.
					FixedHeight = _lastCalcPos.y;
					IsHeightFixed = true;
				}
			}
			else
			{
				IsHeightFixed = false;
			}
		}


		private void Update()
		{
			if (!_isInitialized)
				return;

			_raycastTimer -= Time.deltaTime;

			if (_raycastTimer <= 0)
			{
				if (CanPlace())
					UpdateLockedColor(false);
				else
					UpdateLockedColor(true);

				_raycastTimer = 0.1f;

			}
		}

		void UpdateLockedColor(bool locked)
		{
			// Runs only when the state changes, so nothing is tinted until the first failed check.
			// The red and green tints keep each material's alpha.
			if (_lockedColor != locked)
			{
				_lockedColor = locked;

				foreach (var rend in ChangeColorList)
				{
					var alpha = rend.sharedMaterial.color.a;
					if (_lockedColor)
						rend.sharedMaterial.color = new Color(0.8f, 0.1f, 0, alpha);
					else
						rend.sharedMaterial.color = new Color(0, 0.8f, 0.1f, alpha);
				}
			}
		}

		bool CanPlace()
		{
			// With its own box collider disabled, the center ray cannot hit this object.
			_mainCollider.enabled = false;
			IsReady = false;

			Ray centerRay = Camera.main.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));

			RaycastHit hit;

			if (Physics.Raycast(centerRay, out hit, 12))
			{
				var screenStep = 1;
				var heightStep = 0.2f;

				float calcHeight = 0;

				if (IsHeightFixed)
					calcHeight = FixedHeight;
				else
					calcHeight = (hit.point.y) - (hit.point.y % heightStep);

				Vector3 calcPos = new Vector3(hit.point.x - (hit.point.x % screenStep),
				                              calcHeight,
				                              hit.point.z - (hit.point.z % screenStep));

				// Samples the terrain at the four corners, 2 units out diagonally. If the terrain
				// height at any corner differs from the snapped height by more than ObjectHeight,
				// the spot is rejected and the object stays where it was.
				var testPoint = calcPos - new Vector3(2f, 0f, 2f);
				var terrainHeight = Terrain.activeTerrain.SampleHeight(testPoint);

				if (Mathf.Abs(terrainHeight - calcHeight) > ObjectHeight)
					return false;

				testPoint = calcPos + new Vector3(2f, 0f, -2f);
				terrainHeight = Terrain.activeTerrain.SampleHeight(testPoint);
				if (Mathf.Abs(terrainHeight - calcHeight) > ObjectHeight)
					return false;

				testPoint = calcPos + new Vector3(2f, 0f, 2f);
				terrainHeight = Terrain.activeTerrain.SampleHeight(testPoint);
				if (Mathf.Abs(terrainHeight - calcHeight) > ObjectHeight)
					return false;

				testPoint = calcPos + new Vector3(-2f, 0f, 2f);
				terrainHeight = Terrain.activeTerrain.SampleHeight(testPoint);
				if (Mathf.Abs(terrainHeight - calcHeight) > ObjectHeight)
					return false;

				_lastCalcPos = calcPos;
				_cachedTransform.position = calcPos;
				_cachedTransform.localRotation = Quaternion.identity;
				_cachedTransform.up = Vector3.up;

				IsReady = true;
				return true;
			}
			else
			{
				IsReady = false;
				return false;
			}
		}
	}
}
