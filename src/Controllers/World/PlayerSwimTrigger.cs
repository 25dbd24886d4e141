/*
 * A component that holds a reference to the player it belongs to.
 */
using Models;
using UnityEngine;

namespace Controllers.World
{
    public class PlayerSwimTrigger : MonoBehaviour
    {
        public PlayerViewController Player;
    }
}
