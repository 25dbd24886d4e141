/*
 * Keeps this object 10000 units from the player, in the direction opposite the sun's forward
 * vector, so it stays placed toward the sun as the player moves.
 */
using Models;
using UnityEngine;

namespace Controllers.World
{
    public class RealSunPlaceController : MonoBehaviour
    {
        public Transform SunTransform;
        public Transform MoonTransform;
        private GameManager _gameManager;
        private Transform _playerTransform;
        private Transform _cachedTransform;
        private Vector3 _vecToInverse;
        private bool _initialized;

        public void Initialize(GameManager gameManager)
        {
            _gameManager = gameManager;
            _playerTransform = _gameManager.LevelManager.Player.CachedTransform;
            _cachedTransform = transform;
            _initialized = true;
        }

        private void Update()
        {
            // Update does nothing until Initialize has cached the player's transform and this
            // object's own.
            if (!_initialized) return;
            _cachedTransform.position = _playerTransform.position + (SunTransform.forward * -1) * 10000f;
        }

    }
}
