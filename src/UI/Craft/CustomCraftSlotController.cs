/*
 * Holds an item name set through Initialize and has no other behavior.
 */
using UnityEngine;

namespace UI.Craft {
    public class CustomCraftSlotController : MonoBehaviour
    {
        public string ItemName { get; set; }

	    public void Initialize(string itemName)
	    {
            ItemName = itemName;
	    }
    }
}
