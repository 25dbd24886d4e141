/*
 * Once at start, switches the attached camera to render a depth texture if it has no depth mode,
 * leaving any mode already set unchanged.
 */
using UnityEngine;

namespace ThirdParty.Scripts
{
    [AddComponentMenu("AQUAS/AQUAS Camera")]
    [RequireComponent(typeof (Camera))]
    public class AQUAS_Camera : MonoBehaviour
    {
        private void Start()
        {
            Set();
        }

        private void Set()
        {
            if (GetComponent<Camera>().depthTextureMode == DepthTextureMode.None)
                GetComponent<Camera>().depthTextureMode = DepthTextureMode.Depth;
        }
    }
}
