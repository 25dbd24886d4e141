/*
 * Runs two-player real-time matches over Google Play Games Services: sign-in, invitation-based
 * room setup, room event callbacks, and a small byte protocol for player updates. Every packet
 * starts with a protocol version byte and a type character ('U', 'A', 'D', 'H' or 'J'). On
 * receipt, the type and exact length are checked before BitConverter decodes the fields for
 * UpdateListener; for 'J', the AES payload is decrypted and the JSON goes to JsonMessagesManager.
 * OnRoomConnected sets LocalMpGameWasStarted and fills GPlayNameToCommon through
 * SetupMultiplayerGame. The position, animation, action and host senders do nothing until that
 * flag is set, and incoming packets are dropped until their sender is in the map.
 */
using System;
using System.Collections.Generic;
using Controllers;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;
using UI;
using UnityEngine;
using WorkWithFiles;

namespace Multiplayer
{
    public class GooglePlayGamesMultiplayerController :  RealTimeMultiplayerListener
    {
        /// <summary>
        /// Optional; when set, ShowMpStatus mirrors every status line into the lobby UI.
        /// </summary>
        public MPLobbyListener LobbyListener;
        /// <summary>
        /// Receives the decoded 'U', 'A', 'D' and 'H' packets and the room-ready setup call; when
        /// it is null, those packets are discarded.
        /// </summary>
        public MPUpdateListener UpdateListener;
        /// <summary>
        /// Filled by SetupMultiplayerGame. Incoming packets whose sender equals this id are
        /// ignored, and the id is left out of GPlayNameToCommon.
        /// </summary>
        public string MyParticipantId;
        /// <summary>
        /// Called with true after a successful room connect, once the listener setup has run, and
        /// with false on failure.
        /// </summary>
        public Action<bool> OnRoomConnectedAction;
        //Key == GooglePlayId value == our commonId
        public Dictionary<string, string> GPlayNameToCommon = new Dictionary<string, string>();

        /// <summary>
        /// Minimum and maximum opponents are both 1, so each room has exactly two players.
        /// </summary>
        private const uint MinimumOpponents = 1;
        private const uint MaximumOpponents = 1;
        private const uint GameVariation = 0; // default


        //-//-//-//-//-//-//-//-//-//-//-//-//-//-//-//-//-//-//-//-//-
        // Multiplayer specific code
        //-//-//-//-//-//-//-//-//-//-//-//-//-//-//-//-//-//-//-//-//-//

        // Valid state per instance. Used to decide to send packets to other players
        public bool LocalMpGameWasStarted;

        //Протокл взаимодействия
        private const byte ProtocolVersion = 0x01;

        // Message structure: Byte[0] = V (indicates version 1.0 of this pseudo-protocol)
        //  Byte[1] = message type
        //  Byte[2..5] = Player positions X
        //  Byte[6..9] = Player positions Y
        //  Byte[10..13] = Player positions Z
        //  Byte[14..17] = Rotation X
        //  Byte[18..21] = Rotation Y
        //  Byte[22..25] = Rotation Z
        private const int UpdateMessageLength = 26;
        /// <summary>
        /// Reused send buffer, cleared on every SendMyUpdate; its capacity of 26 is 2 header bytes
        /// plus 6 floats of 4 bytes each.
        /// </summary>
        private List<byte> _updateMessage;

        // Message structure: Byte[0] = V (indicates version 1.0 of this pseudo-protocol)
        //  Byte[1] = message type
        //  Byte[2..5] = Animation type
        private const int AnimationMessageLength = 6;
        /// <summary>
        /// Capacity 6 is 2 header bytes plus one 4-byte int.
        /// </summary>
        private List<byte> _animationMessage;

        // Message structure: Byte[0] = V (indicates version 1.0 of this pseudo-protocol)
        //  Byte[1] = message type
        //  Byte[2..5] = Action type
        //  Byte[6..9] = Target object ID
        private const int ActionMessageLength = 10;
        /// <summary>
        /// Capacity 10 is 2 header bytes plus two 4-byte ints.
        /// </summary>
        private List<byte> _actionMessage;
        
        // Message structure: Byte[0] = V (indicates version 1.0 of this pseudo-protocol)
        //  Byte[1] = message type
        //  Byte[2..5] = globalItemId
        //  Byte[6..29] = Item Info
        private const int WorldItemMessageLength = 30;
        private List<byte> _worldItemMessage;
        
        // Message structure: Byte[0] = V (indicates version 1.0 of this pseudo-protocol)
        //  Byte[1] = message type
        //  Byte[2..5] = globalItemId
        private const int RemoveWorldItemMessageLength = 6;
        private List<byte> _removeWorldItemMessage;

