using Models.Interactive;
using UnityEngine;

namespace Controllers
{
    /// <summary>
    /// Put on a child collider: leads a use raycast to the interactive object that owns it.
    /// </summary>
    public class BaseInteractiveReference : MonoBehaviour
    {
        public GameObject InteractiveObject;

        public IBaseInteractive GetInteractive()
        {
            return InteractiveObject.GetComponent<IBaseInteractive>();
        }
    }
}
