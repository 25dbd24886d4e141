/*
 * Tests of items, inventory, crafting, the shop and storage boxes. Most of them build a save with
 * GameProcess helpers, continue it in a real game process, and compare the inventory in the last
 * printed save as "name:amount" strings, one entry per slot. The last two tests call the Inventory
 * model directly, with resources built from JSON definitions.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text.Json.Nodes;
using Controllers;
using Models.Items;
using ThirdParty.JSON;
using Xunit;

using static Game.Tests.GameProcess;

namespace Game.Tests
{
	public class ItemsTests
	{
		/// <summary>
		/// Loads the save in the data folder from the main menu.
		/// </summary>
		private static readonly string[] Continue = { "wait 3", "click ContinueGameButton", "wait 3" };

		/// <summary>
		/// Jumps and moves the mouse, aiming the view at boxes that the tests save just ahead of
		/// the foundation, before Use opens them.
		/// </summary>
		private static readonly string[] LookDown = { "key Space", "wait 1", "mouse 1000 500 0", "mouse 1000 350 0", "mouse 1000 350" };

		// The craft screen: the HUD's mode button, a category, an item of it, then Craft.
		private static string[] Craft(string category, int slot)
		{
			return new[] { "click InteractivePanelButton", "wait 1", "click " + category, "click InteractiveHudSlot(Clone)#" + slot,
				"click SubPanel/ItemInfoPanel/BottomPartClickable" };
		}

		/// <summary>
		/// Joins command groups into one script, in the order given.
		/// </summary>
		private static string[] Play(params IEnumerable<string>[] parts)
		{
			return parts.SelectMany(p => p).ToArray();
		}

		// A data folder whose account holds the money and a save on MainIsland with these stacks and ground items, the player on a raft's
		// foundation, out of the shark's water.
		private static string SavedGame(int money, string slots, string quickSlots = "", JsonArray groundItems = null)
		{
			// A single foundation under the saved player position (1.5, 0.5, 1.5), so the player
			// starts out standing on it.
			var foundation = JsonNode.Parse("{\"BaseItemName\":\"wood_foundation\",\"Id\":\"1\",\"ParentId\":\"\",\"ParentPlacerId\":0,\"Hp\":100,"
				+ "\"Position\":[1.5,0,1.5],\"Rotation\":[0,0,0],\"CustomObjects\":[]}");
			// When no ground items are given, the scene gets an empty array for them.
			var scene = new JsonObject { ["ConstructionObjects"] = new JsonArray(foundation), ["GroundItems"] = groundItems ?? new JsonArray(), ["GardenBeds"] = new JsonArray() };
			var save = new JsonObject
			{
				["PlayerSaveModel"] = Player(slots, quickSlots), ["AllScenesSaveModel"] = new JsonObject { ["ScenesData"] = new JsonObject { ["MainIsland"] = scene } }
			};
			return WithSave(save.ToJsonString(), money);
		}

		/// <summary>
		/// Turns saved holders back into the Holders format: a null slot becomes an empty entry, so
		/// [hook:1, null] reads "hook:1,".
		/// </summary>
		private static string Stacks(JsonNode holders)
		{
			return string.Join(",", holders.AsArray().Select(h => h == null ? "" : h["ItemName"] + ":" + h["Amount"]));
		}

		private static string Inventory(JsonNode save, string list = "ItemsInSlots")
		{
			return Stacks(save["PlayerSaveModel"]["PlayerInventory"][list]);
		}

		/// <summary>
		/// A stackable resource model, named by id and capped at maxInSlot units per slot, built
		/// from a JSON definition.
		/// </summary>
		private static ItemBase Resource(string id, int maxInSlot)
		{
			return ItemResource.GetModel(new JSONObject("{\"names\":[\"" + id + "\"],\"is_stackable\":true,\"max_in_slot\":" + maxInSlot + "}"));
		}

		[Fact]
		public void CatalogueGivesEachSavedItemItsKindAndReportsAnUnknownId()
		{
			// The unknown id in the second slot is reported. It is shown and saved as an empty
			// slot, while the other items keep their places.
			var output = PlayOn(SavedGame(0, "wood:5,no_such_item:2,grilled_fish:3,hat:1,palm_seed:4"), Play(Continue,
				new[] { "click InteractivePanelButton", "wait 1", "look" }, Save));

			Assert.DoesNotContain("Unknown item type", output);
			Assert.Contains("Error: Item not found : no_such_item", output);
			Assert.Contains("Root/Slots/Slot_2/ItemAmountLabel: 3", output);
			Assert.Contains("Root/Slots/Slot_3/ItemIcon: hat", output);
			// A single hat shows its icon but no amount label.
			Assert.DoesNotContain("Root/Slots/Slot_3/ItemAmountLabel: 1", output);
			Assert.Equal("wood:5,,grilled_fish:3,hat:1,palm_seed:4,,,,,,,,,,", Inventory(LastSave(output)));
		}

		[Fact]
		public void InventoryMergesWearsMovesToQuickSlotsAndDropsByDrag()
		{
			// Merges wood:10 into wood:30, wears the hat, moves rope into the second quick slot,
			// and drops the nail stack from the first quick slot.
			var output = PlayOn(SavedGame(0, "hook:1,wood:30,wood:10,hat:1,rope:5", "nail:3"), Play(Continue, new[] { "click InteractivePanelButton", "wait 1" },
				Drag("Root/Slots/Slot_2", "Root/Slots/Slot_1"), Drag("Root/Slots/Slot_3", "HatSlot"), Drag("Root/Slots/Slot_4", "QuickSlot(Clone)#2"),
				Drag("QuickSlot(Clone)", "DropPlace"), new[] { "wait 1", "look" }, Save));

			Assert.DoesNotContain("InventoryDraggableItem", output);
			var save = LastSave(output);
			// 30 + 10 merge into 40 in the first wood slot, leaving the slot the wood came from
			// empty.
			Assert.Equal("hook:1,wood:40,,,,,,,,,,,,,", Inventory(save));
			Assert.Equal(",rope:5,,,", Inventory(save, "ItemsInQuickSlots"));
			Assert.Equal("hat:1,,,", Inventory(save, "ItemsInEquipSlots"));
		}

		[Fact]
		public void CraftTakesTheRecipeAndAddsTheItemAfterItsTimeFasterAtTheWorkbench()
		{
			// Crafts the third tool twice: once at the start, then again on HarborIsland, reached
			// by the raft map, where it must finish within 1.5 seconds.
			var output = PlayOn(SavedGame(0, "hook:1,wood:5,rope:2"), Play(Continue, Craft("ToolsButton", 3), new[] { "wait 1.5", "look", "wait 2", "look" },
				new[] { "click Background", "wait 0.5" }, Use, new[] { "click HarborIsland", "wait 3" }, Craft("ToolsButton", 3), new[] { "wait 1.5" }, Save));

			var looks = output.Split("scene: ").Skip(1).ToArray();
			// After 1.5 s the recipe is already taken (wood 5 → 3, rope 2 → 1), but the hook has
			// not arrived yet; two seconds later it shows up with a +1 notice.
			Assert.Contains("Root/Slots/Slot_1/ItemAmountLabel: 3", looks[0]);
			Assert.Contains("Root/Slots/Slot_2/ItemAmountLabel: 1", looks[0]);
			Assert.DoesNotContain("Root/Slots/Slot_3/ItemIcon", looks[0]);
			Assert.Contains("Root/Slots/Slot_3/ItemIcon: hook", looks[1]);
			Assert.Contains("AddedResourceInfo(Clone)/AmountLabel: +1 ", looks[1]);
			// Two crafts at 2 wood and 1 rope each: wood 5 → 1, rope 2 → 0, plus two hooks.
			Assert.Equal("hook:1,wood:1,hook:1,hook:1,,,,,,,,,,,", Inventory(LastSave(output)));
		}

		[Fact]
		public void CraftWithoutRoomOrResourcesIsRefusedAndTakesNothing()
		{
			// 14 hooks and the seaweed fill all 15 main slots, and 5 hooks fill the quick slots,
			// so there is no room for anything new.
			string hooks = string.Join(",", Enumerable.Repeat("hook:1", 14));
			// The first craft comes while every slot is taken. Dropping a quick slot then frees
			// one, after which two recipes lacking resources are tried and the first craft is
			// repeated.
			var output = PlayOn(SavedGame(0, hooks + ",seaweed:6", "hook:1,hook:1,hook:1,hook:1,hook:1"), Play(Continue, Craft("CraftResourcesButton", 1),
				new[] { "wait 3" }, Drag("QuickSlot(Clone)", "DropPlace"), new[] { "click InteractiveHudSlot(Clone)#2", "click SubPanel/ItemInfoPanel/BottomPartClickable" },
				new[] { "click ResourceCategory", "click CraftSlot(Clone)", "click CraftDescriptionView/BottomPartClickable", "wait 3", "look" },
				new[] { "click InteractiveHudSlot(Clone)", "click SubPanel/ItemInfoPanel/BottomPartClickable", "wait 3" }, Save));

			Assert.Contains("SubPanel/ItemInfoPanel/RecipeViewsGrid/View1/CountLabel: 0/1", output);
			Assert.Contains("CraftDescriptionView/RecipeViewsGrid/View1/CountLabel: 0/2", output);
			Assert.Equal(4, output.Split('\n').Count(l => l.Contains("CraftController--StartNew")));
			// Only the final craft goes through: seaweed 6 → 3, and its rope lands in the freed
			// quick slot.
			Assert.Equal(hooks + ",seaweed:3", Inventory(LastSave(output)));
			Assert.Equal("rope:1,hook:1,hook:1,hook:1,hook:1", Inventory(LastSave(output), "ItemsInQuickSlots"));
		}

		[Fact]
		public void ShopSellsAPackForGameMoneyAndRefusesWithoutMoneyPaymentOrVideo()
		{
			// 120 game money, enough for one starter pack but not two.
			using (var game = new GameProcess(SavedGame(120, "hook:1,wood:5")))
			{
				game.Send(Play(Continue, new[] { "click ItemsShopButton", "click slot_0/BuyButton", "wait 1", "look", "click slot_0/BuyButton", "wait 1" }));
				// Waits for the first purchase to be logged before the backend is read.
				game.WaitFor("Analytics: event Buy / starter_pack");
				// Reads the purchase records stored on the backend at the port this process was
				// given.
				string purchases = new HttpClient().GetStringAsync("http://127.0.0.1:" + game.ServerPort + "/parse/classes/ItemsPurchases").Result;
				var output = game.RunToEnd(Play(new[] { "click MoneyModeButton", "click slot_0/BuyButton", "click WatchAdButton", "click IngameShopPanel(Clone)/CloseWindowButton",
					"click ItemsShopButton", "click WatchAdButton", "wait 6", "look" }, Save));

				Assert.Contains("\"item\":\"starter_pack\"", purchases);
				Assert.Single(output.Split('\n'), l => l.Contains("Analytics: event Buy"));
				// 120 − 100 = 20, so the second purchase with game money is refused.
				Assert.Contains("MoneyBalanceLabel: 20", output);
				Assert.Contains("WarningDialogPanel(Clone)/WarningText: No video available now.", output);
				Assert.Contains("AddedResourceInfo(Clone)/IconSprite: wood", output);
				// The pack adds 10 wood, 5 rope and 10 nails: wood 5 + 10 = 15.
				Assert.Equal("hook:1,wood:15,rope:5,nail:10,,,,,,,,,,,", Inventory(LastSave(output)));
				Assert.Contains("Purchase failed: ", output);
				Assert.DoesNotContain("ProcessPurchase", output);
			}
		}

		[Fact]
		public void StorageBoxKeepsWhatIsPutInThroughSaveAndBreaksIntoItsContents()
		{
			// An 8-slot box with 50 Hp that holds nail:7 in its first slot.
			var box = new JsonArray(new JsonObject
			{
				["BaseItemName"] = "item_box", ["Hp"] = 50, ["Position"] = new JsonArray(1.5, 1, 3), ["Rotation"] = new JsonArray(0, 0, 0),
				["InventoryList"] = new JsonArray(new JsonObject { ["SlotAmount"] = 8, ["Items"] = Holders("nail:7", 8) })
			});
			// Moves the nails from the box into the inventory and the wood into box slot 3, then
			// saves. Next it hits the box twice with the hatchet, uses its remains and saves
			// again.
			var output = PlayOn(SavedGame(0, "hook:1,wood:5", "hatchet:1", box), Play(Continue, LookDown, Use, Drag("InventoryBox/Slots/Slot_0", "Root/Slots/Slot_2"),
				Drag("Root/Slots/Slot_1", "InventoryBox/Slots/Slot_3"), new[] { "click Background", "wait 0.5" }, Save,
				new[] { "click QuickSlot(Clone)", "click AttackButton", "wait 1", "click AttackButton", "wait 1" }, Use, Save));

			var saves = Saves(output);
			var boxes = saves[0]["AllScenesSaveModel"]["ScenesData"]["MainIsland"]["GroundItems"].AsArray();
			Assert.Equal("hook:1,,nail:7,,,,,,,,,,,,", Inventory(saves[0]));
			Assert.Equal(",,,wood:5,,,,", Stacks(boxes.Single()["InventoryList"][0]["Items"]));
			// The broken box is gone from the ground items, and its wood came back to the player.
			Assert.Empty(saves[1]["AllScenesSaveModel"]["ScenesData"]["MainIsland"]["GroundItems"].AsArray());
			Assert.Equal("hook:1,wood:5,nail:7,,,,,,,,,,,,", Inventory(saves[1]));
		}

		[Fact]
		public void BoxPanelShowsEverySlotOfTheBoxOpened()
		{
			var box = new JsonArray(new JsonObject
			{
				["BaseItemName"] = "item_box", ["Hp"] = 50, ["Position"] = new JsonArray(1.5, 1, 3.5), ["Rotation"] = new JsonArray(0, 0, 0),
				["InventoryList"] = new JsonArray(new JsonObject { ["SlotAmount"] = 10, ["Items"] = Holders(",,,,,,,,,nail:7", 10) })
			});
			// A 10-slot box with its only stack in the last slot.
			var output = PlayOn(SavedGame(0, "hook:1", "", box), Play(Continue, LookDown, Use, new[] { "look" }));

			// Slot 9 appearing shows that the panel is sized to the box that was opened, not to a
			// fixed count.
			Assert.Contains("InventoryBox/Slots/Slot_9/ItemIcon: nail", output);
		}

		[Fact]
		public void LootBoxOnTheLootIslandHoldsTheFirstDaysTier()
		{
			// A new game, sail to LootIsland, walk forward for 25 seconds, then open the loot box
			// there.
			var output = GameProcess.Play(Play(NewGame, Use,
				new[] { "click LootIsland", "wait 3", "key Space", "wait 1", "key W 25", "wait 1" }, LookDown, Use, new[] { "look" }));

			var loot = output.Split('\n').Where(l => l.Contains("InventoryBox/Slots/Slot_") && l.Contains("/ItemIcon: ")).Select(l => l.Split(": ")[1]).ToArray();
			// The first two loot stacks are fixed, and every stack must come from the first day's
			// tier.
			Assert.Equal(new[] { "water_bottle", "canned_food_fish" }, loot.Take(2));
			Assert.Subset(new HashSet<string> { "water_bottle", "canned_food_fish", "stone_hatchet", "ammo_colt" }, new HashSet<string>(loot));
		}

		[Fact]
		public void StacksFillUpToTheirLimitBeforeNewSlotsOpen()
		{
			var wood = Resource("wood", 30);
			var inventory = new Inventory();
			inventory.Init();

			// 45 fill one slot to 30 and start a second with 15. The next 20 top that second slot
			// up to 30 and put the remaining 5 in a third. Each call returns 0.
			Assert.Equal(0, inventory.AddItemsPack(wood, 45));
			Assert.Equal(0, inventory.AddItemsPack(wood, 20));

			Assert.Equal(new[] { 30, 30, 5 }, inventory.Slots.Where(s => s != null).Select(s => s.Amount));
		}

		[Fact]
		public void RoomCheckCountsFreeStackSpaceAndNeverAnExtraSlot()
		{
			var wood = Resource("wood", 30);
			var rope = Resource("rope", 20);
			var inventory = new Inventory();
			inventory.Init();
			inventory.AddItemsPack(wood, 25);
			// Single stones fill the remaining slots, so only the wood stack can take more.
			for (int i = 0; i < 19; i++)
			{
				inventory.AddItemsPack(Resource("stone", 1), 1);
			}

			// 30 − 25 leaves room for 5 wood. A sixth, or any rope, would need a new slot, and
			// none is free.
			Assert.True(inventory.IsEnoughPlaceForItems(new Dictionary<ItemBase, int> { { wood, 5 } }));
			Assert.False(inventory.IsEnoughPlaceForItems(new Dictionary<ItemBase, int> { { wood, 6 } }));
			Assert.False(inventory.IsEnoughPlaceForItems(new Dictionary<ItemBase, int> { { rope, 1 } }));
		}
	}
}
