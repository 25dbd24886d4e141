using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.Json.Nodes;
using System.Threading;
using Extensions;
using WorkWithFiles;

namespace Game.Tests
{
	// Starts the game as its users do (the host program, commands on standard input) in a process of its own, with a
	// fresh data folder and its own backend port, and collects what it prints.
	public sealed class GameProcess : IDisposable
	{
		public static readonly string[] NewGame = { "wait 3", "click NewGameButton", "click YesButton", "wait 3" };

		// Saves through the options view.
		public static readonly string[] Save = { "click OptionsButton", "click SaveButton", "click YesButton", "wait 1" };

		// A tap on the HUD's Use button.
		public static readonly string[] Use = { "press UseButton", "wait 0.2", "release UseButton", "wait 0.5" };

		private readonly Process _process;
		private readonly List<string> _lines = new List<string>();

		public GameProcess(string dataPath = null, int serverPort = 0, Dictionary<string, string> settings = null)
		{
			DataPath = dataPath ?? NewFolder();
			ServerPort = serverPort == 0 ? FreePort() : serverPort;
			var start = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Host.dll") + "\"")
			{
				RedirectStandardInput = true,
				RedirectStandardOutput = true,
				RedirectStandardError = true,
				UseShellExecute = false,
				WorkingDirectory = AppContext.BaseDirectory
			};
			start.Environment["GAME_DATA_PATH"] = DataPath;
			start.Environment["GAME_SERVER_URL"] = "http://127.0.0.1:" + ServerPort + "/parse";
			start.Environment["PLAYGAMES_ROOM"] = Path.Combine(DataPath, "room");
			foreach (var setting in settings ?? new Dictionary<string, string>())
			{
				start.Environment[setting.Key] = setting.Value;
			}

			_process = Process.Start(start);
			_process.OutputDataReceived += (sender, e) => Add(e.Data);
			_process.ErrorDataReceived += (sender, e) => Add(e.Data);
			_process.BeginOutputReadLine();
			_process.BeginErrorReadLine();
		}

		public string DataPath { get; private set; }

		public int ServerPort { get; private set; }

		public string Output
		{
			get
			{
				lock (_lines)
				{
					return string.Join("\n", _lines);
				}
			}
		}

		public static string NewFolder()
		{
			string path = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(path);
			return path;
		}

		public static int FreePort()
		{
			var listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			int port = ((IPEndPoint) listener.LocalEndpoint).Port;
			listener.Stop();
			return port;
		}

		// Runs the commands, then quits and waits for the end; returns everything printed.
		public static string Play(params string[] commands)
		{
			using (var game = new GameProcess())
			{
				return game.RunToEnd(commands);
			}
		}

		// Runs the commands on a game started with this data folder; returns everything printed.
		public static string PlayOn(string dataPath, params string[] commands)
		{
			using (var game = new GameProcess(dataPath))
			{
				return game.RunToEnd(commands);
			}
		}

		// A data folder whose local account holds the money and this save, kept as the game keeps them.
		public static string WithSave(string save, int money = 0)
		{
			var user = new JsonObject
			{
				["username"] = "player_test", ["password"] = "secret", ["Money"] = AES.Encrypt(money.ToString(), "YOUR_AES_KEY_16B"),
				["SaveData"] = StringCompression.Compress(AES.Encrypt(save, "SAVE_ENCRYPTION_KEY_PLACEHOLDER"))
			};
			string dataPath = NewFolder();
			File.WriteAllText(Path.Combine(dataPath, "prefs.json"), new JsonObject { ["LocalUserData"] = user.ToJsonString() }.ToJsonString());
			return dataPath;
		}

		// A saved player on MainIsland at (1.5, 0.5, 1.5), fed and watered, with these stacks.
		public static JsonObject Player(string slots = "", string quickSlots = "")
		{
			return new JsonObject
			{
				["CurrentScene"] = "MainIsland", ["Position"] = new JsonArray(1.5, 0.5, 1.5), ["Rotation"] = new JsonArray(0, 0, 0),
				["Stats"] = new JsonObject { ["health"] = 100, ["hunger"] = 3000, ["thirst"] = 3000, ["comfort"] = 0 },
				["PlayerInventory"] = new JsonObject
				{
					["ItemsInSlots"] = Holders(slots, 15), ["ItemsInQuickSlots"] = Holders(quickSlots, 5), ["ItemsInEquipSlots"] = Holders("", 4)
				}
			};
		}

		// Stacks as "name:amount,,name:amount" (an empty entry is an empty slot), as the save keeps them.
		public static JsonArray Holders(string stacks, int count)
		{
			return new JsonArray((stacks + new string(',', count)).Split(',').Take(count).Select(stack => stack == "" ? null
				: (JsonNode) new JsonObject { ["ItemName"] = stack.Split(':')[0], ["Amount"] = int.Parse(stack.Split(':')[1]) }).ToArray());
		}

		// Every save the game printed, in order.
		public static JsonNode[] Saves(string output)
		{
			const string marker = "SaveLocalProgress from GameWorldModel: ";
			return output.Split('\n').Where(l => l.StartsWith(marker)).Select(l => JsonNode.Parse(l.Substring(marker.Length))).ToArray();
		}

		// Drags one NGUI object onto another.
		public static string[] Drag(string from, string to)
		{
			return new[] { "mouse 0 0", "press " + from, "mouse 10 10 0", "release " + to };
		}

		public static JsonNode LastSave(string output)
		{
			return Saves(output).Last();
		}

		public string RunToEnd(params string[] commands)
		{
			Send(commands.Concat(new[] { "quit" }).ToArray());
			_process.StandardInput.Close();
			if (_process.WaitForExit(120000))
			{
				_process.WaitForExit();
			}
			else
			{
				_process.Kill(true);
			}

			return Output;
		}

		public void Send(params string[] commands)
		{
			foreach (var command in commands)
			{
				_process.StandardInput.WriteLine(command);
			}

			_process.StandardInput.Flush();
		}

		// Waits until a printed line holds the text; returns that line.
		public string WaitFor(string text, int seconds = 60)
		{
			var until = DateTime.UtcNow.AddSeconds(seconds);
			while (DateTime.UtcNow < until)
			{
				lock (_lines)
				{
					var line = _lines.FirstOrDefault(l => l.Contains(text));
					if (line != null)
					{
						return line;
					}
				}

				Thread.Sleep(20);
			}

			throw new TimeoutException("Not printed: " + text + "\n" + Output);
		}

		private void Add(string line)
		{
			if (line != null)
			{
				lock (_lines)
				{
					_lines.Add(line);
				}
			}
		}

		public void Dispose()
		{
			if (!_process.HasExited)
			{
				_process.Kill(true);
			}

			_process.Dispose();
		}
	}
}
