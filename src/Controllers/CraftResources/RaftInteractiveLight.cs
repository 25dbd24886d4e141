/*
 * Toggles a light on the raft between two states and keeps the light object's visibility in step
 * with the state. Use flips between ReadyToStart and Working, GetProgressAmount reports the state
 * as 1 or 0, and SetProgressAmount turns such a value back into a state, so a value read from one
 * can be fed back to the other.
 */
using Models;
using UnityEngine;

namespace Controllers.CraftResources
{
    public class RaftInteractiveLight : RaftInteractiveItemController
    {
        public GameObject LightObject;
     
        protected override void OnCreateItem()
        {
            base.OnCreateItem();
            LightObject.SetActive(false);
            ItemState = InteractiveItemState.ReadyToStart;
        }

        public override float GetProgressAmount()
        {
            if (ItemState == InteractiveItemState.Working)
            {
                return 1.0f;
            }
            return 0;
        }

        public override void SetProgressAmount(float amount)
        {
            // Any value above 0.5 counts as on, so the 1 or 0 from GetProgressAmount round-trips
            // exactly; 0.5 itself restores as off.
            if (amount > 0.5f)
            {
                ItemState = InteractiveItemState.Working;
                LightObject.SetActive(true);
            }
            else
            {
                LightObject.SetActive(false);
                ItemState = InteractiveItemState.ReadyToStart;
            }
        }

        public override void Use(PlayerViewController player)
        {
            if (ItemState == InteractiveItemState.ReadyToStart)
            {
                ItemState = InteractiveItemState.Working;
                LightObject.SetActive(true);
            }
            else if (ItemState == InteractiveItemState.Working)
            {
                ItemState = InteractiveItemState.ReadyToStart;
                LightObject.SetActive(false);
            }
        }
    }
}
