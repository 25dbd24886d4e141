using System;
using System.IO;
using System.Net.Http;
using System.Text.Json.Nodes;
using Controllers;
using GooglePlayGames;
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
		private static JsonNode Backend(GameProcess game, string path)
		{
			using (var http = new HttpClient())
			{
				http.DefaultRequestHeaders.Add("X-Parse-Application-Id", "game");
				return JsonNode.Parse(http.GetStringAsync("http://127.0.0.1:" + game.ServerPort + "/parse/" + path).Result);
			}
		}

		private static JsonNode LocalUser(GameProcess game)
		{
			var prefs = JsonNode.Parse(File.ReadAllText(Path.Combine(game.DataPath, "prefs.json")));
			return JsonNode.Parse((string) prefs["LocalUserData"]);
		}

		[Fact]
		public void SignInHandsThePlayGamesIdToTheBackend()
		{
			using (var game = new GameProcess())
			{
				game.Send("wait 5", "look");
				game.WaitFor("scene: MainMenuSceneNew");

				var user = Backend(game, "users/" + (string) LocalUser(game)["objectId"]);

				Assert.Equal("local:" + Environment.UserName, (string) user["googlePlayId"]);
			}
		}
	}

	[CollectionDefinition("Game in this process", DisableParallelization = true)]
	public class GameInThisProcess
	{
	}

	// Nothing in the game calls CloudSaveController: its job starts at its public methods, on the booted game.
	[Collection("Game in this process")]
	public class CloudSaveTests
	{
		[Fact]
		public void CloudSaveWritesTheSaveAndReadsItBack()
		{
			Environment.SetEnvironmentVariable("GAME_DATA_PATH", GameProcess.NewFolder());
			Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:" + GameProcess.FreePort() + "/parse");
			Engine.Reset();
			Host.Program.Boot();
			Engine.Run(5);
			var gameManager = GameManager.Instance;
			var cloud = gameManager.gameObject.AddComponent<CloudSaveController>();
			cloud.Initialize(gameManager);
			gameManager.NetworkService.SaveGame("saved game");

			cloud.Save();
			var dialog = Object.FindObjectOfType<UiWarningDialogPanel>();
			Assert.Equal(Localization.Get("ui-cloud_save_successful"), dialog.WarningText.text);

			gameManager.NetworkService.SaveGame("later game");
			cloud.LoadGame();
			Assert.Equal("saved game", gameManager.NetworkService.LoadSavedGame());

			// Signed out, the save fails and says nothing of success.
			Object.DestroyImmediate(dialog.gameObject);
			PlayGamesPlatform.Instance.SignOut();
			cloud.Save();
			Assert.Null(Object.FindObjectOfType<UiWarningDialogPanel>());
		}
	}
}