        // Message structure: Byte[0] = V (indicates version 1.0 of this pseudo-protocol)
        //  Byte[1] = message type
        private const int HostInfoMessageLength = 2;
        private List<byte> _hostInfoMessage;

     
        /// <summary>
        /// Not pre-sized in the constructor, because SendEncryptedJsonMessage builds a new list on
        /// each call to fit the payload length.
        /// </summary>
        private List<byte> _jsonMessage;
        
        /// <summary>
        /// Used only to reach DataManager.JsonMessagesManager when a 'J' packet arrives.
        /// </summary>
        private GameManager _gameManager;

        public GooglePlayGamesMultiplayerController(GameManager gameManager)
        {
            _gameManager = gameManager;
            _updateMessage = new List<byte>(UpdateMessageLength);
            _animationMessage = new List<byte>(AnimationMessageLength);
            _actionMessage = new List<byte>(ActionMessageLength);
            _worldItemMessage = new List<byte>(WorldItemMessageLength);
            _removeWorldItemMessage = new List<byte>(RemoveWorldItemMessageLength);
            _hostInfoMessage = new List<byte>(HostInfoMessageLength);
        }
		
        /// <summary>
        /// The final true argument asks for a silent attempt. The outcome is only logged, and
        /// nothing is attempted when the user is already authenticated.
        /// </summary>
        public void TrySilentSignIn() {
            if (!PlayGamesPlatform.Instance.localUser.authenticated) {
                // Sign in with Play Game Services without the consent dialog
                // by setting the second parameter to isSilent=true.
                PlayGamesPlatform.Instance.Authenticate((bool success) => {
                    if (success) {
                        Debug.Log("Silently signed in! Welcome " +
                                   PlayGamesPlatform.Instance.localUser.userName);
                    } else {
                        Debug.Log("Oh... we're not signed in.");
                    }
                }, true);
            } else {
                Debug.Log("We're already signed in");
            }
        }
        
        public void SignOut()
        {
            PlayGamesPlatform.Instance.SignOut();
        }
        
        public bool IsAuthenticated()
        {
            return PlayGamesPlatform.Instance.localUser.authenticated;
        }
        
        /// <summary>
        /// Passing this as the listener routes room progress, connect, peer and message callbacks
        /// to the methods in the region below.
        /// </summary>
        public void StartFriendsInvitation()
        {
            PlayGamesPlatform.Instance.RealTime.CreateWithInvitationScreen(MinimumOpponents, MaximumOpponents, GameVariation, this);
        }
        
        public void AcceptFriendInvite()
        {
            PlayGamesPlatform.Instance.RealTime.AcceptFromInbox(this);
        }
        // Returns the entire list of participants in the match,
        // including the local player.
        public List<Participant> GetAllPlayers()
        {
            return PlayGamesPlatform.Instance.RealTime.GetConnectedParticipants();
        }
        
        // Get the participant ID of the local user.
        public string GetMyParticipantId()
        {
            return PlayGamesPlatform.Instance.RealTime.GetSelf().ParticipantId;
        }

        /// <summary>
        /// Sends the same text to the Unity log, to the in-game ConsoleLogger, and to the lobby
        /// listener when one is set.
        /// </summary>
        private void ShowMpStatus(string message)
        {
            Debug.Log(message);
            ConsoleLogger.Instance.ShowLogText(message);
            if (LobbyListener != null)
            {
                LobbyListener.SetLobbyStatusMessage(message);
            }
        }
        
        #region RealTimeMultiplayerListener implementation

        public void OnRoomSetupProgress(float percent)
        {
            ShowMpStatus("We are " + percent + "% done with setup");
        }

        public void OnRoomConnected(bool success)
        {
            if (success) {
			ShowMpStatus("We are connected to the room!");
                // The flag is set before SetupMultiplayerGame and the listener setup, so packets
                // those steps send get past the senders' gate. Packets that arrive before
                // SetupMultiplayerGame fills GPlayNameToCommon are dropped by the receiver.
                LocalMpGameWasStarted = true;
                SetupMultiplayerGame();
                if (UpdateListener != null)
                {
                    UpdateListener.SetupMultiplayerGame();
                }
                else
                {
                    ShowMpStatus("UpdateListener is null.");
                }

                if (OnRoomConnectedAction != null)
                {
                    OnRoomConnectedAction(true);
                }
            } else {
			    ShowMpStatus("Uh-oh. Encountered some error connecting to the room.");
			    if (OnRoomConnectedAction != null)
			    {
			        OnRoomConnectedAction(false);
			    }
		    }
        }

        public void OnLeftRoom()
        {
            ShowMpStatus("We have left the room. We should probably perform some clean-up tasks.");
            // Stops the gated senders; MyParticipantId and GPlayNameToCommon are left as they are.
            LocalMpGameWasStarted = false;
        }

