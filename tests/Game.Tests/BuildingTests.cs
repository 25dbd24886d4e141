/*
 * Plays the game end to end from prepared saves and checks what it writes. PreparedGame builds a
 * save as JSON text, with the player on a foundation (id 1000) at the origin, and passes it to
 * WithSave for a data folder. Play runs Continue and then the given command groups in a
 * GameProcess and returns the run's output. The tests read the saves printed in that output
 * through Saves, then Scene, Amount and Pieces. A second Play on the same data folder checks what
 * a load keeps, and a few facts call item models and GameHelper without starting the game.
 */
using System;
using System.Linq;
using System.Text.Json.Nodes;
using Models.Items;
using Models.Items.SpecialItems;
using ThirdParty.JSON;
using UI;
using Xunit;

using static Game.Tests.GameProcess;

namespace Game.Tests
{
	public class BuildingTests
	{
		/// <summary>
		/// Play puts these commands ahead of every run, so each test's own commands act on the
		/// continued save.
		/// </summary>
		private static readonly string[] Continue = { "wait 3", "click ContinueGameButton", "wait 3", "key Space", "wait 1" };

		private static readonly string[] Attack = { "click AttackButton", "wait 1" };

		// A drag on the right half of the screen: up turns the view down, right turns it right (320 pixels make a quarter turn).
		private static string[] Drag(int dx, int dy)
		{
			// Drag(0, -150) gives "mouse 1000 500 0", "mouse 1000 350 0" and "mouse 1000 350". By
			// the rule above, Drag(320, 0) is a quarter turn right, which the tests use to face
			// north, east, south and west in turn.
			return new[] { "mouse 1000 500 0", "mouse " + (1000 + dx) + " " + (500 + dy) + " 0", "mouse " + (1000 + dx) + " " + (500 + dy) };
		}

		private static string[] Move(string from, string to)
		{
			// Drags one UI element onto another by path. The press lands on from and the release
			// on to, with the pointer moved in between. The tests move items this way between
			// inventory slots and device panels.
			return new[] { "mouse 0 0", "press " + from, "mouse 10 10 0", "release " + to };
		}

		private static string[] Piece(string button)
		{
			// Opens the construction type panel, picks a mode and closes the window again.
			return new[] { "click ShowConstructionTypeSelectPanelButton", "click " + button, "click CloseWindowButton" };
		}

		// A save where the player stands on a foundation (id 1000) at the origin, facing north, with these quick-slot and
		// inventory items ("name:amount") and these ground items and garden beds (JSON objects); returns its data folder.
		private static string PreparedGame(string[] quickSlots, string[] slots, string groundItems = "", string gardenBeds = "", string pieces = "")
		{
			// The pieces text is spliced in right after the foundation inside the array, so it
			// must start with a comma. groundItems and gardenBeds go inside their own brackets, so
			// several entries must be joined with commas. The inventory gets 15 slots, 5 quick
			// slots and 4 empty equip slots.
			string save = "{\"PlayerSaveModel\":{\"CurrentScene\":\"MainIsland\",\"Position\":[0,0.5,0],\"Rotation\":[0,0,0],"
				+ "\"Stats\":{\"health\":100,\"hunger\":3000,\"thirst\":1000,\"comfort\":0},\"Skills\":{\"Strength\":12,\"Agility\":8,\"Luck\":14,"
				+ "\"Medical\":5,\"Craft\":11,\"Electronics\":3,\"Mechanics\":7,\"Farming\":10},\"PlayerInventory\":{\"ItemsInSlots\":" + Holders(slots, 15)
				+ ",\"ItemsInQuickSlots\":" + Holders(quickSlots, 5) + ",\"ItemsInEquipSlots\":[null,null,null,null]}},"
				+ "\"AllScenesSaveModel\":{\"ScenesData\":{\"MainIsland\":{\"ConstructionObjects\":[{\"BaseItemName\":\"wood_foundation\",\"Id\":\"1000\","
				+ "\"ParentId\":\"\",\"ParentPlacerId\":0,\"Hp\":100,\"Position\":[0,0,0],\"Rotation\":[0,0,0]}" + pieces + "],\"GroundItems\":[" + groundItems + "],"
				+ "\"GardenBeds\":[" + gardenBeds + "]}}}}";
			return WithSave(save);
		}

