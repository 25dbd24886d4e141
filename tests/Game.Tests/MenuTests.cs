/*
 * Drives the game through GameProcess with text commands such as wait, click, look, press and
 * mouse, then checks the printed output and the saved prefs.json for boot, sign-up and login,
 * options and language, the daily bonus and the new-game dialog. Tests that need the backend share
 * one port from Backend, whose server starts on the first read of Value and is reused by every
 * later test of the class. Run opens one GameProcess per call and disposes it, so two Run calls on
 * the same data folder act as two successive starts. The last test builds a DailyBonusModel
 * directly, without any game.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading;
using Controllers.GiveawaySystem;
using ThirdParty.JSON;
using WorkWithFiles;
using Xunit;

namespace Game.Tests
{
	// Jobs 1-5: boot, account, options, daily bonus, dialogs.
	public class MenuTests
	{
		/// <summary>
		/// With this constructor Lazy runs the factory once and is thread-safe, so tests that read
		/// Value at the same time still get one server and one port, and tests that never read it
		/// start no server.
		/// </summary>
		private static readonly Lazy<int> Backend = new Lazy<int>(() =>
		{
			int port = GameProcess.FreePort();
			ParseServer.LocalParseServer.Start(port);
			return port;
		});

		/// <summary>
		/// The game is disposed before the caller looks at the returned output, so each call is one
		/// complete start on the folder in data.
		/// </summary>
		private static string Run(string data, int port, params string[] commands)
		{
			using (var game = new GameProcess(data, port))
			{
				return game.RunToEnd(commands);
			}
		}

		[Fact]
		public void BootShowsTheMainMenuWithPlayerIdAndVersion()
		{
			var output = GameProcess.Play("wait 3", "look");

			Assert.Contains("panel: UI Root/MainMenuPanel(Clone)", output);
			// Only the player_ prefix and the word characters after it are fixed by the pattern,
			// so any generated id passes.
			Assert.Matches(@"PlayerIdText: Player Id: player_\w+", output);
			Assert.Contains("VersionLabel: V0.83", output);
		}

		[Fact]
		public void FirstStartSignsUpTheNextLogsTheSameUserInAndWithoutBackendTheGameStillStarts()
		{
			var data = GameProcess.NewFolder();
			var first = Run(data, Backend.Value, "wait 3");
			// Groups[1].Value is empty when no sign-up line was printed, and the NotEmpty
			// assertion below then fails.
			var user = Regex.Match(first, @"signed up (player_\w+)").Groups[1].Value;
			// The second start reuses the first start's folder, so the account recorded there must
			// be logged in rather than a new one signed up.
			var second = Run(data, Backend.Value, "wait 3", "look");

			Assert.NotEmpty(user);
			Assert.Contains("logged in as " + user, second);
			Assert.DoesNotContain("signed up", second);
			Assert.Contains("Player Id: " + user, second);

			// Port 0 lets the system pick a free loopback port, and the game is pointed at it in
			// place of the backend.
			var refusing = new TcpListener(IPAddress.Loopback, 0);
			refusing.Start();
			// The accept loop never ends and closes each connection as soon as it is accepted;
			// IsBackground keeps this thread from holding the test process open.
			new Thread(() =>
			{
				while (true)
				{
					refusing.AcceptTcpClient().Close();
				}
			}) { IsBackground = true }.Start();
			// A fresh folder and the refusing port check that the main menu still opens when the
			// backend gives no usable answer.
			var offline = Run(GameProcess.NewFolder(), ((IPEndPoint) refusing.LocalEndpoint).Port, "wait 3", "look");

			Assert.Contains("panel: UI Root/MainMenuPanel(Clone)", offline);
		}

		[Fact]
		public void OptionsAndLanguageAreStoredAndInForceOnTheNextStart()
		{
			var data = GameProcess.NewFolder();
			// The first look follows the language click, and the second look follows the Options
			// click, which gives the 1 / 2 amount. Dragging the ScrollBar by 100 in x before
			// SaveAndCloseButton is what must later show as 2 / 2.
			var first = Run(data, Backend.Value, "wait 3", "click LanguageWidget", "look", "click OptionsButton", "look",
				"press ScrollBar", "mouse 100 0 0", "release ScrollBar", "click SaveAndCloseButton", "wait 1");
			// This start only looks, so the flag, the translated label and the 2 / 2 amount can
			// only come from what the first start stored.
			var second = Run(data, Backend.Value, "wait 3", "look", "click OptionsButton", "look");

			Assert.Contains("NewGameButton/Label: Новая игра", first);
			Assert.Contains("AmountLabel: 1 / 2", first);
			Assert.Contains("FlagSprite: Flag_Russia", second);
			Assert.Contains("NewGameButton/Label: Новая игра", second);
			Assert.Contains("AmountLabel: 2 / 2", second);
		}

		[Fact]
		public void TodaysDailyBonusAddsItsMoneyOnceAndIsRecorded()
		{
			var data = GameProcess.NewFolder();
			// A FirstLaunchTime two days back, written with DateTime's default ToString format,
			// makes the daily bonus panel open on start.
			File.WriteAllText(Path.Combine(data, "prefs.json"),
				JsonSerializer.Serialize(new { FirstLaunchTime = DateTime.Now.AddDays(-2).ToString() }));
			var first = Run(data, Backend.Value, "wait 3", "look", "click TakeButton", "look", "wait 1");
			var second = Run(data, Backend.Value, "wait 3", "look");

			Assert.Contains("panel: UI Root/DailyBonusPanel(Clone)", first);
			Assert.Contains("_dayIdLabel#5: 5", first);
			// Exactly one output line may name TakeButton as a button, so the bonus was offered
			// once in that run.
			Assert.Single(Regex.Matches(first, "button .*TakeButton"));
			var prefs = JsonDocument.Parse(File.ReadAllText(Path.Combine(data, "prefs.json"))).RootElement;
			Assert.Equal("2", prefs.GetProperty("TakedDailyBonus").GetString());
			var user = new JSONObject(prefs.GetProperty("LocalUserData").GetString());
			// Money sits encrypted inside the LocalUserData JSON string, so it is decrypted with
			// the same key the game uses before being compared with 75.
			Assert.Equal("75", AES.Decrypt(user["Money"].str, "YOUR_AES_KEY_16B"));
			Assert.Contains("panel: UI Root/MainMenuPanel(Clone)", second);
		}

		[Fact]
		public void NewGameAsksToConfirmAndBackCancels()
		{
			var output = GameProcess.Play("wait 3", "click NewGameButton", "look", "click BackButton", "wait 1", "look");
			// Index 0 holds whatever came before the first look, so looks[1] is the look at the
			// dialog and looks[2] the look after Back.
			var looks = output.Split("scene: ");

			Assert.Contains("panel: UI Root/ConfirmDialogPanel(Clone)", looks[1]);
			Assert.Contains("WarningText: A new game erases your progress. Continue?", looks[1]);
			Assert.DoesNotContain("ConfirmDialogPanel", looks[2]);
			// Each part begins with the scene name, so the second look must be back in the main
			// menu scene.
			Assert.StartsWith("MainMenuSceneNew", looks[2]);
		}

		[Fact]
		public void DailyBonusDaysArePastNowFutureOrTaken()
		{
			// Every case gets the same 2.5-day span and a gift of 10, so only the day number and
			// the taken string, a list separated by |, decide the state.
			Func<int, string, DailyBonusState> state = (day, taken) =>
				new DailyBonusModel(new JSONObject("{\"day\":" + day + ",\"gift\":10}"), TimeSpan.FromDays(2.5), taken).State;

			// With 2.5 days the cases give these results: day 1 is Past, day 2 is Now, and day 3
			// is Future. Day 2 turns Taken once 2 appears in 1|2.
			Assert.Equal(DailyBonusState.Past, state(1, ""));
			Assert.Equal(DailyBonusState.Now, state(2, ""));
			Assert.Equal(DailyBonusState.Taken, state(2, "1|2"));
			Assert.Equal(DailyBonusState.Future, state(3, ""));
		}
	}
}
