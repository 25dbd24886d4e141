/*
 * Moves a piece of floating debris each frame along a flat direction at a fixed speed until
 * something locks it, and destroys it once its path total passes a limit.
 */
using UnityEngine;

namespace Controllers.CraftResources
{
    public class SwimmingItemController : MonoBehaviour
    {
        public SwimmingItemType ItemType;
        private Transform _cachedTransform;
        private Vector3 _swimDirection;
        private float _totalPath;
        private float _swimSpeed = 2.0f;
        public bool IsLocked { get; set; }
        public bool Initialized;

        /// <summary>
        /// The vertical part of the direction is dropped, so debris keeps its height; Update does
        /// nothing until this has been called.
        /// </summary>
        public void Initialize(Vector3 swimDirection)
        {
            _cachedTransform = transform;
            _swimDirection = swimDirection;
            _swimDirection.y = 0;
            Initialized = true;
        }

        private void Update()
        {
            if (!Initialized)
            {
                return;
            }

            if (!IsLocked)
            {
                var nextPos = _cachedTransform.position;
                var nextSwimDirection = _swimDirection * _swimSpeed * Time.deltaTime;
                // The path adds squared step lengths, not distances, so the 10000 limit depends on
                // frame rate: at 30 frames a second a unit direction adds about 0.0044 per frame.
                _totalPath += nextSwimDirection.sqrMagnitude;
                nextPos += nextSwimDirection;
                _cachedTransform.position = nextPos;
            }
            
            if (_totalPath > 10000)
            {
                DestroyItem();
            }
        }

        public void DestroyItem()
        {
            Initialized = false;
            Destroy(gameObject);
        }
    }
}