		private static string Holders(string[] items, int count)
		{
			// Pads to count entries with null and drops items past count. For example,
			// Holders(new[] { "wood:20" }, 3) gives [{"ItemName":"wood","Amount":20},null,null].
			// An entry without a colon throws, since Split gives it no second part.
			return "[" + string.Join(",", Enumerable.Range(0, count).Select(i => i < items.Length && items[i] != null
				? "{\"ItemName\":\"" + items[i].Split(':')[0] + "\",\"Amount\":" + items[i].Split(':')[1] + "}" : "null")) + "]";
		}

		private static string GroundItem(string name, string x, string z, string progress, string processing = "", string inventories = "null")
		{
			// The item always stands at height 0 with Hp 0. progress and inventories go in as raw
			// JSON text, so the default "null" saves no inventories.
			return "{\"BaseItemName\":\"" + name + "\",\"Hp\":0,\"ProgressAmount\":" + progress + ",\"ProcessingItemName\":\"" + processing
				+ "\",\"Position\":[" + x + ",0," + z + "],\"Rotation\":[0,0,0],\"InventoryList\":" + inventories + "}";
		}

		private static string Play(string dataPath, params string[][] parts)
		{
			using (var game = new GameProcess(dataPath))
			{
				// The process is disposed when the run ends, so a second Play on the same folder
				// is a fresh run.
				return game.RunToEnd(Continue.Concat(parts.SelectMany(p => p)).ToArray());
			}
		}

		private static JsonNode Scene(JsonNode save, string list)
		{
			// Only the MainIsland scene is read, the one PreparedGame fills.
			return save["AllScenesSaveModel"]["ScenesData"]["MainIsland"][list];
		}

		// How many of the item the player has, in the inventory and the quick slots.
		private static int Amount(JsonNode save, string item)
		{
			var inventory = save["PlayerSaveModel"]["PlayerInventory"];
			// Equip slots are not counted. Empty slots are null and skipped, and an item held
			// nowhere gives 0.
			return inventory["ItemsInSlots"].AsArray().Concat(inventory["ItemsInQuickSlots"].AsArray())
				.Where(h => h != null && (string) h["ItemName"] == item).Sum(h => (int) h["Amount"]);
		}

		private static string Pieces(JsonNode save)
		{
			var pieces = Scene(save, "ConstructionObjects").AsArray();
			// Writes each piece as name<parent:placer, where parent is the 1-based position of its
			// parent in the list, or 0 when no piece has that Id. For example,
			// "wood_foundation<0:0 wood_wall<1:4" is a foundation with no parent and a wall on the
			// first piece at placer 4. Once a parent is removed, its children show 0.
			return string.Join(" ", pieces.Select(p => (string) p["BaseItemName"] + "<"
				+ (pieces.Select(q => (string) q["Id"]).ToList().IndexOf((string) p["ParentId"]) + 1) + ":" + p["ParentPlacerId"]));
		}

