// Stand-in for AQUAS water (ThirdParty.Scripts: AQUAS_Reflection, RenderQueueWaterEditor): components that hold the water's reflection and render-queue settings.
using UnityEngine;

namespace ThirdParty.Scripts
{
	public class AQUAS_Reflection : MonoBehaviour
	{
	}

	public class RenderQueueWaterEditor : MonoBehaviour
	{
		public int renderQueueIndex = -1;
	}
}
