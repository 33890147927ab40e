/*
 * Wraps Photon PUN networking for matchmaking. It connects to the master server, joins a random
 * room that matches given properties or creates one when none fits, and closes rooms that are
 * tutorial, stale or stuck. Init must come before InitializeConnection so that OnConnectedToMaster
 * can run the stored callback once. Photon callbacks arrive through IPunCallbacks, and most are
 * re-raised as plain events for other code. The prefab pool installed at spawn serves network
 * instantiation and is cleared whenever a room is left.
 */
using ExitGames.Client.Photon;
using System;
using System.Collections;
using System.Collections.Generic;
using Warship.Runtime.Data.Map;
using UnityEngine;
using UnityEngine.Networking;

namespace DrataVia
{
	public class P2PNet : BaseObj, IPunCallbacks
	{
		public event EventHandler ConnectToMaster;
		public event EventHandler LeftRoom;
		public event EventHandler FailedToConnectToPhoton;
		public event EventHandler ConnectionFail;
		public event EventHandler DisconnectedFromPhoton;
		public event EventHandler PhotonPlayerDisconnected;

		public bool IsMaster { get { return PhotonNetwork.isMasterClient; } }

		/// <summary>
		/// One-shot callback set by Init and consumed on the first master connection.
		/// </summary>
		private Action initCallback;
		private PhotonPrefabPool pool;
		/// <summary>
		/// Time.time when the last room was joined; CheckRoomAndCloseIfStuck measures the time in
		/// the room from this value.
		/// </summary>
		private double startBattleTime = 0;
		/// <summary>
		/// Seconds a client must have been in a room before the stuck check may close it.
		/// </summary>
		private const int offsetTimeBattle = 50;

		public P2PNet() { }

		protected override void OnSpawn()
		{
			// Installing the pool routes PhotonNetwork.Instantiate calls, such as the MatchEvent
			// and Ship objects, through it.
			pool = Boot.Create<PhotonPrefabPool>();
			PhotonNetwork.PrefabPool = pool;
		}

		public void SetPlayerName(string name) { PhotonNetwork.playerName = name; }

		public bool RaiseEvent(byte eventCode, object eventContent, bool sendReliable, RaiseEventOptions options)
		{
			return PhotonNetwork.RaiseEvent(eventCode, eventContent, true, new RaiseEventOptions
			{
				TargetActors = new int[1],
				CachingOption = EventCaching.DoNotCache
			});
		}

		public void Init(Action _callback)
		{
			initCallback = _callback;
			// With both flags off, connecting stops at the master server without joining a lobby,
			// and objects a player instantiated stay in the room after that player leaves.
			PhotonNetwork.autoJoinLobby = false;
			PhotonNetwork.autoCleanUpPlayerObjects = false;
			Debug.LogFormat("Starting Photon");
		}

		public void OnConnectedToMaster()
		{
			PhotonNetwork.FetchServerTimestamp();
			// The callback is cleared before it runs, so a later reconnect to master raises
			// ConnectToMaster without calling it again.
			var a = initCallback;
			initCallback = null;
			if (a != null)
				a();
			EventHandlerExtensions.SafeRaise(ConnectToMaster, this, EventArgs.Empty);
		}


		/// <summary>
		/// Builds the player properties that Player.ReadProps reads back under the same keys on
		/// every copy of this player. Each premium flag is true only when the installed weapon
		/// matches a fixed id.
		/// </summary>
		public ExitGames.Client.Photon.Hashtable CreatePlayerProps(string profileToken)
		{
			var stateShip = App.Backend.GetCurrentPlayerShip();

			ExitGames.Client.Photon.Hashtable _propsToSet = new ExitGames.Client.Photon.Hashtable();
			_propsToSet.Add("Profile", profileToken);
			_propsToSet.Add("ship", App.Backend.CurrentShip);
			_propsToSet.Add("level", App.Backend.PlayerLevel);
			_propsToSet.Add("main_prem", stateShip.Main.Installed == "ft42");
			_propsToSet.Add("sup_prem", stateShip.Support.Installed == "ft14");
			_propsToSet.Add("ship_flag", (int)BackendEx.GetShipFlag(App.Backend.CurrentShip));
			_propsToSet.Add("ship_sails", (int)BackendEx.GetShipSkin(App.Backend.CurrentShip));
			return _propsToSet;
		}


		/// <summary>
		/// Entry point for matchmaking. If no open room matches the properties and size, Photon
		/// calls OnPhotonRandomJoinFailed, which creates a room instead.
		/// </summary>
		public void JoinRandomRoom(ExitGames.Client.Photon.Hashtable hashTable, byte maxPlayers)
		{
			PhotonNetwork.JoinRandomRoom(hashTable, maxPlayers);
		}

		public void OnPhotonRandomJoinFailed(object[] codeAndMsg)
		{
			Debug.Log("Creating Room");

			CreateRoom();
		}

