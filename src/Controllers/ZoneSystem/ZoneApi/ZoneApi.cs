/*
 * Base for zone components: Unity's private Awake and Update forward to overridable OnAwake and
 * OnUpdate hooks.
 */
namespace Controllers.ZoneSystem.ZoneApi
{
	using UnityEngine;

	public abstract class ZoneApi : MonoBehaviour
	{
		protected ZoneApi()
		{
			
		}

		public virtual Vector3 GetRandomPointVector3()
		{
			return Vector3.zero;
		}
		
		protected virtual void OnAwake(){}
		protected virtual void OnUpdate(){}
	
		private void Awake()
		{
			OnAwake();

		}

		private void Update()
		{
			OnUpdate();
		}

	}
}
