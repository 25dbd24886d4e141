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
                _totalPath += nextSwimDirection.magnitude;
                nextPos += nextSwimDirection;
                _cachedTransform.position = nextPos;
            }
            
            if (_totalPath > 100)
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
