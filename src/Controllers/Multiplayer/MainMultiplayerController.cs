/*
 * Network play over plain TCP. StartServer hosts on this machine (address GAME_MP_ADDRESS, default
 * 127.0.0.1; port GAME_MP_PORT, default 7777) and takes players in; StartClient joins a host by
 * address. World JSON messages travel AES-encrypted in the Play Games controller's 'J' frame
 * (version, 'J', Int32 length, UTF-16 chars). The sockets are polled in Update, so received
 * messages reach JsonMessagesManager on the main thread. A connected client may not save.
 * The host sends a joining player its world items and placed objects, then each creation and removal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using Controllers.World.Base;
using Models;
using Models.MultiplayerWorld;
using UnityEngine;
using WorkWithFiles;

namespace Controllers.Multiplayer
{
	/// <summary>
	/// All socket work runs on the main thread in Update, except a client's connect, which runs as
	/// a task that Update checks each frame. _peers holds every open connection with its receive
	/// buffer; on a client it holds only the connection to the host.
	/// </summary>
	public class MainMultiplayerController : MonoBehaviour
	{
		private const byte ProtocolVersion = 0x01;
		/// <summary>
		/// Every frame starts with these 6 bytes: the version byte, the type byte and a 4-byte
		/// character count.
		/// </summary>
		private const int HeaderLength = 6;
		private const string MessageKey = "<encryption-key>";

		private GameManager _gameManager;
		private TcpListener _listener;
		private Task _connecting;
		/// <summary>
		/// Each buffer holds bytes received from that peer that do not yet make up a whole frame.
		/// </summary>
		private readonly Dictionary<TcpClient, List<byte>> _peers = new Dictionary<TcpClient, List<byte>>();

		public MultiplayerControllerState MpState { get; private set; }

		public void Init(GameManager gameManager)
		{
			_gameManager = gameManager;
			MpState = MultiplayerControllerState.Default;
		}

		public bool IsOnline()
		{
			// While a client connect is pending, MpState is still Disconnected, as set by
			// StartClient's Disconnect, so IsOnline stays false until Update sees the connect
			// succeed.
			return MpState == MultiplayerControllerState.Host || MpState == MultiplayerControllerState.Connected;
		}

		public bool IsCanSaveGame()
		{
			return MpState != MultiplayerControllerState.Connected;
		}

		public string GetMyIpAdress()
		{
			return Environment.GetEnvironmentVariable("GAME_MP_ADDRESS") ?? "127.0.0.1";
		}

		public void StartServer()
		{
			// Closing any previous listener and peers first means that starting again replaces the
			// old session instead of adding to it.
			Disconnect();
			// IPAddress.Parse accepts only an IP literal, so a GAME_MP_ADDRESS holding a host name
			// throws here.
			_listener = new TcpListener(IPAddress.Parse(GetMyIpAdress()), Port);
			_listener.Start();
			MpState = MultiplayerControllerState.Host;
			Debug.Log("Multiplayer: hosting at " + GetMyIpAdress() + ":" + Port);
		}

		public void StartClient(string ip)
		{
			Disconnect();
			var client = new TcpClient();
			// The client goes into _peers before it connects. Update and SendJsonMessage skip it
			// while Connected is false.
			_peers[client] = new List<byte>();
			// The connect runs on the thread pool; a failure appears as IsFaulted, which Update
			// handles by disconnecting.
			_connecting = Task.Run(() => client.ConnectAsync(ip, Port));
			Debug.Log("Multiplayer: connecting to " + ip + ":" + Port);
		}

		public void Disconnect()
		{
			if (_listener != null)
			{
				_listener.Stop();
				_listener = null;
			}
			foreach (var peer in _peers.Keys)
			{
				peer.Close();
			}
			_peers.Clear();
			_connecting = null;
			MpState = MultiplayerControllerState.Disconnected;
		}

		public void SendJsonMessage(string json)
		{
			foreach (var peer in _peers.Keys)
			{
				if (peer.Connected)
				{
					Write(peer, json);
				}
			}
		}

		// What the world objects creator calls for each creation and removal; only the host sends.
		public void SendWorldMessage(string messageType, object data, object additionalData = null)
		{
			// On a client or when offline, this call sends nothing.
			if (MpState == MultiplayerControllerState.Host)
			{
				SendJsonMessage(ToJson(messageType, data, additionalData));
			}
		}

		private static string ToJson(string messageType, object data, object additionalData)
		{
			// IncludeFields makes the serializer write public fields of the message objects, not
			// only their properties.
			return JsonSerializer.Serialize(FactoryManager.JsonMessageFactory.BuildMessage(messageType, data, additionalData), new JsonSerializerOptions { IncludeFields = true });
		}

		private static void Write(TcpClient peer, string json)
		{
			var text = AES.Encrypt(json, MessageKey);
			var frame = new List<byte> { ProtocolVersion, (byte)'J' };
			// The length field counts characters, not bytes. UTF-16 uses two bytes per character,
			// so a 10-character text makes a 6 + 20 = 26-byte frame, and ReadMessages multiplies
			// by 2 to match.
			frame.AddRange(BitConverter.GetBytes(text.Length));
			frame.AddRange(Encoding.Unicode.GetBytes(text));
			var data = frame.ToArray();
			peer.GetStream().Write(data, 0, data.Length);
		}

		private void SendWorld(TcpClient peer)
		{
			// A null pool is sent as an empty list and null entries are left out; the pool's
			// FreeId is sent as the message's additional data.
			var worldItems = WorldObjectsPool.WorldItemsPool ?? new Dictionary<int, WorldItem>();
			Write(peer, ToJson("JM_CreateWorldItem", worldItems.Values.Where(item => item != null).ToList(), WorldObjectsPool.FreeId));
			var placedItems = _gameManager.LevelManager.GroundPlacedItemsController.PlacedItems;
			Write(peer, ToJson("JM_CreateInteractiveItem", placedItems.Where(placed => placed.Key != null).ToList(), WorldObjectsPool.FreeInteractiveObjId));
		}

		private static int Port
		{
			get
			{
				int port;
				// Falls back to 7777 when GAME_MP_PORT is unset or is not an integer.
				return int.TryParse(Environment.GetEnvironmentVariable("GAME_MP_PORT"), out port) ? port : 7777;
			}
		}

		private void Update()
		{
			if (_connecting != null && _connecting.IsCompleted)
			{
				if (_connecting.IsFaulted)
				{
					Disconnect();
				}
				else
				{
					// Connecting ends with Connected on success or Disconnected through Disconnect
					// on failure, and the task is dropped either way.
					MpState = MultiplayerControllerState.Connected;
				}
				_connecting = null;
				Debug.Log("Multiplayer: " + MpState);
			}

			if (_listener != null && _listener.Pending())
			{
				// At most one waiting player is accepted per frame, and that player gets the world
				// snapshot at once, before any later broadcast.
				var peer = _listener.AcceptTcpClient();
				_peers[peer] = new List<byte>();
				Debug.Log("Multiplayer: a player has joined");
				SendWorld(peer);
			}

			// The loop runs over a copy of the keys because DropPeer removes entries from _peers
			// during it.
			foreach (var peer in new List<TcpClient>(_peers.Keys))
			{
				if (!peer.Connected)
				{
					continue;
				}
				if (peer.Available == 0)
				{
					// With nothing available, a socket that still polls readable has been closed
					// by the remote side, so the peer is dropped; one that does not poll readable
					// is just idle.
					if (peer.Client.Poll(0, SelectMode.SelectRead))
					{
						DropPeer(peer);
					}
					continue;
				}
				var buffer = _peers[peer];
				var chunk = new byte[peer.Available];
				// Read may return fewer bytes than Available, so only the first count bytes are
				// added to the buffer.
				var count = peer.GetStream().Read(chunk, 0, chunk.Length);
				buffer.AddRange(new ArraySegment<byte>(chunk, 0, count));
				ReadMessages(buffer);
			}
		}

		private void ReadMessages(List<byte> buffer)
		{
			while (buffer.Count >= HeaderLength)
			{
				var data = buffer.ToArray();
				// Bytes 2 to 5 hold the character count, so a count of 10 means a full frame of 26
				// bytes.
				var length = HeaderLength + BitConverter.ToInt32(data, 2) * 2;
				if (data.Length < length)
				{
					// An incomplete frame leaves the buffer as it is until more bytes arrive.
					return;
				}
				buffer.RemoveRange(0, length);
				// Frames of any other type are removed from the buffer and ignored.
				if (data[1] == 'J')
				{
					var json = AES.Decrypt(Encoding.Unicode.GetString(data, HeaderLength, length - HeaderLength), MessageKey);
					_gameManager.DataManager.JsonMessagesManager.JsonMessageReceived(json);
				}
			}
		}

		private void DropPeer(TcpClient peer)
		{
			peer.Close();
			_peers.Remove(peer);
			Debug.Log("Multiplayer: a player has left");
			if (MpState == MultiplayerControllerState.Connected)
			{
				// A host that loses a player stays Host; a client that loses its host becomes
				// Disconnected.
				MpState = MultiplayerControllerState.Disconnected;
			}
		}

		private void OnDestroy()
		{
			// Closes the listener and every peer when the component is destroyed.
			Disconnect();
		}
	}
}