        /// <summary>
        /// Only reports the departure; the participant's entry stays in GPlayNameToCommon.
        /// </summary>
        public void OnParticipantLeft (Participant participant) {
		    ShowMpStatus("Player " + participant.ParticipantId + " has left.");		
	    }
        
        public void OnPeersConnected (string[] participantIds) {
		    foreach (string pid in participantIds) {
			    ShowMpStatus("Player " + pid + " has joined.");		
		    }
	    }

        public void OnPeersDisconnected (string[] participantIds) {
		    foreach (string pid in participantIds) {
			    ShowMpStatus("Player " + pid + " has left.");		
		    }
	    }
        
        public void OnRealTimeMessageReceived(bool isReliable, string senderId, byte[] data)
        {
            // Drops packets echoed back from the local player.
            if (MyParticipantId == senderId)
            {
                return;
            }
            // At least the version and type bytes are needed. Only byte 1 selects a handler, and
            // byte 0 is not read.
            if (data == null || data.Length < 2)
            {
                return;
            }
            string senderName;
            // Senders not registered by SetupMultiplayerGame are ignored. senderName is the mapped
            // value, which SetupMultiplayerGame sets equal to the participant id.
            if (senderId == null || !GPlayNameToCommon.TryGetValue(senderId, out senderName))
            {
                return;
            }
            char messageType = (char)data[1];

            // Update messages (position and rotation)
            if ((messageType == 'U') && (data.Length == UpdateMessageLength)) {
                //Player position
                float newX = System.BitConverter.ToSingle(data, 2);
                // Each float takes four bytes: offsets 2, 6 and 10 hold position and 14, 18 and 22
                // hold rotation. BitConverter decodes them in machine byte order, exactly as
                // SendMyUpdate encoded them.
                float newY = System.BitConverter.ToSingle(data, 6);
                float newZ = System.BitConverter.ToSingle(data, 10);
                //Rotation. Euler angles
                float rotationX = System.BitConverter.ToSingle(data, 14);
                float rotationY = System.BitConverter.ToSingle(data, 18);
                float rotationZ = System.BitConverter.ToSingle(data, 22);


                if (UpdateListener != null)
                {
                    UpdateListener.UpdateReceived(senderName, newX, newY, newZ, rotationX, rotationY, rotationZ);
                }
            } 
            
            // Animator messages
            else if ((messageType == 'A') && (data.Length == AnimationMessageLength)) {
                //Animation type
                int animationType = System.BitConverter.ToInt32(data, 2);
                Debug.Log("Player " + senderName + " using animation:" + animationType);

                if (UpdateListener != null)
                {
                    UpdateListener.AnimationUpdateReceived(senderName, animationType);
                }
            } 
            
            // Action messages
            else if ((messageType == 'D') && (data.Length == ActionMessageLength)) {
                //Action type
                int actionType = System.BitConverter.ToInt32(data, 2);
                // Action type sits at offset 2 and the target object id at offset 6, matching
                // SendMyActionUpdate.
                int targetObjectId = System.BitConverter.ToInt32(data, 6);
                Debug.Log("Player " + senderName + " making action:" + actionType + " on object: " + targetObjectId);
                
                if (UpdateListener != null)
                {
                    UpdateListener.ActionUpdateReceived(senderName, actionType, targetObjectId);
                }
            }
            // Host info
            else if ((messageType == 'H') && (data.Length == HostInfoMessageLength)) {
                // A host packet carries no payload, so only the exact 2-byte length is accepted.
                if (UpdateListener != null)
                {
                    UpdateListener.HostInfoReceived(senderName);
                }
            }
            
            // JsonMessages
            else if ((messageType == 'J') && (data.Length >= 6))
            {
                // Offset 2 holds the character count, and each character takes 2 bytes after the
                // 6-byte header. For a 206-byte packet the count may be at most (206 - 6) / 2 =
                // 100. Negative or larger counts are rejected before the loop can read past the
                // end.
                var len = System.BitConverter.ToInt32(data, 2);
                if (len < 0 || len > (data.Length - 6) / 2)
                {
                    return;
                }
                string encryptedMessage = string.Empty;
                
                // Rebuilds the ciphertext string one UTF-16 char at a time, reading from offset 6
                // + 2i.
                for(var i=0; i < len; i++)
                    encryptedMessage += System.BitConverter.ToChar(data, 6 + i * 2);
                

                // Uses the same key string as SendEncryptedJsonMessage; the plaintext JSON then
                // goes to JsonMessagesManager for parsing and dispatch.
                var receivedJson = AES.Decrypt(encryptedMessage, "<encryption-key>");
                
                _gameManager.DataManager.JsonMessagesManager.JsonMessageReceived(receivedJson);
            }
            
        }
        #endregion
        
        #region LocalMpEventSender
        
