/*
 * Draws an on-screen touch joystick. Initialize stores half the screen size and hides the view,
 * and OnJoystickStart stores where the finger went down. On the first nonzero delta OnJoystickMove
 * places the base at that point, then moves the thumb by the delta on later calls, and hides the
 * view again on a zero delta.
 */
using UnityEngine;

namespace UI.HUD
{
    public class JoystickView : MonoBehaviour
    {
        public Transform ThumbSpriteTransform;
        public Vector2 Offset;

        private Transform _cachedTransform;
        private GameObject _cachedGameObject;

        private Vector2 _joystickInitialPosition;
        private Vector2 _leftFingerCenter;

        public void Initialize()
        {
            // Half the screen size, subtracted from the finger position to place the base.
            Offset = new Vector2(Screen.width*0.5f, Screen.height*0.5f);
            _cachedTransform = transform;
            _cachedGameObject = gameObject;
            _cachedGameObject.SetActive(false);
        }

        public void OnJoystickStart(Vector2 leftFingerCenter)
        {
            _leftFingerCenter = leftFingerCenter;
        }

        public void OnJoystickMove(Vector2? touchDelta)
        {
            if (touchDelta.Value != Vector2.zero)
            {
                var v = touchDelta.Value;
                if (!_cachedGameObject.activeSelf)
                {
                    _joystickInitialPosition = _leftFingerCenter - Offset;
                    _cachedTransform.localPosition = _joystickInitialPosition;
                    ThumbSpriteTransform.localPosition = Vector3.zero;
                    _cachedGameObject.SetActive(true);
                }
                else
                {
                    // The thumb follows the delta but is limited to length 70, so a delta of (140,
                    // 0) puts it at (70, 0).
                    ThumbSpriteTransform.localPosition = Vector2.ClampMagnitude(v, 70);
                }
            }
            else
            {
                // A zero delta ends the gesture: the stored finger point is cleared and the view
                // hidden, so the next nonzero delta places the base again.
                _leftFingerCenter = Vector2.zero;
                _cachedGameObject.SetActive(false);
            }
        }
    }
}
