/*
 * Lets the player carry a rug. Grab parents it to the player's carry point with a zeroed local
 * pose and a kinematic Rigidbody, and Place returns it to its previous parent with physics back
 * on, leaving it at the world position where it was carried.
 */
using Controllers;
using UI;
using UnityEngine;

namespace Models.Interactive
{
    public class RugInteractive : MonoBehaviour, IMoveable
    {
        /// <summary>
        /// Parent stored by Grab and restored by Place, so Place relies on Grab having run first.
        /// </summary>
        private Transform _oldParentTransform;

        public bool Grab(PlayerViewController player)
        {
            _oldParentTransform = transform.parent;
            transform.parent = player.CarryObjectPoint.transform;

            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;
            GetComponent<Rigidbody>().isKinematic = true;

            return true;
        }

        public bool Place()
        {
            transform.parent = _oldParentTransform;
            GetComponent<Rigidbody>().isKinematic = false;

            return true;
        }
    }
}
