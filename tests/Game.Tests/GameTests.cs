/*
 * End-to-end tests that drive the real game through GameProcess. Each test joins groups of typed
 * commands into one script, runs it on a fresh or prepared data folder, and checks the printed
 * output. The checks read two kinds of printed text: the lines each "look" writes, and the JSON
 * saves the game logs. Some tests run a second process on the same folder, so the first process
 * must finish writing before the second one starts.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using Models.SaveModels;
using ThirdParty.JSON;
using Xunit;

using static Game.Tests.GameProcess;

namespace Game.Tests
{
	public class GameTests
	{
		/// <summary>
		/// Flattens command groups into one script, in the order given. Because a method of the
		/// class outranks the one imported with using static, unqualified Play means this method,
		/// and the tests write GameProcess.Play to actually run the game.
		/// </summary>
		private static string[] Play(params IEnumerable<string>[] parts)
		{
			return parts.SelectMany(p => p).ToArray();
		}

		/// <summary>
		/// Lists a scene's saved construction objects as "BaseItemName:Id". A scene that is missing
		/// from ScenesData yields a null node, and indexing that null node throws.
		/// </summary>
		private static string[] Ids(JsonNode save, string scene)
		{
			return save["AllScenesSaveModel"]["ScenesData"][scene]["ConstructionObjects"].AsArray()
				.Select(c => (string) c["BaseItemName"] + ":" + (string) c["Id"]).ToArray();
		}

		[Fact]
		public void NewGameStartsOnMainIslandWithHudHookAndRaft()
		{
			// NewGame, then a look, then a save, so the assertions below can read both the printed
			// view and the saved state.
			var output = GameProcess.Play(Play(NewGame, new[] { "look" }, Save));

			Assert.Contains("CreatingNewGame", output);
			Assert.Contains("scene: MainIsland", output);
			Assert.Contains("view: UI Root/MainHud(Clone)/QuickSlots", output);
			var save = LastSave(output);
			Assert.Equal("hook", (string) save["PlayerSaveModel"]["PlayerInventory"]["ItemsInSlots"][0]["ItemName"]);
			// The starting raft is expected to be exactly four wood_foundation objects.
			Assert.Equal(4, Ids(save, "MainIsland").Count(id => id.StartsWith("wood_foundation:")));
		}

		[Fact]
		public void SavedGameContinuesOnTheNextStart()
		{
			string dataPath = GameProcess.NewFolder();
			string first;
			using (var game = new GameProcess(dataPath))
			{
				// The jump and the half-second W press move the player, so the saved position can
				// be told apart from the one a fresh start would give.
				first = game.RunToEnd(Play(NewGame, new[] { "key Space", "wait 1", "key W 0.5" }, Save));
			}

			string second;
			using (var game = new GameProcess(dataPath))
			{
				// The same data folder without NewGame: Continue must pick up the save the first
				// process wrote.
				second = game.RunToEnd(Play(new[] { "wait 3", "click ContinueGameButton", "wait 3" }, Save));
			}

			Assert.Contains("LoadingGame", second);
			var saved = LastSave(first)["PlayerSaveModel"];
			var restored = LastSave(second)["PlayerSaveModel"];
			Assert.Equal("MainIsland", (string) restored["CurrentScene"]);
			// Guards the equality checks that follow: if the player had not moved, matching
			// positions would prove nothing.
			Assert.NotEqual(1.5f, (float) saved["Position"][2]);
			Assert.Equal(saved["Position"].ToJsonString(), restored["Position"].ToJsonString());
			Assert.Equal(saved["PlayerInventory"].ToJsonString(), restored["PlayerInventory"].ToJsonString());
			Assert.Equal(saved["Skills"].ToJsonString(), restored["Skills"].ToJsonString());
			Assert.Equal(Ids(LastSave(first), "MainIsland"), Ids(LastSave(second), "MainIsland"));
		}

		[Fact]
		public void CarsSavedOnAnotherIslandAreKeptByTheNextSave()
		{
			var car = JsonNode.Parse("{\"PrefabName\":\"pickup\",\"GasLevel\":5,\"BodyCondition\":1,\"OilCondition\":1,\"BeltCondition\":1,\"SparkPlugsCondition\":1,"
				+ "\"WheelFRCondition\":1,\"WheelFLCondition\":1,\"WheelRRCondition\":1,\"WheelRLCondition\":1,\"Position\":[1,0,1],\"Rotation\":[0,0,0]}");
			// The player is on MainIsland and the car exists only in HarborIsland's data, so this
			// checks that saving carries an island's data through even when that island was never
			// loaded.
			var scenes = new JsonObject { ["MainIsland"] = new JsonObject(), ["HarborIsland"] = new JsonObject { ["Cars"] = new JsonArray(car) } };
			var save = new JsonObject { ["PlayerSaveModel"] = Player(), ["AllScenesSaveModel"] = new JsonObject { ["ScenesData"] = scenes } };

			var output = PlayOn(WithSave(save.ToJsonString()), Play(new[] { "wait 3", "click ContinueGameButton", "wait 3" }, Save));

			Assert.Equal(5f, (float) LastSave(output)["AllScenesSaveModel"]["ScenesData"]["HarborIsland"]["Cars"][0]["GasLevel"]);
		}

		[Fact]
		public void ContinueWithoutSaveStartsNewGame()
		{
			// A fresh folder holds no save, so Continue has to fall back to creating a new game.
			var output = GameProcess.Play("wait 3", "click ContinueGameButton", "wait 3", "look");

			Assert.Contains("CreatingNewGame", output);
			Assert.Contains("scene: MainIsland", output);
		}

		[Fact]
		public void GameTimeAdvancesOnTheTimeWidget()
		{
			var output = GameProcess.Play(Play(NewGame, new[] { "look", "wait 60", "look" }));

			// Two looks taken 60 seconds of waiting apart must show different time labels.
			var times = output.Split('\n').Where(l => l.Contains("GameTime/TimeLabel: ")).ToArray();
			Assert.Equal(2, times.Length);
			Assert.NotEqual(times[0], times[1]);
			// The date label must have text after its ": ".
			Assert.Contains(output.Split('\n'), l => l.Contains("GameTime/DateLabel: ") && l.Trim().Length > l.IndexOf(": ") + 2);
			Assert.Contains(output.Split('\n'), l => l.Contains("GameTime/TemperatureLabel: ") && l.EndsWith(" c"));
		}

		[Fact]
		public void BoatMapTravelsToHarborIslandAndBackKeepingEachIsland()
		{
			// Use on the raft opens the world map. The trip goes to HarborIsland and then back to
			// MainIsland, with a second click on HarborIsland while the player is already there.
			var output = GameProcess.Play(Play(NewGame, Use, new[] { "look", "click HarborIsland", "wait 3", "look" }, Use,
				new[] { "click HarborIsland", "wait 1", "click MainIsland", "wait 3", "look" }, Save));

			Assert.Contains("view: UI Root/Camera/WorldMapPanel(Clone)", output);
			Assert.Contains("scene: HarborIsland", output);
			// Only one load of HarborIsland is printed, so clicking the island the player is
			// already on does not load it again.
			Assert.Single(output.Split('\n'), l => l.Contains("Load Scene HarborIsland"));
			var save = LastSave(output);
			Assert.Equal("MainIsland", (string) save["PlayerSaveModel"]["CurrentScene"]);
			Assert.Equal(4, Ids(save, "MainIsland").Length);
			// HarborIsland gets an entry with no construction objects, and the raft stays on
			// MainIsland.
			Assert.Empty(Ids(save, "HarborIsland"));
		}

		[Fact]
		public void IngameOptionsCloseSaveAndExitToMenuThenContinueAndNewGame()
		{
			var output = GameProcess.Play(Play(NewGame, new[] { "click OptionsButton", "look", "click CloseButton", "look" }, Save,
				new[] { "click OptionsButton", "click ExitButton", "wait 2", "look", "click ContinueGameButton", "wait 3", "look" },
				new[] { "click OptionsButton", "click ExitButton" }, NewGame, new[] { "look" }));

			// Each look prints "scene: " followed by its output, so splitting on that text puts
			// look i's output in looks[i]. Skip(1) drops everything printed before the first look.
			var looks = output.Split("scene: ").Skip(1).ToArray();
			Assert.Contains("view: UI Root/Camera/IngameOptionsPanel(Clone)", looks[0]);
			// After CloseButton, the second look no longer shows the options panel.
			Assert.DoesNotContain("IngameOptionsPanel", looks[1]);
			Assert.Contains("SaveLocalProgress from GameWorldModel", output);
			Assert.StartsWith("MainMenuSceneNew", looks[2]);
			Assert.StartsWith("MainIsland", looks[3]);
			Assert.Contains("LoadingGame", output);
			Assert.StartsWith("MainIsland", looks[4]);
			// One new game at the start and one after the second exit to the menu make two.
			Assert.Equal(2, output.Split('\n').Count(l => l.Contains("CreatingNewGame")));
		}

		[Fact]
		public void OptionsAndHudButtonsOpenTheirScreensOrDoTheirActionAndEachScreenClosesAgain()
		{
			// One long session: save after moving, reload that save from the options, respawn and
			// save again, then visit the shop, the achievement and rating screens, help,
			// multiplayer, the map and the stats panel, looking at several of them along the way.
			var output = GameProcess.Play(Play(NewGame, new[] { "key Space", "wait 1", "key W 0.5" }, Save,
				new[] { "click OptionsButton", "click LoadButton", "click BackButton", "click OptionsButton", "click LoadButton", "look", "click LoadGameButton", "wait 3" },
				new[] { "click OptionsButton", "click RespawnButton" }, Save,
				new[] { "click OptionsButton", "click ShopButton", "click IngameShopPanel(Clone)/CloseWindowButton", "click AchievementsButton", "click RatingsButton" },
				new[] { "click HelpButton", "click CategoryButtonsGrid/HelpScreenButton(Clone)#2", "click CategoryItemsGrid/HelpScreenButton(Clone)#2", "look" },
				new[] { "click HelperScreenPanel(Clone)/Root/CloseWindowButton", "click MultiplayerButton", "click ConnectToServerButton", "click ConnectButton", "wait 1" },
				new[] { "click CloseButton", "click MapButton", "look", "press CloseButton", "click StatsPanelButton", "look", "click StatsPanelButton", "click StatsButton", "look" }));

			var looks = output.Split("scene: ").Skip(1).ToArray();
			Assert.Contains("IngameLoadGameView(Clone)/LoadGameButton/Label: Load last save", looks[0]);
			Assert.Contains("LoadingGame", output);
			// The first save holds the moved position. The last one, written after Respawn, is
			// back at the start position [1.5,0.5,1.5].
			Assert.NotEqual("[1.5,0.5,1.5]", Saves(output)[0]["PlayerSaveModel"]["Position"].ToJsonString());
			Assert.Equal("[1.5,0.5,1.5]", LastSave(output)["PlayerSaveModel"]["Position"].ToJsonString());
			Assert.Contains("Init:IngameShopPanel(Clone)", output);
			Assert.Contains("Play Games: Achievements of", output);
			Assert.Contains("Play Games: Leaderboards of", output);
			Assert.Contains("ContentPlacer/help_hunt-paw_button(Clone)/Label: Paw button", looks[1]);
			Assert.Contains("Multiplayer: connecting to :", output);
			Assert.Contains("Multiplayer: Disconnected", output);
			Assert.Contains("view: UI Root/Camera/MapPanel(Clone)", looks[2]);
			Assert.Contains("view: UI Root/Camera/CharacterStatsPanel(Clone)", looks[3]);
			// The final look must begin with the scene, the HUD view and then its first button,
			// which shows that no other panel is still open.
			Assert.Equal("MainIsland\nview: UI Root/MainHud(Clone)/QuickSlots\nbutton", looks[4].Substring(0, looks[4].IndexOf("button") + 6));
			// None of the screens may print an exception.
			Assert.DoesNotContain("Exception", output);
		}

		[Fact]
		public void ErrorsDuringPlayAreCollectedForTheErrorLog()
		{
			// A save from before the inventory was kept: restoring it fails while the level loads.
			string save = "{\"PlayerSaveModel\":{\"CurrentScene\":\"MainIsland\",\"Position\":[1,1,1],\"Rotation\":[0,0,0],\"Stats\":{\"health\":50,\"hunger\":100,\"thirst\":100,\"comfort\":0}},"
				+ "\"AllScenesSaveModel\":{\"ScenesData\":{}}}";
			// Continue loads the broken save, and the options' error log button then shows what
			// was collected.
			string output = PlayOn(WithSave(save), "wait 3", "click ContinueGameButton", "wait 3", "click OptionsButton", "click ErrorLogButton", "look");

			Assert.Contains("Exception: ArgumentOutOfRangeException", output);
			// Exactly one error is counted, the one raised while restoring the save.
			Assert.Contains(output.Split('\n'), l => l.StartsWith("label UI Root/Camera/ErrorsLogPanel(Clone)/ErrorsCount: ") && l.EndsWith(": 1"));
			Assert.Contains("ErrorsLogPanel(Clone)/CurrentErrorType: ArgumentOutOfRangeException", output);
		}
	}
}
