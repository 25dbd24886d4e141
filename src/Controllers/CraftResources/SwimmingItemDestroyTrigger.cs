/*
 * Removes any drifting debris that enters this trigger through its controller's DestroyItem; other
 * colliders are ignored.
 */
using UnityEngine;

namespace Controllers.CraftResources
{
    public class SwimmingItemDestroyTrigger : MonoBehaviour
    {
        private void OnTriggerEnter(Collider other)
        {
            var itemController = other.gameObject.GetComponent<SwimmingItemController>();
            if (itemController != null)
            {
                itemController.DestroyItem();
            }
        }
    }
}
