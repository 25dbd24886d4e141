/*
 * Plays saved games through to the end and reads the player back from the saves the game prints.
 * Saved writes a save with a raft of four foundations plus the player's position, stats and slots.
 * Continue loads that save through the main menu and runs the command groups, and Players, BoxAt,
 * Hp and Items pick values out of the printed saves by index, in the order the Save groups come.
 * The last test drives PlayerStatsManager directly on a Swimmer character, without starting a
 * game.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using Models;
using Models.PlayerStats;
using UnityEngine;
using Xunit;

using static Game.Tests.GameProcess;

namespace Game.Tests
{
	public class PlayerTests
	{
		// A saved game: MainIsland's raft of four foundations with the ground items, the player on the island at the position with the stats, and
		// stacks given as "name:amount,,name:amount" in the quick slots and the inventory.
		private static string Saved(float x, float z, string quickSlots, string slots = "", string groundItems = "", float y = 0.5f, float health = 100,
			float hunger = 1000, float thirst = 1000, string island = "MainIsland")
		{
			// The foundations sit at x and z of 0 and 3, each with its position string as its id
			// and 100 hit points that Hp later reads back.
			var foundations = new[] { "0,0,0", "3,0,0", "0,0,3", "3,0,3" }.Select(p => "{\"BaseItemName\":\"wood_foundation\",\"Id\":\"" + p + "\",\"ParentId\":\"\","
				+ "\"ParentPlacerId\":0,\"Hp\":100,\"Position\":[" + p + "],\"Rotation\":[0,0,0],\"CustomObjects\":[]}");
			// The inventory, quick slots and equip slots are sized 15, 5 and 4. An empty entry
			// between commas, as in building_hammer:1,,stone_hatchet:1, leaves a quick slot empty.
			var player = new JsonObject
			{
				["CurrentScene"] = island, ["Position"] = new JsonArray(x, y, z), ["Rotation"] = new JsonArray(0, 0, 0),
				["Stats"] = new JsonObject { ["health"] = health, ["hunger"] = hunger, ["thirst"] = thirst, ["comfort"] = 0 },
				["Skills"] = new JsonObject { ["Medical"] = 5 },
				["PlayerInventory"] = new JsonObject
				{
					["ItemsInSlots"] = Holders(slots, 15), ["ItemsInQuickSlots"] = Holders(quickSlots, 5), ["ItemsInEquipSlots"] = Holders("", 4)
				}
			};
			// groundItems goes in as raw JSON text, so it must be empty or complete objects
			// separated by commas.
			var raft = JsonNode.Parse("{\"ConstructionObjects\":[" + string.Join(",", foundations) + "],\"GroundItems\":[" + groundItems + "],\"GardenBeds\":[]}");
			// Only MainIsland gets scene data, even when the player's scene is another island.
			return new JsonObject { ["PlayerSaveModel"] = player, ["AllScenesSaveModel"] = new JsonObject { ["ScenesData"] = new JsonObject { ["MainIsland"] = raft } } }
				.ToJsonString();
		}

		private static string Device(string name, float x, float z, float progress)
		{
			// A ground device at height 0.5 with 50 hit points, written as one JSON object for the
			// groundItems of Saved, with its progress as ProgressAmount.
			return "{\"BaseItemName\":\"" + name + "\",\"Hp\":50,\"ProgressAmount\":" + progress + ",\"Position\":[" + x + ",0.5," + z + "],\"Rotation\":[0,0,0]}";
		}

		/// <summary>
		/// Moves the pointer at x 1500 from y 500 to y 100; the tests use it before hits aimed at
		/// the raft pieces below.
		/// </summary>
		private static readonly string[] LookDown = { "mouse 1500 500 0", "mouse 1500 100 0", "mouse 1500 100" };

		// Continues the saved game through the menu, then runs the commands.
		private static string Continue(string save, params IEnumerable<string>[] commands)
		{
			// The menu start of wait 3, ContinueGameButton and wait 3 always comes first, followed
			// by the command groups flattened in order.
			return PlayOn(WithSave(save), new[] { "wait 3", "click ContinueGameButton", "wait 3" }.Concat(commands.SelectMany(c => c)).ToArray());
		}

		// The player part of every save the game printed.
		private static JsonNode[] Players(string output)
		{
			return Saves(output).Select(save => save["PlayerSaveModel"]).ToArray();
		}

		// The x position of the first ground item in the save of that number.
		private static float BoxAt(string output, int save)
		{
			// Reads the first ground item of MainIsland in the save of that index; in its test the
			// box is the only ground item.
			return (float) Saves(output)[save]["AllScenesSaveModel"]["ScenesData"]["MainIsland"]["GroundItems"][0]["Position"][0];
		}

		// The hit points of the raft's pieces in the last save.
		private static float[] Hp(string output)
		{
			// Sorting ascending puts the damaged piece first wherever it sits, for example 90 100
			// 100 100.
			return Saves(output).Last()["AllScenesSaveModel"]["ScenesData"]["MainIsland"]["ConstructionObjects"].AsArray()
				.Select(c => (float) c["Hp"]).OrderBy(hp => hp).ToArray();
		}

		// The items of a part of the saved inventory, as "name:amount" or "-" for an empty slot.
		private static string Items(JsonNode save, string part)
		{
			// A null slot is shown as -, so a five-slot bar with fish first and a tin can third
			// reads raw_fish:1 - tincan:1 - -.
			return string.Join(" ", save["PlayerInventory"][part].AsArray().Select(s => s == null ? "-" : (string) s["ItemName"] + ":" + (int) s["Amount"]));
		}

		private static float At(JsonNode save, int axis)
		{
			return (float) save["Position"][axis];
		}

		[Fact]
		public void FallsRunsJumpsWalksTurnsAndWadesSlowerFromKeysAndMouse()
		{
			// Starting at y 30, the player falls. The menu save in the first group gives save 0,
			// and the five Save groups that follow give saves 1 to 5: after the jump, after
			// landing, after walking back, after the turn and walk, and after the last step back.
			var saves = Players(Continue(Saved(1.5f, -1.2f, "", y: 30),
				new[] { "press SprintButton", "wait 0.3", "click OptionsButton", "release SprintButton", "click SaveButton", "click YesButton" },
				new[] { "key Space", "wait 0.2" }, Save, new[] { "wait 1.5" }, Save, new[] { "key S 0.5" }, Save,
				new[] { "mouse 1500 500 0", "mouse 1820 500 0", "mouse 1820 500", "key W 2" }, Save, new[] { "key S 1" }, Save));

			// The fall leaves health between 60 and 70, and the player lands at y 0.5 with z 8/3
			// past its start of -1.2.
			Assert.InRange((float) saves[0]["Stats"]["health"], 60f, 70f);
			Assert.Equal(0.5f, At(saves[0], 1));
			Assert.Equal(8f / 3, At(saves[0], 2) + 1.2f, 2);
			Assert.True(At(saves[1], 1) > 1f);
			// Half a second on S moves z by -2, a speed of 4 units per second.
			Assert.Equal(-2f, At(saves[3], 2) - At(saves[2], 2), 2);
			// Moving the mouse from x 1500 to 1820 turns the player to 90 degrees.
			Assert.Equal(90f, (float) saves[4]["Rotation"][1], 2);
			Assert.True(At(saves[4], 0) > 5f && At(saves[4], 1) == 0f);
			// After the walk has taken the player past x 5 at y 0, one second on S moves x by only
			// -1.2, against 4 per second on the raft.
			Assert.Equal(-1.2f, At(saves[5], 0) - At(saves[4], 0), 2);
		}

		[Fact]
		public void HungerAndThirstFallAndEatingAndDrinkingFromQuickSlotsRestoreThem()
		{
			var saves = Players(Continue(Saved(1.5f, 1.5f, "raw_fish:2,tincan_water:1"),
				new[] { "wait 10" }, Save, new[] { "click QuickSlot(Clone)", "click QuickSlot(Clone)#2", "click AttackButton" }, Save));

			// From 1000, ten seconds take 9 to 20 off hunger and 15 to 30 off thirst.
			Assert.InRange((float) saves[0]["Stats"]["hunger"], 980f, 991f);
			Assert.InRange((float) saves[0]["Stats"]["thirst"], 970f, 985f);
			// Eating and drinking add 245 to 250 hunger and 795 to 800 thirst, and each stack is
			// used once.
			Assert.InRange((float) saves[1]["Stats"]["hunger"] - (float) saves[0]["Stats"]["hunger"], 245f, 250f);
			Assert.InRange((float) saves[1]["Stats"]["thirst"] - (float) saves[0]["Stats"]["thirst"], 795f, 800f);
			Assert.Equal(98f, (float) saves[1]["Stats"]["health"]);
			Assert.Equal("raw_fish:1 - tincan:1 - -", Items(saves[1], "ItemsInQuickSlots"));
		}

		[Fact]
		public void StarvingEndsInTheAfterDeathPanelWhoseLoadLastSaveRestoresTheSavedGame()
		{
			// With health 8 and hunger and thirst at 1, the player dies within the 12-second wait.
			// The first Save group runs before that, so save 0 is the state that
			// LoadLastSaveButton goes back to.
			var output = Continue(Saved(1.5f, 1.5f, "", health: 8, hunger: 1, thirst: 1),
				Save, new[] { "key Space", "wait 1", "key W 0.5", "wait 12", "look", "click LoadLastSaveButton", "wait 3", "look" }, Save);

			// Skip(1) drops the text before the first look, so looks[0] shows the death panel and
			// looks[1] the reloaded game.
			var looks = output.Split("scene: ").Skip(1).ToArray();
			Assert.Contains("view: UI Root/Camera/AfterDeathPanel(Clone)", looks[0]);
			Assert.DoesNotContain("AfterDeathPanel", looks[1]);
			Assert.Contains("view: UI Root/MainHud(Clone)/QuickSlots", looks[1]);
			var saves = Players(output);
			Assert.Equal(saves[0]["Position"].ToJsonString(), saves[1]["Position"].ToJsonString());
			// After loading, health lies between 1 and the health in save 0, and the position
			// matches that save exactly.
			Assert.InRange((float) saves[1]["Stats"]["health"], 1f, (float) saves[0]["Stats"]["health"]);
		}

		[Fact]
		public void QuickSlotsEquipTheHammerEmptyHandsAndAMiningHatchetThatHitsWhatIsInFront()
		{
			// The hammer is in quick slot 1, an empty slot 2 follows, the stone_hatchet is in slot
			// 3, and a hat is in the first inventory slot.
			var output = Continue(Saved(1.5f, 1.5f, "building_hammer:1,,stone_hatchet:1", "hat:1"),
				new[] { "click QuickSlot(Clone)", "look", "click QuickSlot(Clone)#2", "look", "click InteractivePanelButton", "wait 1" },
				Drag("Root/Slots/Slot_0", "BootsSlot"), Drag("Root/Slots/Slot_0", "HatSlot"), new[] { "mouse 0 0", "click Background", "key Space", "wait 1.5" },
				LookDown, new[] { "click QuickSlot(Clone)#3", "click AttackButton", "wait 1" }, Save);

			var looks = output.Split("scene: ").Skip(1).ToArray();
			// The hammer shows the construction buttons and the empty slot hides them. Of the two
			// drags, only the hat ends up equipped, in the first equip slot, and the hatchet hit
			// takes one foundation from 100 to 90.
			Assert.Contains("button UI Root/MainHud(Clone)/ConstructionButtons/ShowConstructionTypeSelectPanelButton", looks[0]);
			Assert.DoesNotContain("ConstructionButtons", looks[1]);
			Assert.Equal("hat:1 - - -", Items(Players(output)[0], "ItemsInEquipSlots"));
			Assert.Equal(new[] { 90f, 100f, 100f, 100f }, Hp(output));
		}

		[Fact]
		public void KeyEPicksUpADroppedItemAndHoldingUseCarriesABoxThatUsePlacesWhereThePlayerWent()
		{
			const string box = "{\"BaseItemName\":\"item_box\",\"Hp\":50,\"Position\":[1.5,0.5,4.5],\"Rotation\":[0,0,0],\"InventoryList\":[]}";
			// The rope is dragged from the quick slot to DropPlace and picked up again with E into
			// the first inventory slot. Holding Use carries the box, and half a second on A at 4
			// per second moves it from x 1.5 to -0.5 before E places it.
			var output = Continue(Saved(1.5f, 1.5f, "rope:5", groundItems: box), new[] { "click InteractivePanelButton", "wait 1" },
				Drag("QuickSlot(Clone)", "DropPlace"), new[] { "mouse 0 0", "click Background", "key Space", "wait 1.5" },
				new[] { "mouse 1500 500 0", "mouse 1500 362 0", "mouse 1500 362", "key E", "wait 0.5" }, Save,
				new[] { "press UseButton", "wait 1.5", "release UseButton", "key A 0.5", "key E", "wait 0.5" }, Save);

			Assert.StartsWith("rope:5 - ", Items(Players(output)[0], "ItemsInSlots"));
			Assert.Equal(1.5f, BoxAt(output, 0));
			Assert.Equal(-0.5f, BoxAt(output, 1), 2);
		}

		[Fact]
		public void TheHookThrownWestOnTheWaterBringsBackTheDebrisThatDriftedIntoIt()
		{
			// The player faces west over the water, throws the hook, waits 90 seconds and pulls it
			// in. The first inventory slot must then hold one of the debris kinds in the pattern.
			var saves = Players(Continue(Saved(1.5f, 1.5f, "hook:1"),
				new[] { "key Space", "wait 1.5", "mouse 1500 500 0", "mouse 1180 500 0", "mouse 1180 500" },
				new[] { "click QuickSlot(Clone)", "click AttackButton", "wait 90", "click AttackButton", "wait 5" }, Save));

			Assert.Matches("^(wood|metal_scrap|seaweed|bottle|nail|seed_palm|raw_potato):[0-9]+ ", Items(saves[0], "ItemsInSlots"));
		}

		[Fact]
		public void TheRodOverTheWaterCatchesARawFish()
		{
			// Twenty casts, one second apart, from x -0.5, z 4.3 must put a raw fish in the first
			// inventory slot.
			var saves = Players(Continue(Saved(-0.5f, 4.3f, "fishing_rod:1"),
				new[] { "click QuickSlot(Clone)" }, Enumerable.Repeat(new[] { "click AttackButton", "wait 1" }, 20).SelectMany(c => c), Save));

			Assert.StartsWith("raw_fish:", Items(saves[0], "ItemsInSlots"));
		}

		[Fact]
		public void TheRaftHatchetHarvestsTheGrownPalmBedAndHitsThePieceInFront()
		{
			// The palm bed starts at progress 0.99. Four hits must yield three coconuts and three
			// wood, and after a step left, one hit takes a foundation from 100 to 75.
			var output = Continue(Saved(1.5f, 1.5f, "hatchet:1", groundItems: Device("garden_bed_tree", 1.5f, 3f, 0.99f)), new[] { "key Space", "wait 5" }, LookDown,
				new[] { "click QuickSlot(Clone)" }, Enumerable.Repeat(new[] { "click AttackButton", "wait 1" }, 4).SelectMany(c => c),
				new[] { "key A 0.5", "click AttackButton", "wait 1" }, Save);

			Assert.StartsWith("coconut:3 wood:3 -", Items(Players(output)[0], "ItemsInSlots"));
			Assert.Equal(new[] { 75f, 100f, 100f, 100f }, Hp(output));
		}

		[Fact]
		public void AMiningHatchetTakesWoodFromATreeAndMiningTrainsStrength()
		{
			// On HarborIsland at height 0, three hits must give 6 to 9 wood and leave Strength at
			// 12.15.
			var saves = Players(Continue(Saved(-6f, 9.5f, "stone_hatchet:1", y: 0f, island: "HarborIsland"), new[] { "wait 2", "click QuickSlot(Clone)" },
				Enumerable.Repeat(new[] { "click AttackButton", "wait 1" }, 3).SelectMany(c => c), Save));

			Assert.Matches("^wood:[6-9] -", Items(saves[0], "ItemsInSlots"));
			Assert.Equal(12.15f, (float) saves[0]["Skills"]["Strength"], 3);
		}

		[Fact]
		public void ATinCanIsFilledFromTheSeaPurifiedOnTheRaftAndDrunk()
		{
			// The first Save shows the can filled with raw water. The second comes after 31
			// seconds at the purifier at z 3.9 and shows the can drunk, with an empty tincan in
			// slot two and 700 to 800 thirst gained.
			var saves = Players(Continue(Saved(-0.5f, 1.5f, "tincan:1", groundItems: Device("water_purifier", -0.5f, 3.9f, 0f)),
				new[] { "key Space", "wait 1.5", "key W 1.2" }, LookDown, new[] { "click QuickSlot(Clone)", "click AttackButton" }, Save,
				new[] { "key S 0.5", "key Space", "wait 1.5", "key S 0.5", "key E", "wait 31", "key E", "click QuickSlot(Clone)", "click AttackButton" }, Save));

			Assert.Equal("tincan_raw_water:1 - - - -", Items(saves[0], "ItemsInQuickSlots"));
			Assert.Equal("- tincan:1 - - -", Items(saves[1], "ItemsInQuickSlots"));
			Assert.InRange((float) saves[1]["Stats"]["thirst"] - (float) saves[0]["Stats"]["thirst"], 700f, 800f);
		}

		[Fact]
		public void MedicineRaisesTheMedicalSkillWhichTheNextGameContinues()
		{
			var first = Continue(Saved(1.5f, 1.5f, "bandage:2", health: 20),
				new[] { "click QuickSlot(Clone)", "click QuickSlot(Clone)" }, Save);
			// The last save printed by the first game is passed back in whole as the second game's
			// save, so Medical must still be 8, up from 5.
			var second = Continue(Saves(first).Last().ToJsonString(), Save);

			Assert.Equal(8f, (float) Players(first)[0]["Skills"]["Medical"]);
			Assert.Equal(8f, (float) Players(second)[0]["Skills"]["Medical"]);
		}

		/// <summary>
		/// Counts ProcessDeath calls and still runs the base death handling after each one.
		/// </summary>
		private class Swimmer : Character
		{
			public int Deaths;

			public override void ProcessDeath()
			{
				Deaths++;
				base.ProcessDeath();
			}
		}

		[Fact]
		public void UnderWaterTheOxygenRunsOutThenTheHealthUntilDeathAndItReturnsAboveWater()
		{
			var swimmer = new GameObject("Swimmer").AddComponent<Swimmer>();
			var stats = new PlayerStatsManager();
			stats.Initialize(swimmer);
			swimmer.IsUnderWater = true;
			// 900 steps of 1/30 s add up to 30 seconds under water, which must drain O2 to 0 and
			// leave health between 60 and 70.
			for (int frame = 0; frame < 30 * 30; frame++)
			{
				stats.UpdateMainPlayerStats(1f / 30);
			}

			Assert.Equal(0f, stats.O2Level.CurrentValue);
			Assert.InRange(stats.Health.CurrentValue, 60f, 70f);
			// Runs at most 15 more seconds and stops at the first death.
			for (int frame = 0; frame < 15 * 30 && swimmer.Deaths == 0; frame++)
			{
				stats.UpdateMainPlayerStats(1f / 30);
			}

			Assert.Equal(1, swimmer.Deaths);
			swimmer.IsUnderWater = false;
			// One second above water must raise O2 from 0 to 8.
			stats.UpdateMainPlayerStats(1f);
			Assert.Equal(8f, stats.O2Level.CurrentValue);
			// Every upgradable stat must be stored under its own StatName.
			Assert.All(stats.UpgradableStats, skill => Assert.Equal(skill.Key, skill.Value.StatName));
		}
	}
}
