/*
 * Gathers the LootZone components under this object once in Init and initializes each with the
 * GameManager. SpawnLoot then asks every zone to check its distance to the player.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Controllers.Loot
{
    public class LootManager : MonoBehaviour
    {
        private GameManager _gameManager;

        public List<LootZone> LootZones { get; set; }

        public void Init(GameManager gameManager) {
            _gameManager = gameManager;
            LootZones = new List<LootZone>(GetComponentsInChildren<LootZone>());

            foreach (var lootZone in LootZones) {
                lootZone.Init(_gameManager);
            }
        }

        public void SpawnLoot() {
            foreach (var lootZone in LootZones) {
                lootZone.CheckPlayer();
            }
        }
    }
}
