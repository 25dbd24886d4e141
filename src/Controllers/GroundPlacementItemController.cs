/*
 * Keeps a placement preview on the surface at the screen centre and tilts it to match the slope.
 * It does this every frame once Init has run. The preview only moves when all three camera rays
 * hit something within 5 units.
 */
using Models;
using UnityEngine;

namespace Controllers
{
    public class GroundPlacementItemController : MonoBehaviour
    {
        public float ObjectHeight;

        private PlayerViewController _player;
        private Transform _cachedTransform;
        private bool _isInitialized;

        public void Init(PlayerViewController player)
        {
            this._cachedTransform = transform;
            this._player = player;
            _isInitialized = true;
        }

        private void Update()
        {
            if (!_isInitialized) return;

            // The other two rays are offset 4% below and 4% left of centre, which gives three
            // nearby points on the surface.
            Ray rCenter = Camera.main.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));
            Ray rBot = Camera.main.ViewportPointToRay(new Vector3(0.5f, 0.46f, 0));
            Ray rLeft = Camera.main.ViewportPointToRay(new Vector3(0.46f, 0.5f, 0));

            if (Physics.Raycast(rCenter, out RaycastHit hitCenter, 5f) &&
                Physics.Raycast(rBot, out RaycastHit hitNormalUp, 5f) &&
                Physics.Raycast(rLeft, out RaycastHit hitNormalSide, 5f))
            {
                Vector3 v = hitNormalUp.point - hitCenter.point;
                Vector3 u = hitNormalSide.point - hitCenter.point;

                this._cachedTransform.transform.position = new Vector3(hitCenter.point.x,
                                                                       hitCenter.point.y + ObjectHeight,
                                                                       hitCenter.point.z);

                // On flat ground facing forward, v points back toward the camera and u points
                // left, so Cross(v, u) gives world up; swapping the operands would flip the
                // preview upside down.
                this._cachedTransform.transform.up = Vector3.Cross(v, u);
            }
        }
    }
}
