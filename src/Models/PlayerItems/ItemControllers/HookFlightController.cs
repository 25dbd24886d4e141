/*
 * Drags swimming items along with a hook. While the hook is at its end point or coming back, any
 * SwimmingItemController that touches its trigger is locked and added to HookedItems. Each frame
 * the hooked items are shifted by the distance the hook moved. SetHookState enables the trigger
 * collider for every state except InHand.
 */
using System.Collections.Generic;
using Controllers.CraftResources;
using UnityEngine;

namespace Models.PlayerItems.ItemControllers
{
    public class HookFlightController : MonoBehaviour
    {
        public HookState HookState { get; private set; }

        private Vector3 _prevPos;
        public List<SwimmingItemController> HookedItems = new List<SwimmingItemController>();

        private BoxCollider _collider;

        void Start()
        {
            HookState = HookState.InHand;

            _collider = GetComponent<BoxCollider>();
        }

        void OnTriggerEnter(Collider other)
        {
            if (HookState == HookState.EndPoint || HookState == HookState.GoBackward)
            {
                var controller = other.GetComponent<SwimmingItemController>();
                if (controller != null)
                {
                    controller.IsLocked = true;
                    HookedItems.Add(controller);
                }
            }
        }

        /// <summary>
        /// Empties the list but leaves the items locked.
        /// </summary>
        public void ClearItems()
        {
            HookedItems.Clear();
        }

        // Move hooked items when is moving
        // It is important for performance that items
        // are not children of the hook
        public void SetHookState(HookState newHookState)
        {
            // Entering EndPoint sets _prevPos to the hook's current position, so that motion from
            // earlier states is not applied to the items.
            HookState = newHookState;

            if (HookState == HookState.InHand)
                _collider.enabled = false;
            else
                _collider.enabled = true;

            if (HookState == HookState.EndPoint)
            {
                _prevPos = transform.position;
            }
        }

        /// <summary>
        /// A hook that moved 0.5 units since _prevPos moves each hooked item 0.5 units the same
        /// way. _prevPos is refreshed only in EndPoint and GoBackward.
        /// </summary>
        void Update()
        {
            if (HookedItems.Count > 0)
            {
                Vector3 diff = transform.position - _prevPos;

                foreach (var hookedItem in HookedItems)
                {
                    hookedItem.transform.position += diff;
                }
            }

            if (HookState == HookState.EndPoint || HookState == HookState.GoBackward)
            {
                _prevPos = transform.position;
            }
        }
    }

}
