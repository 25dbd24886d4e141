/*
 * Activates and fills its loot points only when the player is far from the zone, and deactivates
 * them when the player is near.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Controllers.Loot
{
    public class LootZone : MonoBehaviour
    {
        public List<LootPoint> LootPoints;

        private GameManager _gameManager;

        public void Init(GameManager gameManager) {
            _gameManager = gameManager;
            // GetComponentsInChildren skips inactive objects by default, so points inactive at
            // Init are never listed.
            LootPoints = new List<LootPoint>(GetComponentsInChildren<LootPoint>());
        }

        public void CheckPlayer() {
            // Compares squared distance against 100 squared to avoid a square root. A player 120
            // units away gives 14400, which is over 10000, so loot spawns; at 100 units or less
            // the points are hidden.
            if ((transform.position - _gameManager.LevelManager.Player.transform.position).sqrMagnitude > (100 * 100))
                SpawnItems(true);
            else
                SpawnItems(false);
        }

        public void SpawnItems(bool needSpawn) {
            if (needSpawn)
                foreach (var lootPoint in LootPoints) {
                    lootPoint.gameObject.SetActive(true);
                    lootPoint.SpawnLoot(_gameManager);
                }
            else
                foreach (var lootPoint in LootPoints) {
                    lootPoint.gameObject.SetActive(false);
                }
        }
    }
}
