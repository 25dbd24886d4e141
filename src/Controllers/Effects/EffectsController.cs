/*
 * Holds the game manager and a bullet hit controller for other code to reach; Initialize only
 * stores the manager.
 */
using UnityEngine;

namespace Controllers.Effects
{
    public class EffectsController : MonoBehaviour
    {
        private GameManager _gameManager;
        public BulletHitController BulletHitController;
        
        public EffectsController() {}
        
        public void Initialize(GameManager gameManager)
        {
            _gameManager = gameManager;
        }
    }
}