        /// <summary>
        /// Sent with reliable set to false, unlike host info and JSON packets, which request
        /// reliable delivery.
        /// </summary>
        public void SendMyUpdate(Vector3 position, Vector3 rotation)
        {
            if (!LocalMpGameWasStarted)
            {
                return;
            }
            
            // The shared buffer is cleared so that each packet is exactly 26 bytes, the length the
            // receiver requires for 'U'.
            _updateMessage.Clear();
            _updateMessage.Add(ProtocolVersion);
            _updateMessage.Add((byte)'U');
            _updateMessage.AddRange(BitConverter.GetBytes(position.x));
            _updateMessage.AddRange(BitConverter.GetBytes(position.y));
            _updateMessage.AddRange(BitConverter.GetBytes(position.z));
            _updateMessage.AddRange(BitConverter.GetBytes(rotation.x));
            _updateMessage.AddRange(BitConverter.GetBytes(rotation.y));
            _updateMessage.AddRange(BitConverter.GetBytes(rotation.z));
            var message = _updateMessage.ToArray();

            PlayGamesPlatform.Instance.RealTime.SendMessageToAll(false, message);
        }

        
        public void SendMyAnimationUpdate(int animationType)
        {
            if (!LocalMpGameWasStarted)
            {
                return;
            }
            
            _animationMessage.Clear();
            _animationMessage.Add(ProtocolVersion);
            _animationMessage.Add((byte)'A');
            // One 4-byte int makes the packet 6 bytes, the exact length required for 'A'.
            _animationMessage.AddRange(BitConverter.GetBytes(animationType));

            var message = _animationMessage.ToArray();

            PlayGamesPlatform.Instance.RealTime.SendMessageToAll(false, message);
        }
        
        public void SendMyActionUpdate(int actionType, int targetObjectId)
        {
            if (!LocalMpGameWasStarted)
            {
                return;
            }
            
            _actionMessage.Clear();
            _actionMessage.Add(ProtocolVersion);
            _actionMessage.Add((byte)'D');
            _actionMessage.AddRange(BitConverter.GetBytes(actionType));
            // Two 4-byte ints give the 10 bytes the receiver requires for 'D'.
            _actionMessage.AddRange(BitConverter.GetBytes(targetObjectId));
            var message = _actionMessage.ToArray();

            PlayGamesPlatform.Instance.RealTime.SendMessageToAll(false, message);
        }
        
        public void SendImHostInfo()
        {
            if (!LocalMpGameWasStarted)
            {
                return;
            }
            
            _hostInfoMessage.Clear();
            _hostInfoMessage.Add(ProtocolVersion);
            _hostInfoMessage.Add((byte)'H');
            
            var message = _hostInfoMessage.ToArray();

            // Reliable delivery is requested for the host announcement.
            PlayGamesPlatform.Instance.RealTime.SendMessageToAll(true, message);
        }
        
        /// <summary>
        /// Not gated by LocalMpGameWasStarted. The layout is the version byte, 'J', a 4-byte char
        /// count, then 2 bytes per ciphertext char. For example, a 100-char ciphertext gives 6 +
        /// 200 = 206 bytes, which passes the receiver's bound check.
        /// </summary>
        public void SendEncryptedJsonMessage(string jsonText)
        {
            var encryptedMessage = AES.Encrypt(jsonText, "<encryption-key>");

            var len = encryptedMessage.Length;
            _jsonMessage = new List<byte>(6 + len * 2);
            _jsonMessage.Add(ProtocolVersion);
            _jsonMessage.Add((byte)'J');
            _jsonMessage.AddRange(BitConverter.GetBytes(len));
            for (var i =0; i < len; i++)
            {
                // BitConverter.GetBytes on a char yields 2 bytes in machine order, matching the
                // receiver's ToChar reads.
                _jsonMessage.AddRange(BitConverter.GetBytes(encryptedMessage[i]));
            }
            
            
            var message = _jsonMessage.ToArray();

            PlayGamesPlatform.Instance.RealTime.SendMessageToAll(true, message); //true - > deliver message warranty
            
            ConsoleLogger.Instance.ShowLogText("Message Json send");
        }
        

        /// <summary>
        /// Setups the multiplayer game. Stores main user values
        /// </summary>
        public void SetupMultiplayerGame()
        {
            // The local id is cached first so the loop below can skip it and the receiver can drop
            // echoes.
            MyParticipantId = GetMyParticipantId();
            List<Participant> participants = GetAllPlayers();
            for (int i = 0; i < participants.Count; i++)
            {
                string participantId = participants[i].ParticipantId;
                if (participantId == MyParticipantId) continue;
                // Indexer assignment overwrites on repeat calls instead of throwing on a duplicate
                // key; each remote id maps to itself.
                GPlayNameToCommon[participantId] = participantId;
            }
        }

        #endregion
     
    }
}