		private void CreateRoom()
		{
			ExitGames.Client.Photon.Hashtable props = App.Match.GetNewRoomProps();

			BattleModeData data = App.Match.GetSelectedBattleModeDataByMode();
			props["MaxPlayers"] = data.MaxPlayers;

			RoomOptions options = new RoomOptions();
			options.MaxPlayers = (byte)data.MaxPlayers;
			options.CustomRoomPropertiesForLobby = RoomProps.LobbyFields;
			options.CustomRoomProperties = props;
			// Both TTL values are in milliseconds, so an empty room closes after 10 ms and a
			// dropped player's slot is kept for 100 ms.
			options.EmptyRoomTtl = 10;
			options.PlayerTtl = 100;

			PhotonNetwork.CreateRoom(null, options, null);
		}



		#region IPunCallbacks
		/// <summary>
		/// Runs only on the client that created the room. Tutorial rooms are hidden and closed so
		/// that no random join lands in them. Stale rooms are closed and left. Otherwise the
		/// creator instantiates the shared MatchEvent object.
		/// </summary>
		public void OnCreatedRoom()
		{
			bool isTutorRoom = false;
			if (PhotonNetwork.room != null)
			{
				isTutorRoom = PhotonNetwork.room.CustomProperties.ContainsKey("tutorial");
				if (isTutorRoom)
				{
					PhotonNetwork.room.IsVisible = false;
					PhotonNetwork.room.IsOpen = false;
					Debug.Log("<color=red><b>TUTOR ROOM!!!!</b></color>");
				}
			}

			if (IsRoomAddled())
			{
				Debug.LogError("Error Room Addled!");
				if (PhotonNetwork.room != null)
				{
					PhotonNetwork.room.IsVisible = false;
					PhotonNetwork.room.IsOpen = false;
				}
				App.BattleFinalizer.LeaveRoom();
				return;
			}

			CreateMatchEvent();
		}

		/// <summary>
		/// A room counts as stale when the current timestamp minus its "t" property is at least
		/// 120. For example, t 1000 and now 1120 gives 120, so the room is stale. A room without
		/// "t" is never stale.
		/// </summary>
		bool IsRoomAddled()
		{
			RoomProps props = RoomProps.FromHashtable(PhotonNetwork.room.CustomProperties);
			Warship.Models.Data.Awards.WarshipBattleModeData mode = App.Backend.Modes[(int)props.mode];

			int now = Common.Models.Data.TimeUtils.GetUnixTimeStamp();
			if (PhotonNetwork.room.CustomProperties.ContainsKey("t"))
			{
				int time = (int)PhotonNetwork.room.CustomProperties["t"];
				return now - time >= 120;
			}
			return false;
		}

		public void OnJoinedRoom()
		{
			Debug.Log("Joined Room \"" + PhotonNetwork.room.Name + "\"");
			startBattleTime = Time.time;
			// The check runs 60 seconds after joining, by which point the 50-second offset has
			// already passed.
			Invoke("CheckRoomAndCloseIfStuck", 60);
		}

		public void OnLeftRoom()
		{
			Debug.Log(" ************** Photon Left Room ************  ");
			// Clears pooled instances so the next room starts with none.
			pool.Clear();

			EventHandlerExtensions.SafeRaise(LeftRoom, this, EventArgs.Empty);
		}

		public void OnFailedToConnectToPhoton(DisconnectCause cause)
		{
			Debug.LogFormat("Failed To Connect To Photon \"{0}\" Connecting again...", cause);
			EventHandlerExtensions.SafeRaise(FailedToConnectToPhoton, this, EventArgs.Empty);
		}

		public void OnConnectionFail(DisconnectCause cause)
		{
			Debug.Log("Photon Connection Failed " + cause);
			EventHandlerExtensions.SafeRaise(ConnectionFail, this, EventArgs.Empty);
		}

		public void OnDisconnectedFromPhoton()
		{
			Debug.Log("Disconnected From Photon!");
			EventHandlerExtensions.SafeRaise(DisconnectedFromPhoton, this, EventArgs.Empty);
		}

		public void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
		{
			Debug.Log("OnPhotonPlayerDisconnected .. ");
			EventHandlerExtensions.SafeRaise(PhotonPlayerDisconnected, this, EventArgs.Empty);
		}

		public void InitializeConnection()
		{
			Debug.Log("Connect >>>> ");
			// Passes the application version as the Photon game version, so only clients of the
			// same build meet.
			PhotonNetwork.ConnectUsingSettings(Application.version);
		}

		public void OnPhotonMaxCccuReached()
		{
			Debug.LogError("Photon Max Cccu Reached");
		}

		public void OnConnectedToPhoton()
		{
			Debug.Log("Connected To Photon");
		}

		public void OnJoinedLobby()
		{
			Debug.Log("Photon Joined Lobby");
		}

		public void OnLeftLobby()
		{
			Debug.Log("Photon Left Lobby");
		}

		public void OnPhotonCreateRoomFailed(object[] codeAndMsg)
		{
			Debug.LogError("Photon Create Room Failed " + codeAndMsg[0] + " " + codeAndMsg[1]);
		}

