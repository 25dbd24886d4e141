/*
 * Turns keyboard state into the movement axes and action calls of a player's move controller.
 * ProcessInput reads Unity's per-frame key state, so GetKeyDown and GetKeyUp events are seen only
 * when it runs every frame.
 */
using Models;
using UnityEngine;

namespace Controllers
{
    public class KeyboardInputController : MonoBehaviour
    {
        public KeyboardInputController() {
        }

        /// <summary>
        /// W wins over S. LeftShift only matters together with W, where it switches to run mode at
        /// speed 8; all other movement uses speed 4. With neither key held, the forward axis is
        /// reset only in PcControlsMode; otherwise its current value is left alone.
        /// </summary>
        public void ProcessInput(PlayerViewController player) {
            if (Input.GetKey(KeyCode.W)) {
                if (Input.GetKey(KeyCode.LeftShift)) {
                    player.MoveController.RunMode = true;
                    player.MoveController.Speed = 8f;
                    player.MoveController.LeftFingerInput.y = 1;
                }
                else {
                    player.MoveController.RunMode = false;
                    player.MoveController.Speed = 4f;
                    player.MoveController.LeftFingerInput.y = 1;
                }
            }
            else if (Input.GetKey(KeyCode.S)) {
                player.MoveController.LeftFingerInput.y = -1;
                player.MoveController.RunMode = false;
                player.MoveController.Speed = 4f;
            }
            else if (player.MoveController.PcControlsMode) {
                player.MoveController.LeftFingerInput.y = 0;
                player.MoveController.RunMode = false;
                player.MoveController.Speed = 4f;
            }


            // A wins over D, and the sideways axis is reset on every call whatever the mode.
            if (Input.GetKey(KeyCode.A))
                player.MoveController.LeftFingerInput.x = -1;
            else if (Input.GetKey(KeyCode.D))
                player.MoveController.LeftFingerInput.x = 1;
            else 
                player.MoveController.LeftFingerInput.x = 0;

            if (Input.GetKeyDown(KeyCode.I))
                player.InventoryButtonClicked(null);
            // Both the press and the release of E are forwarded, so the use action can follow how
            // long the key is held.
            if (Input.GetKeyDown(KeyCode.E))
                player.UseButtonPressed(null, true);
            if (Input.GetKeyUp(KeyCode.E))
                player.UseButtonPressed(null, false);
            if (Input.GetKeyDown(KeyCode.Q))
                player.AttackButtonClicked(null);
        }
    }
}