		[Fact]
		public void HammerBuildsFoundationWallAndFloorFromResourcesTheyStandAfterLoadAndACrowbarTearsOneDownForItsResources()
		{
			string dataPath = PreparedGame(new[] { "building_hammer:1", "crowbar:1" }, new[] { "wood:20", "rope:10", "wood_plank:20", "nail:20" });
			// The first run picks the hammer and builds a foundation, a wall and a floor, with the
			// view moved before each piece, then saves.
			string first = Play(dataPath, new[] { "click QuickSlot(Clone)", "click RotateItemButton", "click ShowConstructionTypeSelectPanelButton", "click ItemCatcherModeButton" },
				new[] { "click FoundationModeButton", "look", "click CloseWindowButton" }, Drag(0, -150), Attack,
				Drag(0, 150), Piece("WallModeButton"), new[] { "click RotateItemButton", "click RotateItemButton", "click RotateItemButton" }, Attack,
				Drag(0, 400), Piece("FloorModeButton"), Attack, Save);
			// The first save in this run records the state just after loading. The second quick
			// slot, the crowbar, then tears a piece down.
			string second = Play(dataPath, Save, new[] { "click QuickSlot(Clone)#2" }, Attack, Drag(0, -100), new[] { "wait 1.5" }, Use, Use, Save);

			var built = Saves(first).Last();
			// Three pieces were added: a foundation on the prepared one, a wall on the first piece
			// at placer 4, and a ceiling on the wall, the third piece.
			Assert.Equal("wood_foundation<0:0 wood_foundation<1:0 wood_wall<1:4 wood_ceiling<3:0", Pieces(built));
			Assert.Contains("SelectedInfo/RecipeItem2/CountLabel: 10/2", first);
			Assert.DoesNotContain("SelectedInfo/RecipeItem3", first);
			// The second piece, the built foundation, must be turned 90 degrees about y, to three
			// decimal places.
			Assert.Equal(90, (float) Scene(built, "ConstructionObjects")[1]["Rotation"][1], 3);
			// From 20 wood, 10 rope, 20 planks and 20 nails, the three pieces used 4, 2, 8 and 4.
			Assert.Equal(new[] { 16, 8, 12, 16 }, new[] { "wood", "rope", "wood_plank", "nail" }.Select(i => Amount(built, i)));
			var loaded = Saves(second).First();
			Assert.Equal(Pieces(built), Pieces(loaded));
			Assert.Equal(Scene(built, "ConstructionObjects").AsArray().Select(p => (string) p["Id"] + p["Position"]), Scene(loaded, "ConstructionObjects").AsArray().Select(p => (string) p["Id"] + p["Position"]));
			var torn = Saves(second).Last();
			// The wall is gone, and the ceiling, whose parent it was, now shows parent 0.
			Assert.Equal("wood_foundation<0:0 wood_foundation<1:0 wood_ceiling<0:0", Pieces(torn));
			// Tearing the wall down gave back 4 planks (12 to 16) and 2 nails (16 to 18).
			Assert.Equal(new[] { 16, 18 }, new[] { "wood_plank", "nail" }.Select(i => Amount(torn, i)));
			Assert.DoesNotContain("Exception", first + second);
		}

		[Fact]
		public void MendedItemConstructionGetModelLoadsPillarPiecesAsPillars()
		{
			var item = ItemConstruction.GetModel(new JSONObject("{\"names\":[\"metal_pillar\"],\"construction_type\":\"pillar\"}"));

			Assert.Equal(ConstructionObjectType.Pillar, item.ConstructionType);
		}

		[Fact]
		public void TimeLeftCountsTheDaysInItsHours()
		{
			// 2 days and 1 hour make 49 hours, so days are folded into the hour count.
			Assert.Equal("h: 49 m: 30 s: 5", GameHelper.GetLocalizedTimeSpan(new TimeSpan(2, 1, 30, 5)));
		}

		[Fact]
		public void MendedItemWorkbenchIsGroundPlacedAndReadsItsDescription()
		{
			var item = ItemWorkbench.GetModel(new JSONObject("{\"names\":[\"workbench\"],\"localized_description\":\"item_desc-workbench\",\"template_prefab\":\"workbench_template\"}"));

			// The cast throws if the model is not an ItemGroundPlaced, so this also checks its
			// type.
			Assert.Equal("workbench_template", ((ItemGroundPlaced) item).TemplatePrefab);
			Assert.Equal("item_desc-workbench", item.LocalizedDescription);
		}