		public void OnPhotonJoinRoomFailed(object[] codeAndMsg)
		{
			Debug.LogWarning("Photon Join Room Failed " + codeAndMsg[0] + " " + codeAndMsg[1]);
			// Retries half a second later through the random-join-failed path, which creates a new
			// room.
			Boot.WaitTime(0.5f, () =>
			{
				OnPhotonRandomJoinFailed(codeAndMsg);
			});
		}

		/// <summary>
		/// Only the master client closes and hides a room, and only after at least 50 seconds in
		/// it. When the tutorial waiting screen is active, ExitFromStuckRoom is also raised.
		/// </summary>
		void CheckRoomAndCloseIfStuck()
		{
			if (!PhotonNetwork.inRoom)
				return;

			if (Time.time < startBattleTime + offsetTimeBattle)
				return;

			if (PhotonNetwork.isMasterClient)
			{
				if (PhotonNetwork.room.IsOpen || PhotonNetwork.room.IsVisible)
				{
					PhotonNetwork.room.IsOpen = false;
					PhotonNetwork.room.IsVisible = false;
					if (App.UI.WaitTutor.gameObject.activeInHierarchy)
					{
						App.EventsManager.Raise(EventLogic.ExitFromStuckRoom);
					}
					Debug.Log("Room closed and Invisibility");
				}
			}
		}

		public void OnMasterClientSwitched(PhotonPlayer newMasterClient)
		{
			// A new master re-runs the check at once; within the first 50 seconds in the room it
			// returns without changing anything.
			CheckRoomAndCloseIfStuck();
		}

		public void OnPhotonPlayerConnected(PhotonPlayer newPlayer)
		{
			Debug.Log("Photon Player Connected " + newPlayer.NickName);
		}

		/// <summary>
		/// Any change in a player's activity closes the room to new joins and hides it.
		/// </summary>
		public void OnPhotonPlayerActivityChanged(PhotonPlayer otherPlayer)
		{
			PhotonNetwork.room.IsOpen = false;
			PhotonNetwork.room.IsVisible = false;
		}

		public void OnPhotonPlayerPropertiesChanged(object[] playerAndUpdatedProps)
		{
		}
		#endregion

		public void OnPhotonInstantiate(PhotonMessageInfo info)
		{
		}

		public void OnReceivedRoomListUpdate()
		{
		}

		public void OnLobbyStatisticsUpdate()
		{
		}

		public void OnUpdatedFriendList()
		{
		}

		public void OnPhotonCustomRoomPropertiesChanged(ExitGames.Client.Photon.Hashtable propertiesThatChanged)
		{
		}

		public void OnOwnershipRequest(object[] viewAndPlayer)
		{
		}

		public void OnOwnershipTransfered(object[] viewAndPlayers)
		{
		}

		public void OnCustomAuthenticationFailed(string debugMessage)
		{
		}
		public void OnCustomAuthenticationResponse(Dictionary<string, object> data)
		{
		}
		public void OnWebRpcResponse(OperationResponse response)
		{
		}

		/// <summary>
		/// Returns false when not connected and ready, and true only when ping exceeds 500 ms. For
		/// example, 620 ms counts as an error and 500 ms does not.
		/// </summary>
		public bool HasConnectionError()
		{
			if (!PhotonNetwork.connectedAndReady)
				return false;

			int lag = GetPing();
			return lag > 500;
		}

		public int GetPing()
		{
			return PhotonNetwork.GetPing();
		}

		public void Disconnect()
		{
			if (PhotonNetwork.connected)
				PhotonNetwork.Disconnect();
		}

		void CreateMatchEvent()
		{
			PhotonNetwork.Instantiate("MatchEvent", Vector3.zero, Quaternion.identity, 0);
		}

		public void CreateRoomTutorial(int maxPlayers = -1)
		{
			ExitGames.Client.Photon.Hashtable props = App.Match.GetNewRoomProps();

			BattleModeData data = App.Match.GetSelectedBattleModeDataByMode();
			// A negative maxPlayers, the default, uses the tutorial handler's cap for the room
			// property. The room's own limit below still comes from the selected battle mode.
			props["MaxPlayers"] = maxPlayers < 0 ? App.TutorialHandler.MaxPlayers : maxPlayers;
			if (App.TutorialHandler.IsActive)
			{
				// The "tutorial" key is what makes OnCreatedRoom hide and close the room.
				props["tutorial"] = 10;
				props["GatheringTime"] = 10;
				props["LoadingTime"] = 10;
				props["StartTime"] = 5;
				props["MatchTime"] = 3600;
			}

			// Overwrites the mode property with 2 whatever mode was selected.
			props["mode"] = 2;
			RoomOptions options = new RoomOptions();
			options.MaxPlayers = (byte)data.MaxPlayers;
			options.CustomRoomPropertiesForLobby = RoomProps.LobbyFields;
			options.CustomRoomProperties = props;
			options.EmptyRoomTtl = 10;
			options.PlayerTtl = 100;

			PhotonNetwork.CreateRoom(null, options, null);
		}
	}
}
