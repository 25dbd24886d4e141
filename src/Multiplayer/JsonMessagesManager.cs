using Controllers;
using UnityEngine;

namespace Multiplayer
{
    public class JsonMessagesManager:MonoBehaviour
    {
        private GameManager _gameManager;

        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;
        }

        public void JsonMessageReceived(string receivedJson)
        {
        }
    }
}
