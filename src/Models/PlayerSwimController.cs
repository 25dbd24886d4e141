/*
 * Ten times a second, casts a ray 8 units straight down from the player and sets water mode when
 * the hit collider has a WaterVolumeController.
 */
using UnityEngine;

namespace Models
{
    public class PlayerSwimController : MonoBehaviour
    {
        PlayerViewController _pvc;
        bool _initialized;
        float _timer;

        public void Initialize(PlayerViewController pvc)
        {
            _pvc = pvc;
            _initialized = true;
        }

        void Update()
        {
            if (!_initialized)
            {
                return;
            }

            // _timer starts at 0, so the first Update after Initialize casts at once.
            _timer -= Time.deltaTime;
            if (_timer <= 0)
            {
                Ray ray = new Ray(_pvc.CachedTransform.position, -Vector3.up);
                RaycastHit hit;
                // With no hit within 8 units, InWaterMode keeps its previous value.
                if (Physics.Raycast(ray, out hit, 8))
                {
                    _pvc.MoveController.InWaterMode = hit.collider.gameObject.GetComponent<Controllers.World.WaterVolumeController>() != null ? true : false;
                }
                _timer = 0.1f;
            }
        }
    }
}
