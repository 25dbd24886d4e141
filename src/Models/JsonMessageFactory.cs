/*
 * Builds multiplayer message objects from game state and rebuilds them from parsed JSON.
 * BuildMessage chooses a message class by its type name and turns world items, placed objects or
 * id lists into command lists. BuildMessageFromJson goes the other way: it finds the class by
 * reflection and fills each public field from a JsonElement of the same name. The two directions
 * share only the message classes, matched by type name and field names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using Controllers;
using Controllers.World.Base;
using Models;
using Models.Interactive;
using Multiplayer.JsonMessages;
using Multiplayer.JsonMessages.InternalData;
using UnityEngine;

namespace Models
{
	public class JsonMessageFactory
	{
		/// <summary>
		/// Message classes expose public fields rather than properties, and System.Text.Json skips
		/// fields unless IncludeFields is on.
		/// </summary>
		private static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions { IncludeFields = true };

		private GameManager _gameManager;

		public JsonMessageFactory()
		{ }

		public void Init(GameManager gameManager)
		{
			_gameManager = gameManager;
		}

		// data: the world items, the placed objects with their item names, or the removed ids; additionalData: the sender's free id
		public object BuildMessage(string messageType, object data, object additionalData = null)
		{
			// A missing additionalData gives -1. A value that is not a boxed int makes the
			// unboxing cast throw.
			var freeId = additionalData == null ? -1 : (int)additionalData;
			switch (messageType)
			{
				case "JM_CreateWorldItem":
					// Each WorldItem becomes one create command; for example, three items plus
					// additionalData 42 give three commands and CurrentFreeId 42.
					return new JM_CreateWorldItem { Items = ((IEnumerable<WorldItem>)data).Select(BuildWorldItemCommand).ToList(), CurrentFreeId = freeId };
				case "JM_CreateInteractiveItem":
					return new JM_CreateInteractiveItem { Items = ((IEnumerable<KeyValuePair<GameObject, string>>)data).Select(BuildInteractiveItemCommand).ToList(), CurrentFreeId = freeId };
				case "JM_RemoveWorldItem":
					return new JM_RemoveWorldItem { ItemIds = ((IEnumerable<int>)data).ToList() };
				case "JM_RemoveInteractiveItem":
					return new JM_RemoveInteractiveItem { ItemIds = ((IEnumerable<int>)data).ToList() };
				case "JM_RemoveResourceSpawner":
					return new JM_RemoveResourceSpawner { ItemIds = ((IEnumerable<int>)data).ToList() };
			}
			// Any type name not matched above throws, so a new message type needs a case here.
			throw new NotSupportedException(messageType);
		}

		// The message class is the one MessageType names; each of its fields is read from the JSON value of the same name.
		public object BuildMessageFromJson(Dictionary<string, object> parsedJson)
		{
			// The name is not assembly-qualified, so Type.GetType finds it only in the calling
			// assembly or the core library. An unknown name yields null, and CreateInstance then
			// throws.
			var type = Type.GetType("Multiplayer.JsonMessages." + parsedJson["MessageType"]);
			var message = Activator.CreateInstance(type);
			foreach (var field in type.GetFields())
			{
				object value;
				// Fields with no matching JSON key keep the defaults set by the parameterless
				// constructor.
				if (parsedJson.TryGetValue(field.Name, out value))
				{
					// Each value must be a JsonElement, as System.Text.Json gives for object-typed
					// values, and is deserialized into the field's declared type.
					field.SetValue(message, ((JsonElement)value).Deserialize(field.FieldType, JsonOptions));
				}
			}
			return message;
		}

		private static WorldItemCreateCommand BuildWorldItemCommand(WorldItem item)
		{
			var position = item.transform.position;
			// Unity gives Euler angles in degrees, normalised to 0–360.
			var rotation = item.transform.rotation.eulerAngles;
			// The condition is truncated to an int for Durability, so 7.9 is sent as 7.
			return new WorldItemCreateCommand
			{
				ItemId = item.ItemType, GlobalItemId = item.GlobalId, ItemAmount = item.ItemHolder.Amount, Durability = (int)item.ItemHolder.Condition,
				PosX = position.x, PosY = position.y, PosZ = position.z, RotX = rotation.x, RotY = rotation.y, RotZ = rotation.z
			};
		}

		private static InteractiveItemCreateCommand BuildInteractiveItemCommand(KeyValuePair<GameObject, string> placed)
		{
			// Objects without an IBaseInteractive component are sent with GlobalItemId -1.
			var interactive = placed.Key.GetComponent<IBaseInteractive>();
			var position = placed.Key.transform.position;
			var rotation = placed.Key.transform.rotation.eulerAngles;
			return new InteractiveItemCreateCommand
			{
				ItemId = placed.Value, GlobalItemId = interactive != null ? interactive.GlobalId : -1,
				PosX = position.x, PosY = position.y, PosZ = position.z, RotX = rotation.x, RotY = rotation.y, RotZ = rotation.z
			};
		}
	}
}
