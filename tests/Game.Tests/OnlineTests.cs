/*
 * Checks what played games hand on: ratings and achievements saved in one start and sent to the
 * backend in the next, the Play Games id given at sign-in, and the cloud save. OnlineTests runs
 * separate GameProcess starts. OnlinePlayTests shares one PlayedGame fixture, played inside this
 * process, and starts further games on copies of its data. The collection defined here keeps every
 * class that names Game in this process from running alongside other tests, since those games
 * share environment variables and static engine state.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json.Nodes;
using Controllers;
using Controllers.ModelsManager;
using GooglePlayGames;
using Models;
using NGUI.Scripts.Internal;
using UI.MainMenuControllers;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
	public class OnlineTests
	{
		// What the backend stand-in of a running game holds.
		internal static JsonNode Backend(GameProcess game, string path)
		{
			// Blocks on Result for the reply from the game's server port; JsonNode.Parse throws
			// when the reply is not JSON.
			using (var http = new HttpClient())
			{
				http.DefaultRequestHeaders.Add("X-Parse-Application-Id", "game");
				return JsonNode.Parse(http.GetStringAsync("http://127.0.0.1:" + game.ServerPort + "/parse/" + path).Result);
			}
		}

		private static JsonNode LocalUser(GameProcess game)
		{
			// LocalUserData is itself a JSON string inside prefs.json, so it is parsed a second
			// time.
			var prefs = JsonNode.Parse(File.ReadAllText(Path.Combine(game.DataPath, "prefs.json")));
			return JsonNode.Parse((string) prefs["LocalUserData"]);
		}

		private static readonly string[] NewGameWalkAndSave =
		{
			"wait 3", "click NewGameButton", "click YesButton", "wait 3", "key W 1",
			"click OptionsButton", "click SaveButton", "click YesButton", "wait 1"
		};

		/// <summary>
		/// Returns the rest of the last line starting with marker; Last throws
		/// InvalidOperationException when no line does, and because only \n splits, a trailing \r
		/// stays on the line.
		/// </summary>
		internal static string Printed(string output, string marker)
		{
			var line = output.Split('\n').Last(l => l.StartsWith(marker));
			return line.Substring(marker.Length);
		}

		[Fact]
		public void RatingsCountedInPlaySurviveSaveAndANewStartAndReachTheBackend()
		{
			var data = GameProcess.NewFolder();
			JsonNode saved;
			using (var game = new GameProcess(data))
			{
				// The ratings printed at the save are taken from the whole output of the first
				// start.
				saved = JsonNode.Parse(Printed(game.RunToEnd(NewGameWalkAndSave), "SaveLocalRatings : "));
			}

			int walked = (int) saved["BestWalker"];
			Assert.True(walked > 0);
			// The BestWalker key must not appear in prefs.json.
			Assert.DoesNotContain("BestWalker", File.ReadAllText(Path.Combine(data, "prefs.json")));

			using (var game = new GameProcess(data))
			{
				// The second start stays open inside the using block while the backend is queried.
				game.Send("wait 3", "click ContinueGameButton", "wait 3", "look");
				game.WaitFor("scene: MainIsland");

				Assert.Equal(walked, (int) Backend(game, "classes/Ratings")["results"][0]["BestWalker"]);
				// The ratings read back must equal the saved ones as JSON text, so key order and
				// number format must match too.
				Assert.Equal(saved.ToJsonString(), Printed(game.Output, "DeserializeRatingsToModel(): "));
			}
		}

		[Fact]
		public void SignInHandsThePlayGamesIdToTheBackend()
		{
			using (var game = new GameProcess())
			{
				game.Send("wait 5", "look");
				game.WaitFor("scene: MainMenuSceneNew");

				var local = LocalUser(game);
				// Logging in with the username and password kept in LocalUserData returns the
				// backend's user record, whose googlePlayId must be local: followed by the OS user
				// name.
				var user = Backend(game, "login?username=" + (string) local["username"] + "&password=" + (string) local["password"]);

				Assert.Equal("local:" + Environment.UserName, (string) user["googlePlayId"]);
			}
		}
	}

	/// <summary>
	/// DisableParallelization keeps the classes of this collection from running at the same time as
	/// any other test.
	/// </summary>
	[CollectionDefinition("Game in this process", DisableParallelization = true)]
	public class GameInThisProcess
	{
	}

	// A game played in this process: a new game, a walk, two planks crafted (what the craft button starts), saved.
	public sealed class PlayedGame
	{
		/// <summary>
		/// Each PlayedGame writes to its own new folder; NextStart only ever works on copies of it.
		/// </summary>
		public readonly string DataPath = GameProcess.NewFolder();
		public readonly StringWriter Log = new StringWriter();

		public PlayedGame()
		{
			// These variables and Application.Output are process wide, so this fixture relies on
			// its collection to run alone.
			Environment.SetEnvironmentVariable("GAME_DATA_PATH", DataPath);
			Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:" + GameProcess.FreePort() + "/parse");
			Engine.Reset();
			Application.Output = Log;
			Host.Program.Boot();
			Play("wait 3", "click NewGameButton", "click YesButton", "wait 3", "key W 1");
			var player = GameManager.LevelManager.Player;
			// After the craft is started, the wait 5 before saving gives it time to run; the
			// achievement test expects a Workman progress of 2 from it.
			player.Inventory.Add(FactoryManager.ItemHolderFactory.GetItem("wood", 4));
			player.CraftController.StartNewCraft(ModelsData.AllItems["wood_plank"], 2);
			Play("wait 5", "click OptionsButton", "click SaveButton", "click YesButton", "wait 1");
		}

		public GameManager GameManager
		{
			get { return GameManager.Instance; }
		}

		public void Play(params string[] commands)
		{
			Array.ForEach(commands, Host.Program.Execute);
		}

		// A start of the host on a copy of the played game's data.
		public GameProcess NextStart()
		{
			var copy = GameProcess.NewFolder();
			foreach (var file in Directory.GetFiles(DataPath, "*", SearchOption.AllDirectories))
			{
				// GetRelativePath keeps the subfolder structure, and each target folder is created
				// first because File.Copy does not create folders.
				var target = Path.Combine(copy, Path.GetRelativePath(DataPath, file));
				Directory.CreateDirectory(Path.GetDirectoryName(target));
				File.Copy(file, target);
			}

			// The caller owns the returned process and disposes it with using.
			return new GameProcess(copy);
		}
	}

	[Collection("Game in this process")]
	public class OnlinePlayTests : IClassFixture<PlayedGame>
	{
		private readonly PlayedGame _played;

		public OnlinePlayTests(PlayedGame played)
		{
			_played = played;
		}

		[Fact]
		public void MenuButtonsShowTheRecordedAchievementsAndRatings()
		{
			// The walked distance comes from the fixture's own log, printed when it saved.
			var walked = (int) JsonNode.Parse(OnlineTests.Printed(_played.Log.ToString(), "SaveLocalRatings : "))["BestWalker"];
			using (var game = _played.NextStart())
			{
				game.Send("wait 3", "click AchievementsButton", "click RatingsButton");

				// The next start must print the Workman achievement at 2 and the best-walker
				// leaderboard at the walked value.
				game.WaitFor("Play Games: ACHIEVEMENT_WORKMAN_ID = 2");
				game.WaitFor("Play Games: <leaderboard-id-best-walker> = " + walked);
			}
		}

		[Fact]
		public void AchievementEarnedByCraftingIsCountedSavedAndSentOnTheNextStart()
		{
			// Read from the fixture's live game in this process, before any new start.
			Assert.Equal(2, _played.GameManager.DataManager.SocialManager.AchievementsController.Achievements[AchievementType.Workman].Progress);
			Assert.DoesNotContain("Workman", File.ReadAllText(Path.Combine(_played.DataPath, "prefs.json")));

			using (var game = _played.NextStart())
			{
				game.Send("wait 3", "look");
				game.WaitFor("scene: MainMenuSceneNew");

				// The next start must have sent a Workman progress of 2 to the backend's
				// Achievements class.
				Assert.Equal(2, (int) OnlineTests.Backend(game, "classes/Achievements")["results"][0]["Workman"]["Progress"]);
			}
		}

		// Nothing in the game calls CloudSaveController: its job starts at its public methods.
		[Fact]
		public void CloudSaveWritesTheSaveAndReadsItBack()
		{
			var gameManager = _played.GameManager;
			// The controller is added to the fixture's GameManager object and initialized by hand,
			// so this test changes the shared fixture.
			var cloud = gameManager.gameObject.AddComponent<CloudSaveController>();
			cloud.Initialize(gameManager);
			// The save held before the cloud save is what LoadGame must bring back after SaveGame
			// overwrites it with later game.
			var saved = gameManager.NetworkService.LoadSavedGame();

			cloud.Save();
			var dialog = Object.FindObjectOfType<UiWarningDialogPanel>();
			Assert.Equal(Localization.Get("ui-cloud_save_successful"), dialog.WarningText.text);

			gameManager.NetworkService.SaveGame("later game");
			cloud.LoadGame();
			Assert.Equal(saved, gameManager.NetworkService.LoadSavedGame());

			// Signed out, the save fails and says nothing of success.
			Object.DestroyImmediate(dialog.gameObject);
			PlayGamesPlatform.Instance.SignOut();
			cloud.Save();
			// The first save's dialog was destroyed above, so any dialog found now must come from
			// the signed-out save.
			Assert.Null(Object.FindObjectOfType<UiWarningDialogPanel>());
			PlayGamesPlatform.Instance.Authenticate(null, true);
		}
	}
}
