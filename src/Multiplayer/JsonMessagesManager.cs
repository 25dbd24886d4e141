/*
 * Turns decrypted JSON text from the multiplayer controller into typed messages and routes each
 * one to the matching incoming handler on the level's WorldObjectsCreator. The text is parsed into
 * a string-keyed dictionary, JsonMessageFactory builds the message object, and a type switch picks
 * the handler. A result that matches none of the six cases is left unhandled.
 */
using System.Collections.Generic;
using System.Text.Json;
using Controllers;
using Models;
using Multiplayer.JsonMessages;
using UnityEngine;

namespace Multiplayer
{
    public class JsonMessagesManager:MonoBehaviour
    {
        private GameManager _gameManager;

        /// <summary>
        /// Must run before JsonMessageReceived, which reads _gameManager.
        /// </summary>
        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;
        }

        public void JsonMessageReceived(string receivedJson)
        {
            // With System.Text.Json, the dictionary's values are JsonElement instances rather than
            // CLR primitives.
            var parsedJson = JsonSerializer.Deserialize<Dictionary<string, object>>(receivedJson);
            var worldObjectsCreator = _gameManager.LevelManager.WorldObjectsCreator;
            switch (FactoryManager.JsonMessageFactory.BuildMessageFromJson(parsedJson))
            {
                case JM_CreateWorldItem message:
                    worldObjectsCreator.CreateWorldItemIncoming(message);
                    break;
                case JM_RemoveWorldItem message:
                    worldObjectsCreator.RemoveWorldItemIncoming(message);
                    break;
                case JM_CreateInteractiveItem message:
                    worldObjectsCreator.CreateGroundPlacementObjectIncoming(message);
                    break;
                case JM_RemoveInteractiveItem message:
                    worldObjectsCreator.RemoveGroundPlacementObjectIncoming(message);
                    break;
                case JM_CreateResourceSpawner message:
                    worldObjectsCreator.CreateResourceSpawnersIncoming(message);
                    break;
                case JM_RemoveResourceSpawner message:
                    worldObjectsCreator.RemoveResourceSpawnerIncoming(message);
                    break;
            }
        }
    }
}
