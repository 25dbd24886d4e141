/*
 * Teleports the player to a spawn point, at most once every 120 seconds. The point is the object
 * named "RespawnPosition" found at Initialize, or a fixed local position if that object is absent.
 */
using System;
using UnityEngine;

namespace Models.PlayerItems
{
    public class PlayerRespawnController : MonoBehaviour
    {
        DateTime _lastRespawnTime;
        GameObject _respawnPosition;

        private PlayerViewController _player;

        public void Initialize(Controllers.GameManager gameManager)
        {
            _player = gameManager.LevelManager.Player;
            _respawnPosition = GameObject.Find("RespawnPosition");
        }

        public void Respawn()
        {
            TimeSpan span = DateTime.Now.Subtract(_lastRespawnTime);
            // _lastRespawnTime starts at DateTime's default value, so the first call always
            // passes. Calls within 120 seconds of the last success do nothing.
            if (span.TotalSeconds > 120)
            {
                _lastRespawnTime = DateTime.Now;

                if (_respawnPosition != null)
                {
                    _player.CachedTransform.position =_respawnPosition.transform.position;
                }
                else
                {
                    _player.CachedTransform.localPosition = new Vector3(940,16,860);
                }
            }
        }
    }
}
