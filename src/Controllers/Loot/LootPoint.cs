/*
 * Initializes the loot box found on this object or its children, if there is one, with the
 * GameManager.
 */
using Models;
using UnityEngine;

namespace Controllers.Loot
{
    public class LootPoint : MonoBehaviour
    {
        public void SpawnLoot(GameManager gameManager) {
            var lootModel = GetComponentInChildren<LootInventoryBox>();
            if (lootModel != null)
                lootModel.Init(gameManager);
        }
    }
}