		[Fact]
		public void WindowFitsAWindowWallAndTheModernHammerBuildsACatcherAndBothStayAfterLoad()
		{
			// Appended after the foundation: a wall with a window opening, id 1001, on the
			// foundation at placer 4.
			string wall = ",{\"BaseItemName\":\"wood_wall_window\",\"Id\":\"1001\",\"ParentId\":\"1000\",\"ParentPlacerId\":4,\"Hp\":100,\"Position\":[0,0.5,1.4],\"Rotation\":[0,0,0]}";
			string dataPath = PreparedGame(new[] { "wood_window:1", "modern_hammer:1" }, new[] { "metal_fragment:3", "rope:2", "nail:2" }, pieces: wall);
			// The window is fitted first. Two quarter turns then face the other way before the
			// modern hammer builds a catcher, and the second attack tries for one more.
			string first = Play(dataPath, new[] { "click QuickSlot(Clone)" }, Attack, Drag(320, 0), Drag(320, 0), new[] { "click QuickSlot(Clone)#2" },
				Piece("ItemCatcherModeButton"), Attack, Attack, new[] { "look" }, Save);
			string second = Play(dataPath, Save);

			var built = Saves(first).Last();
			// A fitted window is saved among the CustomObjects of the wall it sits in, the second
			// piece.
			var window = Scene(built, "ConstructionObjects")[1]["CustomObjects"][0];
			Assert.Equal("wood_window", (string) window["BaseItemName"]);
			Assert.Equal("1001", (string) window["ParentId"]);
			Assert.Equal("wood_foundation<0:0 wood_wall_window<1:4 catcher_modern<1:5", Pieces(built));
			// The three metal fragments, two ropes and two nails are all spent, so the second
			// catcher fails with the message checked next.
			Assert.Equal(0, new[] { "wood_window", "metal_fragment", "rope", "nail" }.Sum(i => Amount(built, i)));
			Assert.Contains("ScreenCenter/InfoLog/TextLabel: Not enough resources.", first);
			var loaded = Saves(second).Last();
			Assert.Equal(Pieces(built), Pieces(loaded));
			Assert.Equal((string) window["Id"], (string) Scene(loaded, "ConstructionObjects")[1]["CustomObjects"][0]["Id"]);
		}

		[Fact]
		public void AHitShowsItsDamageAfterTheInventoryOpenedDuringTheNotEnoughResourcesMessage()
		{
			// With no resources the hammer's build fails and the message shows. The inventory is
			// opened and closed while the message is up, and then the stone hatchet hits the
			// foundation.
			string output = Play(PreparedGame(new[] { "building_hammer:1", "stone_hatchet:1" }, new string[0]), Drag(0, -150),
				new[] { "click QuickSlot(Clone)" }, Piece("FoundationModeButton"), new[] { "click AttackButton", "look", "click InteractivePanelButton", "click Background" },
				Drag(0, -250), new[] { "click QuickSlot(Clone)#2" }, Attack, new[] { "look" });

			Assert.Contains("ScreenCenter/InfoLog/TextLabel: Not enough resources.", output);
			// The hit must still show the foundation's health, 90 of 100, after the inventory was
			// opened.
			Assert.Contains("ScreenCenter/InfoLog/TextLabel: 90/100", output);
		}

		[Fact]
		public void RaftDevicesFinishAfterLoadHandOverTheirProductsStartAgainAndKeepTheirProgress()
		{
			// Each device stands 1.2 from the origin on one side, in the order north, east, south,
			// west, so each quarter turn right brings the next into view. The standing light is
			// far off at (5, 5) and already at 1.
			string devices = string.Join(",", GroundItem("grill", "0", "1.2", "0.9", "shark_raw_meat"), GroundItem("water_purifier", "1.2", "0", "0.9"),
				GroundItem("garden_bed_small", "0", "-1.2", "0.95"), GroundItem("garden_bed_tree", "-1.2", "0", "0.99"), GroundItem("standing_light", "5", "5", "1"));
			string dataPath = PreparedGame(new[] { "hatchet:1" }, new[] { "raw_fish:1", "tincan_raw_water:1", "raw_potato:1" }, devices);
			string[] turn = Drag(320, 0);
			// wait 7 lets the nearly done devices finish before the first save. Each device is
			// then used twice, and the hatchet is swung at the end.
			string first = Play(dataPath, Drag(0, -400), new[] { "wait 7" }, Save, Use, Use, turn, Use, Use, turn, Use, Use, turn,
				new[] { "click QuickSlot(Clone)" }, Attack, Save);
			string second = Play(dataPath, Save);

			var finished = Scene(Saves(first)[0], "GroundItems");
			// After the wait every device is done, and the grill still names the meat it cooked.
			Assert.Equal("1 shark_raw_meat, 1 , 1 , 1 , 1 ", string.Join(", ", finished.AsArray().Select(d => d["ProgressAmount"] + " " + d["ProcessingItemName"])));
			var used = Saves(first)[1];
			Assert.Equal(new[] { 1, 0, 1, 0, 3, 1 }, new[] { "shark_grilled_meat", "raw_fish", "tincan_water", "tincan_raw_water", "raw_potato", "coconut" }
				.Select(i => Amount(used, i)));
			var working = Scene(used, "GroundItems").AsArray().Select(d => (float) d["ProgressAmount"]).ToArray();
			// The first three devices have started again, with progress strictly between 0 and 1.
			// The failure message lists all the values.
			Assert.True(working.Take(3).All(p => p > 0 && p < 1), string.Join(" ", working));
			Assert.Equal("raw_fish", (string) Scene(used, "GroundItems")[0]["ProcessingItemName"]);
			var loaded = Scene(Saves(second).Last(), "GroundItems").AsArray().Select(d => (float) d["ProgressAmount"]).ToArray();
			// After a load the grill keeps at least the progress it had and has not finished, and
			// the light is still at 1.
			Assert.True(loaded[0] >= working[0] && loaded[0] < 1 && loaded[4] == 1, string.Join(" ", loaded));
		}

