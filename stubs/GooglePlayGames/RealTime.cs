// Stand-in for the Google Play Games plug-in (IRealTimeMultiplayerClient, RealTimeMultiplayerListener, Participant, OurUtils.PlayGamesHelperObject): one real-time room on this machine, a folder (PLAYGAMES_ROOM, or playgames-room in the temp folder) with one inbox folder per participant, so two games on this machine can meet (each participant has its own random id); CreateWithInvitationScreen opens a new room, AcceptFromInbox joins the waiting one; a message goes to every other participant's inbox, never back to the sender; a hidden helper object polls the room each frame and calls the listener on the main thread.
using System;
using System.Collections.Generic;
using System.IO;
using GooglePlayGames.BasicApi.Multiplayer;
using GooglePlayGames.OurUtils;
using UnityEngine;

namespace GooglePlayGames.BasicApi.Multiplayer
{
	public interface RealTimeMultiplayerListener
	{
		void OnRoomSetupProgress(float percent);
		void OnRoomConnected(bool success);
		void OnLeftRoom();
		void OnParticipantLeft(Participant participant);
		void OnPeersConnected(string[] participantIds);
		void OnPeersDisconnected(string[] participantIds);
		void OnRealTimeMessageReceived(bool isReliable, string senderId, byte[] data);
	}

	public interface IRealTimeMultiplayerClient
	{
		void CreateWithInvitationScreen(uint minOpponents, uint maxOpponents, uint variant, RealTimeMultiplayerListener listener);
		void AcceptFromInbox(RealTimeMultiplayerListener listener);
		void SendMessageToAll(bool reliable, byte[] data);
		List<Participant> GetConnectedParticipants();
		Participant GetSelf();
		void LeaveRoom();
	}

	public class Participant
	{
		public Participant(string participantId)
		{
			ParticipantId = participantId;
		}

		public string ParticipantId { get; private set; }
	}
}

namespace GooglePlayGames.OurUtils
{
	internal class PlayGamesHelperObject : MonoBehaviour
	{
		internal Action OnUpdate;

		private void Update()
		{
			if (OnUpdate != null)
			{
				OnUpdate();
			}
		}
	}
}

namespace GooglePlayGames
{
	internal class LocalRealTimeClient : IRealTimeMultiplayerClient
	{
		private readonly string _selfId = "p_" + Guid.NewGuid().ToString("N");
		private readonly List<string> _peers = new List<string>();
		private RealTimeMultiplayerListener _listener;
		private PlayGamesHelperObject _helper;
		private int _capacity;
		private int _reported;
		private bool _connected;
		private long _sent;

		private static string Room
		{
			get { return Environment.GetEnvironmentVariable("PLAYGAMES_ROOM") ?? Path.Combine(Path.GetTempPath(), "playgames-room"); }
		}

		private string Inbox(string participantId)
		{
			return Path.Combine(Room, participantId);
		}

		/// <summary>
		/// Here minOpponents alone sets the room size, one more than its value, and maxOpponents
		/// and variant are ignored. The real call shows Google's invitation screen; this one
		/// deletes any waiting room first.
		/// </summary>
		public void CreateWithInvitationScreen(uint minOpponents, uint maxOpponents, uint variant, RealTimeMultiplayerListener listener)
		{
			LeaveRoom();
			if (Directory.Exists(Room))
			{
				Directory.Delete(Room, true);
			}
			Directory.CreateDirectory(Room);
			File.WriteAllText(Path.Combine(Room, "capacity"), (minOpponents + 1).ToString());
			Join(listener);
		}

		/// <summary>
		/// No inbox screen opens as in the real plug-in: the call joins the one waiting room if it
		/// has space, and otherwise reports OnRoomConnected(false).
		/// </summary>
		public void AcceptFromInbox(RealTimeMultiplayerListener listener)
		{
			LeaveRoom();
			var capacityFile = Path.Combine(Room, "capacity");
			if (!File.Exists(capacityFile) || Directory.GetDirectories(Room).Length >= int.Parse(File.ReadAllText(capacityFile)))
			{
				Debug.Log("Play Games: no invitation in the inbox");
				listener.OnRoomConnected(false);
				return;
			}
			Join(listener);
		}

