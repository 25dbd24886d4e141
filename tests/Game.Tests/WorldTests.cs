/*
 * These world tests work in two ways. WorldTests builds command scripts, runs them in a separate
 * game process through GameProcess (sometimes starting from a hand-built JSON save), and checks
 * the printed output and the last save. WorldRuleTests boots the game inside the test process
 * through the WorldGame fixture, sends it commands directly, and inspects or changes live scene
 * objects between "wait" commands. One WorldGame is shared by every test in WorldRuleTests, so
 * each test runs in a world that earlier tests have already advanced and filled with objects.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Controllers;
using Controllers.Characters;
using Controllers.Characters.Behaviours;
using Controllers.CraftResources;
using Controllers.World;
using Controllers.World.Base;
using Controllers.World.Spawn;
using Controllers.World.Underwater;
using Controllers.ZoneSystem;
using Controllers.ZoneSystem.ZoneApi;
using Models;
using Models.MultiplayerWorld;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

using static Game.Tests.GameProcess;

namespace Game.Tests
{
	public class WorldTests
	{
		/// <summary>
		/// Loads the save that already sits in the data folder before a test's own commands run.
		/// </summary>
		private static readonly string[] Continue = { "wait 3", "click ContinueGameButton", "wait 3" };

		/// <summary>
		/// Joins the command groups, keeping their order, into one script; for example
		/// Play(Continue, new[] { "look" }) yields four commands.
		/// </summary>
		private static string[] Play(params string[][] parts)
		{
			return parts.SelectMany(p => p).ToArray();
		}

		/// <summary>
		/// Takes the last output line that begins with the marker, cuts the marker off and parses
		/// the rest as JSON; Last throws if no line matches.
		/// </summary>
		private static JsonNode Printed(string output, string marker)
		{
			return JsonNode.Parse(output.Split('\n').Last(l => l.StartsWith(marker)).Substring(marker.Length));
		}

		/// <summary>
		/// Empty slots are stored as JSON null and skipped, so a name's index here need not match
		/// its slot number.
		/// </summary>
		private static string[] Items(JsonNode save, string list = "ItemsInSlots")
		{
			return save["PlayerSaveModel"]["PlayerInventory"][list].AsArray().Where(h => h != null).Select(h => (string) h["ItemName"]).ToArray();
		}

		/// <summary>
		/// Fills the first items.Length slots with one of each item and leaves the rest null; items
		/// beyond count are ignored. For example, Slots(5, "hatchet") gives a hatchet followed by
		/// four nulls.
		/// </summary>
		private static JsonArray Slots(int count, params string[] items)
		{
			var slots = new JsonArray();
			for (int i = 0; i < count; i++)
			{
				slots.Add(i < items.Length ? new JsonObject { ["ItemName"] = items[i], ["Amount"] = 1 } : null);
			}

			return slots;
		}

		// A data folder whose account holds a save on the island: the player at x y z (on a raft's foundation when raft), these
		// items in the quick slots.
		private static string SavedGame(string island, float x, float y, float z, bool raft, params string[] quickSlots)
		{
			// The player starts with 100 health, has a hook in the first main slot, and gets the
			// quick slots that were passed in.
			var player = new JsonObject
			{
				["CurrentScene"] = island, ["Position"] = new JsonArray(x, y, z), ["Rotation"] = new JsonArray(0, 0, 0),
				["Stats"] = new JsonObject { ["health"] = 100, ["hunger"] = 3000, ["thirst"] = 3000, ["comfort"] = 0 },
				["PlayerInventory"] = new JsonObject
				{
					["ItemsInSlots"] = Slots(15, "hook"), ["ItemsInQuickSlots"] = Slots(5, quickSlots), ["ItemsInEquipSlots"] = Slots(4)
				}
			};
			// The foundation sits at water height (y = 0) under the player's x and z, so a raft
			// save puts the player on it.
			var foundation = new JsonObject
			{
				["BaseItemName"] = "wood_foundation", ["Id"] = "1", ["ParentId"] = "", ["ParentPlacerId"] = 0, ["Hp"] = 100, ["Position"] = new JsonArray(x, 0, z),
				["Rotation"] = new JsonArray(0, 0, 0), ["CustomObjects"] = new JsonArray()
			};
			// The scene data is keyed by the island name, the same one written to CurrentScene.
			var scene = new JsonObject
			{
				["ConstructionObjects"] = raft ? new JsonArray(foundation) : new JsonArray(), ["GroundItems"] = new JsonArray(), ["GardenBeds"] = new JsonArray()
			};
			var save = new JsonObject
			{
				["PlayerSaveModel"] = player, ["AllScenesSaveModel"] = new JsonObject { ["ScenesData"] = new JsonObject { [island] = scene } }
			};
			return WithSave(save.ToJsonString());
		}

		[Fact]
		public void DebrisDriftsIntoTheCatcherAndATapPicksItUp()
		{
			// Space turns on the PC controls, where a mouse press is a tap; (1428, 142) is the debris held in front of the raft.
			var output = GameProcess.Play(Play(NewGame, new[] { "wait 60", "key Space", "wait 2", "mouse 1428 142 0", "mouse 1428 142" }, Save));

			// The first listed item is dropped. Every remaining item must come from the debris
			// loot set, and at least one must be present.
			var picked = Items(LastSave(output)).Skip(1).ToArray();
			Assert.NotEmpty(picked);
			Assert.Subset(new[] { "wood", "seaweed", "metal_scrap", "bottle", "nail", "seed_palm", "raw_potato" }.ToHashSet(), picked.ToHashSet());
		}

		[Fact]
		public void ProducerZonePlacesATreeInFrontOfThePlayer()
		{
			// The player stands on HarborIsland without a raft and with empty quick slots; "look"
			// prints the label at the screen centre.
			var output = PlayOn(SavedGame("HarborIsland", -6, 0, 9.5f, false), Play(Continue, new[] { "wait 2", "look" }));

			Assert.Contains("ScreenCenter/CentralInfoLabel: Tree", output);
		}

		[Fact]
		public void BearChasesBitesAndDiesOfHatchetHits()
		{
			// One attack is a click followed by a second of waiting; the script below repeats it
			// four times.
			var attack = new[] { "click AttackButton", "wait 1" };
			// The hatchet is the only item in the quick slots, and clicking the slot selects it
			// before the attacks.
			var output = PlayOn(SavedGame("HarborIsland", 40, 0, 32, false, "hatchet"), Play(Continue, new[] { "wait 5", "click QuickSlot(Clone)" }, attack, attack, attack, attack, Save));

			// Health between 1 and 90 means the player was bitten at least once (losing at least
			// 10) and survived.
			Assert.InRange((float) LastSave(output)["PlayerSaveModel"]["Stats"]["health"], 1, 90);
			Assert.Equal(1, (int) Printed(output, "SaveLocalRatings : ")["BestHunter"]);
		}

		[Fact]
		public void DroneFliesOverAndTheAirplaneStartsItsFlightOnceADay()
		{
			// The player waits 250 seconds on the raft foundation, long enough for the flights
			// checked below.
			var output = PlayOn(SavedGame("MainIsland", 1.5f, 0.5f, 1.5f, true), Play(Continue, new[] { "wait 250" }, Save));

			Assert.Contains("START FLYING", output);
			Assert.Contains("STOP FLYING", output);
			var player = LastSave(output)["PlayerSaveModel"];
			// The save records that today's air drop has already happened.
			Assert.Equal((int) player["CurrentGameDay"], (int) player["LastAirDropDay"]);
		}

		[Fact]
		public void LootZoneFarFromTheLandingComesAliveAndTheNearOneStaysEmpty()
		{
			var output = GameProcess.Play(Play(NewGame, new[] { "press UseButton", "wait 0.2", "release UseButton", "wait 0.5", "click LootIsland", "wait 3",
				"look", "key Space", "wait 1", "key W 25", "wait 1.5", "mouse 1000 500 0", "mouse 1000 450 0", "mouse 1000 450", "wait 0.5", "mouse 1000 500 0", "mouse 1000 450 0", "mouse 1000 450", "wait 0.5", "look" }));

			// Keeps the text after ": " on each centre-label line. The last two looks must show an
			// empty label first and then "Loot".
			var centre = output.Split('\n').Where(l => l.Contains("ScreenCenter/CentralInfoLabel:")).Select(l => l.Split(": ")[1]).ToArray();
			Assert.Equal(new[] { "", "Loot" }, centre.Skip(centre.Length - 2));
		}
	}

	// A new game played in this process, for the rules the world jobs rest on.
	public sealed class WorldGame
	{
		public WorldGame()
		{
			// The data folder and server address are set before the engine is reset and booted, so
			// startup runs against a fresh folder and a free local port.
			Environment.SetEnvironmentVariable("GAME_DATA_PATH", GameProcess.NewFolder());
			Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:" + GameProcess.FreePort() + "/parse");
			Engine.Reset();
			// Output is captured in memory.
			Application.Output = new StringWriter();
			Host.Program.Boot();
			Play(GameProcess.NewGame);
		}

		/// <summary>
		/// Reads through GameManager on every call, so it returns whatever player the level
		/// currently holds.
		/// </summary>
		public PlayerViewController Player
		{
			get { return GameManager.Instance.LevelManager.Player; }
		}

		public void Play(params string[] commands)
		{
			// Runs each command synchronously, in the order given, on the game booted in this
			// process.
			Array.ForEach(commands, Host.Program.Execute);
		}
	}

	/// <summary>
	/// Tests in one xUnit collection do not run in parallel. IClassFixture creates a single
	/// WorldGame for all tests in this class.
	/// </summary>
	[Collection("Game in this process")]
	public class WorldRuleTests : IClassFixture<WorldGame>
	{
		private readonly WorldGame _game;

		public WorldRuleTests(WorldGame game)
		{
			_game = game;
		}

		/// <summary>
		/// The debris has a box collider and is set to drift along (0, 1, 1).
		/// </summary>
		private static SwimmingItemController Debris(Vector3 position)
		{
			var go = new GameObject("Debris");
			go.transform.position = position;
			go.AddComponent<BoxCollider>();
			var debris = go.AddComponent<SwimmingItemController>();
			debris.Initialize(new Vector3(0, 1, 1));
			return debris;
		}

		[Fact]
		public void DebrisDriftsAHundredUnitsUnlessCaughtAndTheSpawnerKeepsItsCaps()
		{
			// Loose debris starts at z 500. The caught one starts at x 600 and drifts toward the
			// trigger catcher 10 units ahead, at z 510.
			var loose = Debris(new Vector3(500, 0, 500));
			var caught = Debris(new Vector3(600, 0, 500));
			var catcher = new GameObject("Catcher");
			catcher.transform.position = new Vector3(600, 0, 510);
			catcher.AddComponent<BoxCollider>().isTrigger = true;
			catcher.AddComponent<SwimmingItemCatcher>();

			_game.Play("wait 49");
			// After 49 seconds the loose debris is at z ≈ 598, about 2 units per second. Two
			// seconds later it has passed 100 units and is destroyed.
			Assert.InRange(loose.transform.position.z, 597.9f, 598.1f);
			Assert.True(caught.IsLocked);
			// The caught debris stays locked just short of the catcher, between z 509 and 509.1.
			Assert.InRange(caught.transform.position.z, 509f, 509.1f);
			_game.Play("wait 2");
			Assert.True(loose == null);
			Assert.False(caught == null);

			// All other swimming items come from the world spawner, and each type's count must
			// stay within its cap.
			var spawned = Object.FindObjectsOfType<SwimmingItemController>().Where(d => d != caught).ToArray();
			var caps = new[] { (SwimmingItemType.Wood, 10), (SwimmingItemType.Seaweed, 10), (SwimmingItemType.ScrapMetal, 7), (SwimmingItemType.Loot, 2), (SwimmingItemType.Bottle, 2) };
			Assert.All(caps, c => Assert.InRange(spawned.Count(d => d.ItemType == c.Item1), 0, c.Item2));
		}

		[Fact]
		public void AirplanePassingOnTheFirstDayDropsWaterFoodASeedAndAmmoThatLands()
		{
			// The first day's plane has passed and dropped its box by now.
			_game.Play("wait 16");

			var drop = Object.FindObjectsOfType<InventoryBox>().Single(b => b.Name == "Air Drop");
			var items = drop.GetInventory().Slots.Where(h => h != null).Select(h => h.Item.Names[0]).ToArray();
			// Slot order is fixed: water, fish, then a seed of any kind, then colt ammo.
			Assert.Equal(new[] { "water_bottle", "canned_food_fish" }, items.Take(2));
			Assert.StartsWith("seed_", items[2]);
			Assert.Equal("ammo_colt", items[3]);
			_game.Play("wait 8");
			// Eight more seconds let the box fall to between 0 and 1 in height.
			Assert.InRange(drop.transform.position.y, 0f, 1f);

			// the next day's flight drops a box of its own
			_game.Play("wait 7");
			// After another 7 seconds the cycle time is set to 1200. Sixteen seconds after that, a
			// second Air Drop box must exist.
			GameManager.Instance.LevelManager.WorldController.GameTimeController.SetCurrentCycleTime(1200);
			_game.Play("wait 16");
			Assert.Equal(2, Object.FindObjectsOfType<InventoryBox>().Count(b => b.Name == "Air Drop"));
		}

		[Fact]
		public void PooledTreeGivesWoodOnlyToAMiningToolUntilItIsSpentAndLeavesTheWorldPool()
		{
			var placer = new ResourceProducerWorldPlacer { Position = new Vector3(300, 0.6f, 300), ProducerType = ResourceProducerType.Tree };
			GameManager.Instance.LevelManager.SpawnPoolController.EnableProducerPlacer(placer);
			// The placed tree is found by its exact position and registered in the world pool.
			var tree = Object.FindObjectsOfType<ResourceProducer>().Single(p => p.transform.position == placer.Position);
			WorldObjectsPool.AddResourceSpawner(tree);
			int wood = tree.Products[0].Value;
			var inventory = _game.Player.Inventory;
			int before = inventory.GetAmountResourceByName("wood");

			// A hatchet hit must leave the wood amount unchanged. Stone hatchet hits then repeat
			// until the tree has no wood left.
			tree.Hit(FactoryManager.ItemBasePool.GetItem("hatchet"), 1);
			Assert.Equal(wood, tree.Products[0].Value);
			while (tree.Products[0].Value > 0)
			{
				tree.Hit(FactoryManager.ItemBasePool.GetItem("stone_hatchet"), 1);
			}

			// All of the tree's wood ended up in the inventory. The spent tree has left the pool
			// and is destroyed within 1.1 seconds.
			Assert.Equal(wood, inventory.GetAmountResourceByName("wood") - before);
			Assert.False(WorldObjectsPool.ResourceSpawnersPool.ContainsValue(tree));
			_game.Play("wait 1.1");
			Assert.True(tree == null);
		}

		[Fact]
		public void AZoneUnderAParentPicksItsPointsInsideItsOwnTriangles()
		{
			var parent = new GameObject("Island");
			parent.transform.position = new Vector3(300, 0, 340);
			// The zone sits at world (310, 0, 340), 10 units from its parent. Every triangle
			// vertex lies within √2 ≈ 1.41 of the zone's origin, so the 1.5 limit holds only if
			// points are taken in the zone's own space; points placed around the parent would land
			// about 10 away.
			var zone = new GameObject("TreeZone");
			zone.transform.parent = parent.transform;
			zone.transform.localPosition = new Vector3(10, 0, 0);
			zone.AddComponent<MeshFilter>().sharedMesh = new Mesh { vertices = new[] { new Vector3(-1, 0, -1), new Vector3(1, 0, -1), new Vector3(0, 0, 1) }, triangles = new[] { 0, 1, 2 } };

			Assert.InRange((zone.AddComponent<TriangulateZoneApi>().GetRandomPointVector3() - zone.transform.position).magnitude, 0, 1.5f);
		}

		[Fact]
		public void APooledWorldItemPickedUpAgainAtAnotherPlacerMarksThatPlacerCollected()
		{
			var pool = GameManager.Instance.LevelManager.SpawnPoolController;
			// Two placers for the same item, 10 units apart.
			var first = new WorldItemSpawnPlacer { Position = new Vector3(300, 0, 320), ItemName = "wood" };
			var second = new WorldItemSpawnPlacer { Position = new Vector3(300, 0, 330), ItemName = "wood" };
			pool.EnableWorldItemPlacer(first);
			var item = Object.FindObjectsOfType<WorldItem>().Single(i => i.transform.position == first.Position);
			// The same WorldItem is removed once after the first placer is enabled and again after
			// the second.
			pool.RemoveWorldItem(item);
			pool.EnableWorldItemPlacer(second);
			pool.RemoveWorldItem(item);

			Assert.True(second.IsCollected);
		}

		[Fact]
		public void SharkBitesAPlayerInTheWaterAndFishSwimNearIt()
		{
			var shark = Object.FindObjectOfType<SharkController>();
			var player = _game.Player;
			float health = player.PlayerStatsManager.Health.CurrentValue;
			// The player stands 1 unit from the shark and is in water mode for 2 seconds.
			player.transform.position = shark.transform.position + new Vector3(1, 0, 0);
			player.MoveController.InWaterMode = true;
			_game.Play("wait 2");
			player.MoveController.InWaterMode = false;

			// a bite every third of a second or so
			Assert.InRange(player.PlayerStatsManager.Health.CurrentValue, 1, health - 28);
			_game.Play("wait 3.5");
			// Records the near fish positions; a second later the first near fish must be
			// somewhere else.
			var fish = Object.FindObjectsOfType<FishController>().Where(f => !f.IsFarFromPlayer()).Select(f => f.transform.position).ToArray();
			_game.Play("wait 1");
			Assert.NotEmpty(fish);
			Assert.NotEqual(fish[0], Object.FindObjectsOfType<FishController>().First(f => !f.IsFarFromPlayer()).transform.position);
		}

		[Fact]
		public void ABearThatLosesThePlayerWalksBackToItsZone()
		{
			var zone = new GameObject("BearZone");
			// The three waypoints are 6 apart, within the 7-unit maximum link distance. The player
			// starts 10 units from the zone centre.
			zone.transform.position = new Vector3(900, 0, 900);
			zone.AddComponent<Pathfinding.AStarAdHocPathfinder>();
			zone.AddComponent<NavigationZoneApi>().MaxDistanceBetweenWaypoints = 7;
			foreach (var z in new[] { -6, 0, 6 })
			{
				var waypoint = new GameObject("Waypoint");
				waypoint.transform.position = new Vector3(900, 0, 900 + z);
				waypoint.transform.parent = zone.transform;
				waypoint.AddComponent<NavigationZoneWaypoint>();
			}
			var bears = zone.AddComponent<AnimalsSpawnZone>();
			bears.SpawnList = new List<SerializedAnimalSpawnObject> { new SerializedAnimalSpawnObject { SpawnableAnimal = AnimalType.Bear, Amount = 1, Chance = 100 } };
			_game.Player.transform.position = new Vector3(900, 0, 890);
			// The zone is set up in this order: init, zone API, then activation, which spawns the
			// single bear.
			bears.Init(GameManager.Instance);
			bears.InitializeZoneApi();
			bears.ActivateZone();
			_game.Play("wait 4");
			// Moving the player 60 units away makes the bear lose them. After 12 seconds the bear
			// must have finished going back and be within 8 units of the zone.
			_game.Player.transform.position = new Vector3(900, 0, 840);
			_game.Play("wait 12");

			var bear = zone.GetComponentInChildren<PredatorAnimal>();
			Assert.IsNotType<PredatorBehaviour.PredatorGoBackState>(bear.Behaviour.CurrentState);
			Assert.InRange((bear.transform.position - zone.transform.position).magnitude, 0, 8);
		}

		[Fact]
		public void AFishBoxedInByWallsSwimsOnOnceTheyAreGone()
		{
			// A fish is cloned from the spawner's prefab at (700, -1, 700) and marked busy.
			var fish = Object.Instantiate(Object.FindObjectOfType<FishSpawnController>().FishPrefab, new Vector3(700, -1, 700), Quaternion.identity).GetComponent<FishController>();
			fish.Initialize(GameManager.Instance);
			fish.SetBusy(true);
			// a unit cube 0.1 away on each side: every way is blocked within 0.2
			var walls = new[] { new Vector3(0.6f, 0, 0), new Vector3(-0.6f, 0, 0), new Vector3(0, 0, 0.6f), new Vector3(0, 0, -0.6f) }.Select(side =>
			{
				var wall = new GameObject("Wall");
				wall.transform.position = fish.transform.position + side;
				wall.AddComponent<BoxCollider>();
				return wall;
			}).ToArray();
			_game.Play("wait 1");
			// The walls stand for one second, then are destroyed. A second later the fish must
			// have left its start point.
			Array.ForEach(walls, Object.Destroy);
			_game.Play("wait 1");

			Assert.NotEqual(new Vector3(700, -1, 700), fish.transform.position);
		}
	}
}
