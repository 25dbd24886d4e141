/*
 * Runs two full games side by side in one process. Each game is loaded into its own
 * AssemblyLoadContext, so the Game and Host assemblies and all their static state exist twice.
 * Tests reach these copies only through reflection and dynamic, send them text commands through
 * Host.Program.Execute, and advance both with Until until a condition holds. TwoGames sets
 * process-wide environment variables before creating the instances, so both games see the same
 * data folder, server address, multiplayer port and room path. The last test instead uses the Game
 * types of the test's own context and round-trips messages through System.Text.Json.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using System.Text.Json;
using System.Threading;
using Controllers.World.Base;
using Models;
using Models.Items;
using Multiplayer.JsonMessages;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The games of these tests share the process's settings (environment variables) with the other in-process games.
	[Collection("Game in this process")]
	public class MultiplayerTests
	{
		// One game booted through the host's scene list, in an assembly load context of its own: its own engine, world and log.
		private sealed class Instance : AssemblyLoadContext
		{
			/// <summary>
			/// Each instance has its own writer, set on its own copy of Application.Output, so the
			/// messages of the two games stay apart.
			/// </summary>
			private readonly StringWriter _log = new StringWriter();

			/// <summary>
			/// Output is set before Boot so that even the boot messages go to this instance's log.
			/// </summary>
			public Instance()
			{
				Type("UnityEngine.Application").GetField("Output").SetValue(null, _log);
				Type("Host.Program").GetMethod("Boot").Invoke(null, null);
			}

			public string Log
			{
				get { return _log.ToString(); }
			}

			public dynamic GameManager
			{
				// Reads the static Instance of this copy's GameManager; as dynamic, its members
				// are resolved only at run time against this copy's types.
				get { return Type("Controllers.GameManager").GetProperty("Instance").GetValue(null); }
			}

			/// <summary>
			/// Only Game and Host are loaded again, from the test's output folder, into this
			/// context. Returning null for any other name lets the default context resolve it, so
			/// those assemblies are shared by both games.
			/// </summary>
			protected override Assembly Load(AssemblyName name)
			{
				return name.Name == "Game" || name.Name == "Host" ? LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll")) : null;
			}

			/// <summary>
			/// Prefers a public static property of that name and falls back to a static field; a
			/// name that is neither makes GetField return null and the call throw.
			/// </summary>
			public dynamic Static(string type, string member)
			{
				var found = Type(type);
				return found.GetProperty(member) != null ? found.GetProperty(member).GetValue(null) : found.GetField(member).GetValue(null);
			}

			public string Look()
			{
				return (string)Type("Host.Program").GetMethod("Look").Invoke(null, null);
			}

			public Type Type(string name)
			{
				// Names starting with Host. are looked up in Host and all others in Game, which
				// goes through this context's Load; GetType gives null for a name in neither.
				return LoadFromAssemblyName(new AssemblyName(name.StartsWith("Host.") ? "Host" : "Game")).GetType(name);
			}

			/// <summary>
			/// Lines run one Execute call each on this copy's Host.Program, in the given order.
			/// </summary>
			public void Execute(params string[] lines)
			{
				foreach (var line in lines)
				{
					Type("Host.Program").GetMethod("Execute").Invoke(null, new object[] { line });
				}
			}
		}

		/// <summary>
		/// Tries at most 200 rounds, and each round advances every game by wait 0.1 and sleeps 10
		/// ms, which gives at most 20 seconds of game time. If done is still false at the end, the
		/// failure message carries every game's log.
		/// </summary>
		private static void Until(Func<bool> done, params Instance[] games)
		{
			for (var i = 0; i < 200 && !done(); i++)
			{
				Array.ForEach(games, game => game.Execute("wait 0.1"));
				Thread.Sleep(10);
			}
			Assert.True(done(), string.Join("\n", games.Select(game => game.Log)));
		}

		/// <summary>
		/// Logs every interface call to Calls as the method name followed by its arguments joined
		/// by spaces, then returns null. Calls is static, so it gathers the calls of every proxy in
		/// the process.
		/// </summary>
		public class Recorder : DispatchProxy
		{
			public static readonly List<string> Calls = new List<string>();

			protected override object Invoke(MethodInfo method, object[] args)
			{
				Calls.Add(method.Name + " " + string.Join(" ", args));
				return null;
			}
		}

		// Two games on this machine, both in a new game on the island.
		private static Instance[] TwoGames()
		{
			// These variables are process wide, which is why this class runs in the no-parallel
			// collection. They are set before either instance is created. FreePort only supplies a
			// number, and nothing in this method listens on it.
			var folder = GameProcess.NewFolder();
			Environment.SetEnvironmentVariable("GAME_DATA_PATH", folder);
			Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:" + GameProcess.FreePort() + "/parse");
			Environment.SetEnvironmentVariable("GAME_MP_PORT", GameProcess.FreePort().ToString());
			Environment.SetEnvironmentVariable("PLAYGAMES_ROOM", Path.Combine(folder, "room"));
			var games = new[] { new Instance(), new Instance() };
			// Both games then run the command sequence held in GameProcess.NewGame.
			Array.ForEach(games, game => game.Execute(GameProcess.NewGame));
			return games;
		}

		/// <summary>
		/// Creates wood of amount 2 at (x, 1, 2) in that game's world. It returns FreeId minus 1 as
		/// the item's id, which holds only if creating the item took exactly the next free id.
		/// </summary>
		private static dynamic DropWood(Instance game, float x)
		{
			// The Vector3 must be built from this game's own copy of the type; one from the test's
			// context would not match the parameter type of that game's methods.
			var position = (dynamic)Activator.CreateInstance(game.Type("UnityEngine.Vector3"), x, 1f, 2f);
			var wood = game.Static("Models.FactoryManager", "ItemHolderFactory").GetItem("wood", 2);
			game.GameManager.LevelManager.WorldObjectsCreator.CreateWorldItem(wood, position, position);
			return game.Static("Models.MultiplayerWorld.WorldObjectsPool", "FreeId") - 1;
		}

		private static bool Has(Instance game, int id)
		{
			var pool = game.Static("Models.MultiplayerWorld.WorldObjectsPool", "WorldItemsPool");
			// Returns false while the pool is still null, while it lacks the id, or when the id
			// holds something other than wood.
			return pool != null && pool.ContainsKey(id) && pool[id].ItemType == "wood";
		}

		[Fact]
		public void AClientJoinsTheHostByAddressSeesItsWorldItemsComeAndGoAndBothDisconnect()
		{
			var games = TwoGames();
			var host = games[0];
			var client = games[1];
			// This item is dropped before the server starts, so the client must also receive items
			// that already existed when it joined.
			var early = DropWood(host, 1f);

			host.Execute("click OptionsButton", "click MultiplayerButton", "click StartLocalServerButton", "click MultiplayerButton");
			Assert.Contains("MyIpAdressLabel: My IP Adress is: 127.0.0.1", host.Look());
			client.Execute(new[] { "OptionsButton", "MultiplayerButton", "ConnectToServerButton", "Digit1", "Digit2", "Digit7", "DigitDot", "Digit0", "DigitDot", "Digit0", "DigitDot", "Digit1", "ConnectButton" }
				.Select(button => "click " + button).ToArray());
			Until(() => Has(client, early), host, client);

			var late = DropWood(host, 3f);
			Until(() => Has(client, late), host, client);
			// A raw message with spawner ids 7 and 8; the client's FreeResSpawnerId reaching 9,
			// one past the highest id, shows that the message was handled.
			host.GameManager.MultiplayerManager.MainMultiplayerController.SendJsonMessage("{\"MessageType\":\"JM_CreateResourceSpawner\",\"Items\":"
				+ "[{\"GlobalItemId\":7,\"PrefabName\":\"sunken_rock\"},{\"GlobalItemId\":8,\"PrefabName\":\"producer_tree\"}]}");
			Until(() => client.Static("Models.MultiplayerWorld.WorldObjectsPool", "FreeResSpawnerId") == 9, host, client);
			Assert.True(client.Static("Models.MultiplayerWorld.WorldObjectsPool", "ResourceSpawnersPool").ContainsKey(8));
			// Removing the early item on the host must also remove it from the client, while the
			// late item stays there at x 3.
			host.GameManager.LevelManager.WorldObjectsCreator.RemoveWorldItem(host.Static("Models.MultiplayerWorld.WorldObjectsPool", "WorldItemsPool")[early]);
			Until(() => !Has(client, early), host, client);
			Assert.Equal(3f, (float)client.Static("Models.MultiplayerWorld.WorldObjectsPool", "WorldItemsPool")[late].transform.position.x);
			Assert.True(client.GameManager.MultiplayerManager.MainMultiplayerController.IsOnline());
			Assert.False(client.GameManager.MultiplayerManager.MainMultiplayerController.IsCanSaveGame());

			// Disconnecting on the host must take both the client and the host offline.
			host.Execute("click DisconnectButton");
			Until(() => !client.GameManager.MultiplayerManager.MainMultiplayerController.IsOnline(), host, client);
			Assert.False(host.GameManager.MultiplayerManager.MainMultiplayerController.IsOnline());
		}

		[Fact]
		public void ThePlayGamesRoomPassesPositionAndJsonFramesToTheOtherParticipantOnly()
		{
			var games = TwoGames();
			// Each controller is made from its own game's copy of the type and given that game's
			// GameManager.
			var rooms = games.Select(game => (dynamic)Activator.CreateInstance(game.Type("Multiplayer.GooglePlayGamesMultiplayerController"), (object)game.GameManager)).ToArray();
			// The second room's listener is replaced by a Recorder proxy, so its callbacks land in
			// Recorder.Calls.
			rooms[1].UpdateListener = (dynamic)DispatchProxy.Create(games[1].Type("Multiplayer.MPUpdateListener"), typeof(Recorder));
			rooms[0].TrySilentSignIn();
			rooms[0].StartFriendsInvitation();
			rooms[1].TrySilentSignIn();
			games[0].Execute("wait 0.1");
			rooms[1].AcceptFriendInvite();
			Until(() => rooms[0].LocalMpGameWasStarted && rooms[1].LocalMpGameWasStarted, games);

			var rotation = (dynamic)Activator.CreateInstance(games[0].Type("UnityEngine.Vector3"), 0f, 90f, 0f);
			rooms[0].SendMyUpdate((dynamic)Activator.CreateInstance(games[0].Type("UnityEngine.Vector3"), 1f, 2f, 3f), rotation);
			rooms[0].SendEncryptedJsonMessage("{\"MessageType\":\"JM_CreateWorldItem\",\"CurrentFreeId\":42,\"Items\":[{\"ItemId\":\"wood\",\"GlobalItemId\":41,\"ItemAmount\":2}]}");
			Until(() => Has(games[1], 41), games);

			// The listener must see exactly two calls: the game setup and one position update,
			// giving the sender's id, then position 1 2 3 and rotation 0 90 0. The JSON frame
			// never shows up as a listener call.
			Assert.Equal(new[] { "SetupMultiplayerGame ", "UpdateReceived " + rooms[0].MyParticipantId + " 1 2 3 0 90 0" }, Recorder.Calls);
			// The message's CurrentFreeId of 42 becomes the receiver's FreeId, and item 41 exists
			// only in the receiving game, not in the sender's.
			Assert.Equal(42, (int)games[1].Static("Models.MultiplayerWorld.WorldObjectsPool", "FreeId"));
			Assert.False(Has(games[0], 41));
		}

		[Fact]
		public void WorldMessagesSurviveTheirJson()
		{
			// Built in the test's own context, so these are the default-loaded Game types, not a
			// copy inside an Instance.
			var item = new GameObject("wood").AddComponent<WorldItem>();
			item.ItemType = "wood";
			// The 3 and 7f come back below as ItemAmount and Durability.
			item.ItemHolder = new ItemHolder(new ItemBase(), 3, 0, 7f);
			item.GlobalId = 5;
			item.transform.position = new Vector3(1f, 2f, 3f);
			item.transform.rotation = Quaternion.Euler(0f, 90f, 0f);

			var create = (JM_CreateWorldItem)RoundTrip("JM_CreateWorldItem", new[] { item }, 6);
			var remove = (JM_RemoveInteractiveItem)RoundTrip("JM_RemoveInteractiveItem", new[] { 4, 2 }, null);

			var command = create.Items.Single();
			// The 6 passed as additional data to the create message comes back as CurrentFreeId.
			Assert.Equal(new object[] { "wood", 5, 3, 7, 6 }, new object[] { command.ItemId, command.GlobalItemId, command.ItemAmount, command.Durability, create.CurrentFreeId });
			Assert.Equal(new Vector3(1f, 2f, 3f), new Vector3(command.PosX, command.PosY, command.PosZ));
			Assert.Equal(90f, command.RotY, 3);
			Assert.Equal(new List<int> { 4, 2 }, remove.ItemIds);
		}

		/// <summary>
		/// IncludeFields writes public fields as well as properties, so a message that keeps its
		/// data in fields still serializes. The result is read into a dictionary of names to
		/// values, from which the factory builds the typed message again.
		/// </summary>
		private static object RoundTrip(string type, object data, object additionalData)
		{
			var json = JsonSerializer.Serialize(FactoryManager.JsonMessageFactory.BuildMessage(type, data, additionalData), new JsonSerializerOptions { IncludeFields = true });
			return FactoryManager.JsonMessageFactory.BuildMessageFromJson(JsonSerializer.Deserialize<Dictionary<string, object>>(json));
		}
	}
}