		[Fact]
		public void GroundItemsArePlacedWhereTheViewFallsAndStayAfterLoad()
		{
			string dataPath = PreparedGame(new[] { "grill:1", "wood_table:1", "item_box:1" }, new string[0]);
			// Each item is taken from its quick slot and placed, with a quarter turn right
			// between, so the items should land north, east and south of the player.
			string first = Play(dataPath, Drag(0, -400), new[] { "click QuickSlot(Clone)", "wait 0.5" }, Attack, Drag(320, 0),
				new[] { "click QuickSlot(Clone)#2", "wait 0.5" }, Attack, Drag(320, 0), new[] { "click QuickSlot(Clone)#3", "wait 0.5" }, Attack, Save);
			string second = Play(dataPath, Save);

			var placed = Scene(Saves(first).Last(), "GroundItems").AsArray();
			Assert.Equal("grill wood_table item_box", string.Join(" ", placed.Select(i => (string) i["BaseItemName"])));
			// Checked with margins: the grill straight ahead with z above 1, the table east with x
			// above 1, and the box south with z below -1.
			Assert.True(Math.Abs((float) placed[0]["Position"][0]) < 0.1 && (float) placed[0]["Position"][2] > 1, placed[0].ToJsonString());
			Assert.True((float) placed[1]["Position"][0] > 1 && Math.Abs((float) placed[1]["Position"][2]) < 0.3, placed[1].ToJsonString());
			Assert.True(Math.Abs((float) placed[2]["Position"][0]) < 0.3 && (float) placed[2]["Position"][2] < -1, placed[2].ToJsonString());
			Assert.Equal(0, new[] { "grill", "wood_table", "item_box" }.Sum(i => Amount(Saves(first).Last(), i)));
			var loaded = Scene(Saves(second).Last(), "GroundItems").AsArray();
			// Positions are compared as JSON text, so a load must keep x and z exactly.
			Assert.Equal(placed.Select(i => i["Position"][0].ToJsonString() + i["Position"][2].ToJsonString()), loaded.Select(i => i["Position"][0].ToJsonString() + i["Position"][2].ToJsonString()));
		}

		[Fact]
		public void GardenBedIsNotPlacedHighOnAWallAfterAValidSpot()
		{
			string wall = ",{\"BaseItemName\":\"wood_wall\",\"Id\":\"1001\",\"ParentId\":\"1000\",\"ParentPlacerId\":4,\"Hp\":100,\"Position\":[0,0.5,1.4],\"Rotation\":[0,0,0]}";
			// The view first falls to a valid spot on the floor and is then raised to the wall
			// before the attack.
			string output = Play(PreparedGame(new[] { "garden_bed:1" }, new string[0], pieces: wall), Drag(0, -400),
				new[] { "click QuickSlot(Clone)", "wait 0.5" }, Drag(0, 200), new[] { "wait 0.5" }, Attack, Save);

			// No bed was placed, and the garden bed item is still held.
			Assert.Empty(Scene(Saves(output).Last(), "GardenBeds").AsArray());
			Assert.Equal(1, Amount(Saves(output).Last(), "garden_bed"));
		}

