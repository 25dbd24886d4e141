/*
 * Marks the player as near or away from this workbench. After a one-second delay it checks the
 * player's distance every two seconds, calling SetWorkbench within 3 units and UnsetWorkbench
 * beyond.
 */
using Controllers;
using UI.InventoryControllers;
using UnityEngine;

namespace Models.Interactive
{
    public class WorkbenchController : MonoBehaviour
    {
        private Transform _cachedTransform;
        private PlayerViewController _pvc;
        private float _updateTimer;

        private void Start()
        {
            _cachedTransform = transform;
            _pvc = FindObjectOfType<GameManager>().LevelManager.Player;
            _updateTimer = 1.0f;
        }

        private void Update()
        {
            if (_updateTimer > 0f)
            {
                _updateTimer -= Time.deltaTime;
            }
            else
            {
                // Check whether the player is near the workbench
                if ((_pvc.CachedTransform.position - _cachedTransform.position).sqrMagnitude < 3f * 3f)
                {
                    _pvc.SetWorkbench(this);
                }
                else
                {
                    // Called on every check while the player is away, not only on leaving range.
                    _pvc.UnsetWorkbench(this);
                }

                _updateTimer = 2f;
            }
        }
    }
}