		private void Join(RealTimeMultiplayerListener listener)
		{
			_capacity = int.Parse(File.ReadAllText(Path.Combine(Room, "capacity")));
			Directory.CreateDirectory(Inbox(_selfId));
			_listener = listener;
			_reported = -1;
			if (_helper == null)
			{
				var go = new GameObject("PlayGamesHelperObject");
				UnityEngine.Object.DontDestroyOnLoad(go);
				_helper = go.AddComponent<PlayGamesHelperObject>();
				_helper.OnUpdate = Poll;
				AppDomain.CurrentDomain.ProcessExit += (sender, e) =>
				{
					if (_listener != null)
					{
						Quit();
					}
				};
			}
		}

		/// <summary>
		/// reliable travels only as the first byte; unreliable messages are delivered in send order
		/// like reliable ones, whereas the real service may drop or reorder them.
		/// </summary>
		public void SendMessageToAll(bool reliable, byte[] data)
		{
			var message = new byte[data.Length + 1];
			message[0] = (byte)(reliable ? 1 : 0);
			data.CopyTo(message, 1);
			var name = (++_sent).ToString("D19") + "-" + _selfId + ".msg";
			foreach (var peer in _peers)
			{
				try
				{
					var temp = Path.Combine(Inbox(peer), name + ".tmp");
					File.WriteAllBytes(temp, message);
					File.Move(temp, Path.Combine(Inbox(peer), name));
				}
				catch (IOException)
				{
					// the peer has just left the room: the message is lost, as on the real service
				}
			}
		}

		public List<Participant> GetConnectedParticipants()
		{
			var ids = new List<string>();
			if (_listener != null)
			{
				ids.Add(_selfId);
				ids.AddRange(_peers);
				ids.Sort(string.CompareOrdinal);
			}
			return ids.ConvertAll(id => new Participant(id));
		}

		public Participant GetSelf()
		{
			return _listener != null ? new Participant(_selfId) : null;
		}

		public void LeaveRoom()
		{
			if (_listener != null)
			{
				Quit().OnLeftRoom();
			}
		}

		private RealTimeMultiplayerListener Quit()
		{
			var listener = _listener;
			_listener = null;
			_connected = false;
			_peers.Clear();
			if (Directory.Exists(Inbox(_selfId)))
			{
				Directory.Delete(Inbox(_selfId), true);
			}
			if (Directory.Exists(Room) && Directory.GetDirectories(Room).Length == 0)
			{
				Directory.Delete(Room, true);
			}
			return listener;
		}

		private void Poll()
		{
			if (_listener == null)
			{
				return;
			}
			if (!Directory.Exists(Inbox(_selfId)))
			{
				LeaveRoom();
				return;
			}
			var present = new List<string>();
			foreach (var dir in Directory.GetDirectories(Room))
			{
				present.Add(Path.GetFileName(dir));
			}
			foreach (var peer in _peers.ToArray())
			{
				if (!present.Contains(peer))
				{
					_peers.Remove(peer);
					_listener.OnParticipantLeft(new Participant(peer));
					if (_listener == null)
					{
						return;
					}
				}
			}
			if (!_connected)
			{
				foreach (var id in present)
				{
					if (id != _selfId && !_peers.Contains(id))
					{
						_peers.Add(id);
					}
				}
				if (_peers.Count != _reported)
				{
					_reported = _peers.Count;
					_listener.OnRoomSetupProgress(100f * Math.Min(_peers.Count + 1, _capacity) / _capacity);
				}
				if (_peers.Count + 1 >= _capacity)
				{
					_connected = true;
					_listener.OnRoomConnected(true);
					_listener.OnPeersConnected(_peers.ToArray());
				}
			}
			if (_listener == null)
			{
				return;
			}
			var messages = Directory.GetFiles(Inbox(_selfId), "*.msg");
			Array.Sort(messages, string.CompareOrdinal);
			foreach (var file in messages)
			{
				var message = File.ReadAllBytes(file);
				File.Delete(file);
				var senderId = Path.GetFileNameWithoutExtension(file).Split('-')[1];
				var data = new byte[message.Length - 1];
				Array.Copy(message, 1, data, 0, data.Length);
				if (_listener == null)
				{
					return;
				}
				_listener.OnRealTimeMessageReceived(message[0] == 1, senderId, data);
			}
		}
	}
}
