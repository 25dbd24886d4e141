using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using Controllers.World.Base;
using Models;
using Models.Items;
using Multiplayer.JsonMessages;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	[Collection("Game in this process")]
	public class MultiplayerTests
	{
		[Fact]
		public void WorldMessagesSurviveTheirJson()
		{
			var item = new GameObject("wood").AddComponent<WorldItem>();
			item.ItemType = "wood";
			item.ItemHolder = new ItemHolder(new ItemBase(), 3, 0, 7f);
			item.GlobalId = 5;
			item.transform.position = new Vector3(1f, 2f, 3f);
			item.transform.rotation = Quaternion.Euler(0f, 90f, 0f);

			var create = (JM_CreateWorldItem)RoundTrip("JM_CreateWorldItem", new[] { item }, 6);
			var remove = (JM_RemoveInteractiveItem)RoundTrip("JM_RemoveInteractiveItem", new[] { 4, 2 }, null);

			var command = create.Items.Single();
			Assert.Equal(new object[] { "wood", 5, 3, 7, 6 }, new object[] { command.ItemId, command.GlobalItemId, command.ItemAmount, command.Durability, create.CurrentFreeId });
			Assert.Equal(new Vector3(1f, 2f, 3f), new Vector3(command.PosX, command.PosY, command.PosZ));
			Assert.Equal(90f, command.RotY, 3);
			Assert.Equal(new List<int> { 4, 2 }, remove.ItemIds);
		}

		private static object RoundTrip(string type, object data, object additionalData)
		{
			var json = JsonSerializer.Serialize(FactoryManager.JsonMessageFactory.BuildMessage(type, data, additionalData), new JsonSerializerOptions { IncludeFields = true });
			return FactoryManager.JsonMessageFactory.BuildMessageFromJson(JsonSerializer.Deserialize<Dictionary<string, object>>(json));
		}
	}
}
