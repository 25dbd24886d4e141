/*
 * Carry behaviour for any object with a Rigidbody. It uses the same reparent-and-freeze Grab and
 * restore Place as the other moveables, and also switches off the object's Collider while it is
 * carried and back on when it is placed.
 */
using Controllers;
using UI;
using UnityEngine;

namespace Models.Interactive
{
    public class SimpleMoveable : MonoBehaviour, IMoveable
    {
        private Transform _oldParentTransform;

        public bool Grab(PlayerViewController player)
        {
            _oldParentTransform = transform.parent;
            // Reparenting keeps the world position, so the local pose is zeroed next to snap the
            // object onto the carry point.
            transform.parent = player.CarryObjectPoint.transform;

            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;
            GetComponent<Rigidbody>().isKinematic = true;
            // The Collider is optional. When present, it is disabled, so the held object collides
            // with nothing while it is carried.
            var collider = GetComponent<Collider>();
            if (collider != null)
            {
                collider.enabled = false;
            }

            return true;
        }

        public bool Place()
        {
            transform.parent = _oldParentTransform;
            GetComponent<Rigidbody>().isKinematic = false;
            // Re-enables the Collider that Grab turned off, if there is one, once the object is
            // back under its old parent.
            var collider = GetComponent<Collider>();
            if (collider != null)
            {
                collider.enabled = true;
            }
            return true;
        }
    }
}
