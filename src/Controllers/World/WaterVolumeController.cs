/*
 * Water volume component that picks between a high-quality and an older water mesh, stops a
 * forward-flying hook when it touches the water, and puts the player's movement controller into
 * water mode while a swim trigger is inside. Unity calls the trigger methods; the active mesh only
 * changes when SetWaterQuality is called.
 */
using ThirdParty.Scripts;
using UnityEngine;
using Models.PlayerItems.ItemControllers;

namespace Controllers.World
{
	public class WaterVolumeController : MonoBehaviour {
		public MeshRenderer WaterMeshHiQuality;
		public MeshRenderer WaterMeshOld;
		public AQUAS_Reflection ReflectionScript;

		private bool _hiQualityWater;
		private bool _enableReflections;

		/// <summary>
		/// Any nonzero value selects the high-quality mesh and only 0 selects the old one, so
		/// exactly one of the two mesh objects is left active.
		/// </summary>
		public void SetWaterQuality(int waterQuality) {
			if (waterQuality == 0)
			{
				_hiQualityWater = false;
			}
			else
			{
				_hiQualityWater = true;
			}
			WaterMeshOld.gameObject.SetActive(!_hiQualityWater);
			WaterMeshHiQuality.gameObject.SetActive(_hiQualityWater);
		}

		void OnTriggerEnter(Collider otherCollider)
		{
			var flightController = otherCollider.GetComponent<HookFlightController>();
			if (flightController != null)
			{
				// Only a hook that is still flying forward is stopped at the water, and the return
				// skips the swim check for that collider.
				if (flightController.HookState == HookState.FlyForward)
				{
					flightController.SetHookState(HookState.EndPoint);
					return;
				}
			}
			var trigg = otherCollider.GetComponent<PlayerSwimTrigger>();
			if (trigg != null)
			{
				trigg.Player.MoveController.InWaterMode = true;
			}
		}

		/// <summary>
		/// Clears water mode only for colliders carrying a PlayerSwimTrigger, matching what
		/// OnTriggerEnter set.
		/// </summary>
		void OnTriggerExit(Collider otherCollider)
		{
			var trigg = otherCollider.GetComponent<PlayerSwimTrigger>();
			if (trigg != null)
			{
				trigg.Player.MoveController.InWaterMode = false;
			}
		}

		/// <summary>
		/// In high quality, true sets the mesh upright with render queue index 2800, fog off,
		/// density 1.05 and 0.3 lower. False flips it 180 degrees on z, sets the queue index to -1,
		/// turns on linear fog from 0 to 20 units, sets density 0.25 and raises it 0.3. In low
		/// quality the old renderer is only enabled or disabled.
		/// </summary>
		private void EnableWaterMesh(bool enableMesh)
		{
			if (_hiQualityWater)
			{
				var holderRotationVector = WaterMeshHiQuality.gameObject.transform.localEulerAngles;
				var renderQueueEditor = WaterMeshHiQuality.gameObject.GetComponent<RenderQueueWaterEditor>();
				if (enableMesh)
				{
					holderRotationVector.z = 0;
					renderQueueEditor.renderQueueIndex = 2800;
					RenderSettings.fog = false;
					WaterMeshHiQuality.material.SetFloat("Density", 1.05f);
					var holderPositionVector = WaterMeshHiQuality.gameObject.transform.localPosition;
					holderPositionVector.y -= 0.3f;
					WaterMeshHiQuality.gameObject.transform.localPosition = holderPositionVector;
				}
				else
				{
					holderRotationVector.z = 180;
					renderQueueEditor.renderQueueIndex = -1;
					RenderSettings.fogMode = FogMode.Linear;
					RenderSettings.fogStartDistance = 0;
					RenderSettings.fogEndDistance = 20;
					RenderSettings.fogColor = new Color(0.1f, 0.3f, 0.4f, 1f);
					RenderSettings.fog = true;
					WaterMeshHiQuality.material.SetFloat("Density", 0.25f);
					var holderPositionVector = WaterMeshHiQuality.gameObject.transform.localPosition;
					holderPositionVector.y += 0.3f;
					WaterMeshHiQuality.gameObject.transform.localPosition = holderPositionVector;
				}
				WaterMeshHiQuality.gameObject.transform.localEulerAngles = holderRotationVector;
			}
			else
			{
				WaterMeshOld.enabled = enableMesh;
			}

		}

	}
}
