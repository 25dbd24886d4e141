/*
 * Stops any drifting debris that enters this trigger by locking it, so it stays where it was
 * caught.
 */
using UnityEngine;

namespace Controllers.CraftResources
{
    public class SwimmingItemCatcher : MonoBehaviour
    {
        private void OnTriggerEnter(Collider other)
        {
            var itemController = other.GetComponent<SwimmingItemController>();
            if (itemController != null)
            {
                itemController.IsLocked = true;
            }
        }
    }
}