		[Fact]
		public void ASavedGroundItemThatIsNoGroundPlacedItemIsSkippedAndTheOthersLoad()
		{
			// wood is not a ground-placed item, so only the grill of the two saved entries loads.
			string output = Play(PreparedGame(new string[0], new string[0], GroundItem("wood", "0", "1.2", "0") + "," + GroundItem("grill", "0", "1.2", "0")), Save);

			Assert.Equal("grill", string.Join(" ", Scene(Saves(output).Last(), "GroundItems").AsArray().Select(i => (string) i["BaseItemName"])));
		}

		// Uses a converter standing north of the player, looking down at it, a building hammer in the first quick slot, then runs the
		// commands, looks and saves.
		private static string UseConverter(string converter, string[] slots, string inventories, params string[][] commands)
		{
			// The converter stands 1.4 north with progress -1, and its inventories come from the
			// given JSON text.
			string dataPath = PreparedGame(new[] { "building_hammer:1" }, slots, GroundItem(converter, "0", "1.4", "-1", "", inventories));
			// Use comes right after looking down, so the converter's panel is open before the
			// given commands run.
			return Play(dataPath, new[] { Drag(0, -400), Use }.Concat(commands).Concat(new[] { new[] { "look" }, Save }).ToArray());
		}

		// Closes the panel that Use opened, chooses the first quick slot (the building hammer) and walks west.
		private static string[] CloseChooseAndWalk(string panel)
		{
			// Holding A for 0.3 seconds moves the player west. The tests check this with a saved x
			// below -0.5.
			return new[] { "click " + panel + "/CloseButton", "click QuickSlot(Clone)", "key A 0.3" };
		}

		private static JsonNode ConverterSlot(string output, int inventory)
		{
			// Reads the first item of the given inventory of the first ground item, the converter.
			return Scene(Saves(output).Last(), "GroundItems")[0]["InventoryList"][inventory]["Items"][0];
		}

		[Fact]
		public void FurnaceCampfireAndWellOpenTheirPanelsBurnFuelConvertCookAndGiveADrinkAndThePanelCloses()
		{
			// Wood and scrap move from the first two inventory slots into the furnace before it
			// starts, and the 21-second wait lets the conversion run.
			string furnace = UseConverter("furnace", new[] { "wood:3", "metal_scrap:2" }, "null", Move("Root/Slots/Slot_0", "FurnacePanel/SlotsGrid/Slot_0"),
				Move("Root/Slots/Slot_1", "FurnacePanel/SlotsGrid/Slot_1"), new[] { "click FurnacePanel/StartConvertButton", "wait 21", "look" }, CloseChooseAndWalk("FurnacePanel"));
			string campfire = UseConverter("campfire", new[] { "raw_fish:1", "wood:2" }, "null", Move("Root/Slots/Slot_0", "CampfirePanel/SlotsGrid/Slot_0"),
				Move("Root/Slots/Slot_1", "CampfirePanel/SlotsGrid/Slot_1"), new[] { "click CampfirePanel/StartConvertButton", "wait 21" });
			// The well's saved inventories hold the can of sea water.
			string well = UseConverter("well", new string[0], "[{\"SlotAmount\":1,\"Items\":[{\"ItemName\":\"tincan_raw_water\",\"Amount\":1}]},{\"SlotAmount\":1,\"Items\":[null]}]",
				new[] { "click WellPanel/StartConvertButton", "click WellPanel/StopConvertButton" });

			Assert.Contains("FurnacePanel/SecondInventorySlotsGrid/Slot_0/ItemIcon: metal_fragment", furnace);
			// Inventory 1 holds the 2 fragments made from 2 scrap, inventory 0 is left empty, and
			// all 3 wood was burnt.
			Assert.Equal("metal_fragment 2", ConverterSlot(furnace, 1)["ItemName"] + " " + ConverterSlot(furnace, 1)["Amount"]);
			Assert.Null(ConverterSlot(furnace, 0));
			Assert.Equal(0, Amount(Saves(furnace).Last(), "wood"));
			// The construction button shows again only after the panel has closed and the hammer
			// is chosen.
			Assert.Contains("button UI Root/MainHud(Clone)/ConstructionButtons/ShowConstructionTypeSelectPanelButton", furnace);
			Assert.True((float) Saves(furnace).Last()["PlayerSaveModel"]["Position"][0] < -0.5);
			Assert.Contains("CampfirePanel/SecondInventorySlotsGrid/Slot_0/ItemIcon: grilled_fish", campfire);
			Assert.Equal("grilled_fish", (string) ConverterSlot(campfire, 1)["ItemName"]);
			Assert.Contains("WellPanel/SecondInventorySlotsGrid/Slot_0/ItemIcon: tincan_water", well);
			// Thirst started at 1000 in the prepared save, so a value above 1900 means the well's
			// drink was taken.
			Assert.True((float) Saves(well).Last()["PlayerSaveModel"]["Stats"]["thirst"] > 1900);
			Assert.DoesNotContain("Exception", furnace + campfire + well);
		}

