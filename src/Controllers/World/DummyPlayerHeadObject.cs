/*
 * A marker component that holds a reference to the player's real PlayerHeadObject.
 */
using UnityEngine;

namespace Controllers.World
{
    public class DummyPlayerHeadObject : MonoBehaviour
    {
        public PlayerHeadObject PlayerRealHead;
    }
}
