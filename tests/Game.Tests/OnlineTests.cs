using System;
using System.IO;
using System.Net.Http;
using System.Text.Json.Nodes;
using Xunit;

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
}
