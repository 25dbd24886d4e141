/*
 * Base for raft items the player can use. Awake puts each item in ReadyToStart and calls
 * OnCreateItem, and Unity's Update passes the frame delta to OnUpdate. The other members are hooks
 * for subclasses; a progress of -1 means the item has no progress to show.
 */
using UnityEngine;

namespace Controllers.CraftResources
{
    public class RaftInteractiveItemController : MonoBehaviour
    {
        protected InteractiveItemState ItemState;
        protected Models.PlayerViewController Player;

        private void Awake()
        {
            ItemState = InteractiveItemState.ReadyToStart;
            OnCreateItem();
        }

        protected virtual void OnCreateItem() { }

        public virtual float GetProgressAmount()
        {
            return -1f;
        }

        public virtual string GetProcessingItemName()
        {
            return string.Empty;
        }

        public virtual void SetProgressAmount(float amount) { }

        public virtual void SetProcessingItemName(string itemName) { }

        public virtual void Use(Models.PlayerViewController player)
        {
            // Stored so that later updates and hooks can reach the player's inventory and
            // interface.
            Player = player;
        }

        public virtual void OnHit(Models.PlayerViewController player)
        {

        }

        private void Update()
        {
            OnUpdate(Time.deltaTime);
        }

        protected virtual void OnUpdate(float deltaTime) { }
    }
}