		[Fact]
		public void GardenBedTakesASeedShowsItsPlantClosesAndIsHarvestedKeepingTheSeedsLeft()
		{
			// The seeds are moved from the first inventory slot into the bed before planting.
			string planted = Play(PreparedGame(new[] { "building_hammer:1", "garden_bed:1" }, new[] { "seed_lettuce:3" }), Drag(0, -400),
				new[] { "click QuickSlot(Clone)#2", "wait 0.5" }, Attack, Use, Move("Root/Slots/Slot_0", "GardenBedPanel/Slots/Slot_0"),
				new[] { "click PlantButton", "wait 1", "look" }, CloseChooseAndWalk("GardenBedPanel"), new[] { "look" }, Save);
			// StartTime is written as DateTime's default text in the current culture, one minute
			// in the past, so the plant is a minute old when the save loads.
			string bed = "{\"BaseItemName\":\"garden_bed\",\"CurrentPlant\":\"plant_lettuce\",\"StartTime\":\"" + DateTime.Now.AddMinutes(-1)
				+ "\",\"Position\":[0,0.4,1.2],\"Rotation\":[0,0,0],\"InventoryList\":[{\"SlotAmount\":1,\"Items\":[{\"ItemName\":\"seed_lettuce\",\"Amount\":2}]}]}";
			string grown = Play(PreparedGame(new string[0], new string[0], gardenBeds: bed), Drag(0, -400), Use, new[] { "look" },
				Move("GardenBedPanel/Slots/Slot_0", "Root/Slots/Slot_1"), Save);

			Assert.Contains("GardenBedPanel/PlantView/PlantTitle: Lettuce", planted);
			// The time left must read 10 to 17 seconds after the one-second wait.
			Assert.Matches("GardenBedPanel/PlantView/TimeProgressLabel: h: 0 m: 0 s: 1[0-7]", planted);
			var saved = Scene(Saves(planted).Last(), "GardenBeds")[0];
			Assert.Equal("plant_lettuce", (string) saved["CurrentPlant"]);
			// Of the 3 seeds, one was planted and 2 stay in the bed's slot.
			Assert.Equal(2, (int) saved["InventoryList"][0]["Items"][0]["Amount"]);
			Assert.Contains("button UI Root/MainHud(Clone)/ConstructionButtons/ShowConstructionTypeSelectPanelButton", planted);
			Assert.True((float) Saves(planted).Last()["PlayerSaveModel"]["Position"][0] < -0.5);
			Assert.Contains("GardenBedPanel/Slots/Slot_0/ItemIcon: lettuce", grown);
			// Harvesting gives 3 lettuce, and the 2 seeds left are moved back into inventory slot
			// 1.
			Assert.Equal(new[] { 3, 2 }, new[] { "lettuce", "seed_lettuce" }.Select(i => Amount(Saves(grown).Last(), i)));
			Assert.Equal("", (string) Scene(Saves(grown).Last(), "GardenBeds")[0]["CurrentPlant"]);
			// The text printed after "SaveLocalRatings : " is parsed as JSON, and BestFarmer must
			// be 1 after the harvest.
			Assert.Equal(1, (int) System.Text.Json.Nodes.JsonNode.Parse(OnlineTests.Printed(grown, "SaveLocalRatings : "))["BestFarmer"]);
		}
	}
}
