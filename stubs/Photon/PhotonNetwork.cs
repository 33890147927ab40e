// Stand-in for Photon PUN classic: PhotonNetwork (the master server and its rooms kept in this process for one local client), RaiseEventOptions, the hidden PhotonMono handler, IPunCallbacks and SupportLogging.
using System.Collections.Generic;
using ExitGames.Client.Photon;
using UnityEngine;

// Named by the game's callbacks for failures that never happen here.
public enum DisconnectCause
{
}

public enum EventCaching : byte
{
	DoNotCache = 0
}

public class RaiseEventOptions
{
	// Actor 0 is the room's server logic.
	public int[] TargetActors;
	public EventCaching CachingOption;
}

/// <summary>
/// The stub reads none of these fields, so the timeout and resend settings change nothing, unlike
/// PUN's peer, which applies them to its connection.
/// </summary>
public class NetworkingPeer
{
	public int DisconnectTimeout;
	public byte QuickResendAttempts;
	public int SentCountAllowance;
}

public static class PhotonNetwork
{
	public delegate void EventCallback(byte eventCode, object content, int senderId);

	enum State { Disconnected, Disconnecting, Connecting, ConnectedToMaster, Joining, Joined, Leaving }

	struct Pending
	{
		public int frame;
		public System.Action action;
	}

	static State state;
	static Room currentRoom;
	static readonly List<Room> rooms = new List<Room>();
	static readonly Queue<Pending> queue = new Queue<Pending>();
	static readonly HashSet<PhotonView> views = new HashSet<PhotonView>();
	internal static PhotonHandler handler;

	public static NetworkingPeer networkingPeer;
	public static bool autoJoinLobby;
	public static bool autoCleanUpPlayerObjects;
	public static IPunPrefabPool PrefabPool;
	public static EventCallback OnEventCall;
	// Makes the server logic of each new room; null leaves rooms without one (events for actor 0 are dropped).
	public static System.Func<Room, IRoomLogic> RoomLogicFactory;
	public static PhotonPlayer player { get; private set; }

	static PhotonNetwork()
	{
		Reset();
	}

	// Back to the start: disconnected, no rooms, no pending callbacks, no pool, no event handlers, no room logic.
	public static void Reset()
	{
		if (handler != null)
			Object.Destroy(handler.gameObject);
		handler = null;
		state = State.Disconnected;
		currentRoom = null;
		rooms.Clear();
		queue.Clear();
		views.Clear();
		networkingPeer = new NetworkingPeer();
		autoJoinLobby = true;
		autoCleanUpPlayerObjects = true;
		PrefabPool = null;
		OnEventCall = null;
		RoomLogicFactory = null;
		player = new PhotonPlayer();
	}

	public static bool connected { get { return state >= State.ConnectedToMaster; } }
	public static bool connectedAndReady { get { return state == State.ConnectedToMaster || state == State.Joined; } }
	public static bool inRoom { get { return state == State.Joined; } }
	public static Room room { get { return currentRoom; } }
	public static bool isMasterClient { get { return currentRoom != null && currentRoom.masterClientId == player.ID; } }

	public static string playerName
	{
		get { return player.NickName; }
		set { player.NickName = value; }
	}

	// Milliseconds of the engine's clock (realtimeSinceStartup), shared with the rooms' server logic.
	public static int ServerTimestamp { get { return (int)(Time.realtimeSinceStartup * 1000d); } }
	public static double time { get { return (uint)ServerTimestamp / 1000d; } }

	/// <summary>
	/// A fixed 20 ms here; PUN reports the measured round trip to the server.
	/// </summary>
	public static int GetPing()
	{
		return 20;
	}

	/// <summary>
	/// Does nothing here, since ServerTimestamp is the local clock; PUN asks the server for its
	/// time.
	/// </summary>
	public static void FetchServerTimestamp()
	{
	}

	/// <summary>
	/// gameVersion is ignored and no server is contacted; PUN reads its server settings and
	/// connects with that version.
	/// </summary>
	public static bool ConnectUsingSettings(string gameVersion)
	{
		if (state != State.Disconnected)
		{
			Debug.LogWarning("ConnectUsingSettings() failed. Can only connect while in state 'Disconnected'. Current state: " + state);
			return false;
		}
		state = State.Connecting;
		Enqueue(delegate
		{
			if (state != State.Connecting)
				return;
			SendCallback("OnConnectedToPhoton");
			state = State.ConnectedToMaster;
			SendCallback(autoJoinLobby ? "OnJoinedLobby" : "OnConnectedToMaster");
		});
		return true;
	}

	public static void Disconnect()
	{
		if (state == State.Disconnected || state == State.Disconnecting)
			return;
		state = State.Disconnecting;
		Enqueue(delegate
		{
			if (currentRoom != null)
				LeaveNow();
			state = State.Disconnected;
			SendCallback("OnDisconnectedFromPhoton");
		});
	}

	public static bool JoinRandomRoom(Hashtable expectedCustomRoomProperties, byte expectedMaxPlayers)
	{
		if (!CanMatch("JoinRandomRoom"))
			return false;
		state = State.Joining;
		Enqueue(delegate
		{
			if (state != State.Joining)
				return;
			Room found = rooms.Find(r => r.Matches(expectedCustomRoomProperties, expectedMaxPlayers));
			if (found != null)
			{
				JoinNow(found, false);
				return;
			}
			state = State.ConnectedToMaster;
			SendCallback("OnPhotonRandomJoinFailed", new object[] { (short)32760, "No match found" });
		});
		return true;
	}

	/// <summary>
	/// typedLobby is ignored; every room lives in the one in-process list.
	/// </summary>
	public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
	{
		if (!CanMatch("CreateRoom"))
			return false;
		state = State.Joining;
		Enqueue(delegate
		{
			if (state != State.Joining)
				return;
			string name = roomName ?? System.Guid.NewGuid().ToString();
			if (rooms.Exists(r => r.Name == name))
			{
				state = State.ConnectedToMaster;
				SendCallback("OnPhotonCreateRoomFailed", new object[] { (short)32766, "A game with the specified id already exist." });
				return;
			}
			Room created = new Room(name, roomOptions ?? new RoomOptions());
			rooms.Add(created);
			if (RoomLogicFactory != null)
				created.logic = RoomLogicFactory(created);
			JoinNow(created, true);
		});
		return true;
	}

	public static bool LeaveRoom()
	{
		if (state != State.Joined)
		{
			Debug.LogWarning("PhotonNetwork.LeaveRoom() called, while not in a room. Current state: " + state);
			return false;
		}
		state = State.Leaving;
		Enqueue(delegate
		{
			if (currentRoom != null)
				LeaveNow();
			if (state != State.Leaving)
				return;
			// Back on the master server, which reports itself on a later frame.
			state = State.ConnectedToMaster;
			Enqueue(delegate
			{
				if (state == State.ConnectedToMaster)
					SendCallback(autoJoinLobby ? "OnJoinedLobby" : "OnConnectedToMaster");
			});
		});
		return true;
	}

	static bool CanMatch(string operation)
	{
		if (state == State.ConnectedToMaster)
			return true;
		Debug.LogError(operation + " failed. Client is not on Master Server or not yet ready to call operations. Wait for callback: OnJoinedLobby or OnConnectedToMaster.");
		return false;
	}

	static void JoinNow(Room target, bool created)
	{
		player.ID = target.nextActorId++;
		target.players.Add(player);
		if (target.masterClientId == 0)
			target.masterClientId = player.ID;
		currentRoom = target;
		state = State.Joined;
		if (target.logic != null)
			target.logic.PlayerJoined(player);
		if (created)
			SendCallback("OnCreatedRoom");
		SendCallback("OnJoinedRoom");
	}

	static void LeaveNow()
	{
		Room left = currentRoom;
		left.players.Remove(player);
		if (left.masterClientId == player.ID)
			left.masterClientId = 0;
		if (left.players.Count == 0)
			left.emptySince = ServerTimestamp;
		if (left.logic != null)
			left.logic.PlayerLeft(player);
		currentRoom = null;
		player.ID = -1;
		if (autoCleanUpPlayerObjects)
			foreach (PhotonView view in new List<PhotonView>(views))
				Destroy(view.gameObject);
		SendCallback("OnLeftRoom");
	}

	// Instantiates through PrefabPool when set, else from Resources; the object gets a PhotonView
	// owned by the local player and then OnPhotonInstantiate.
	public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group)
	{
		return Instantiate(prefabName, position, rotation, group, null);
	}

	/// <summary>
	/// group is ignored and the object gets no view ID, only ownerId and instantiationData.
	/// </summary>
	public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group, object[] data)
	{
		if (!inRoom)
		{
			Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Client should be in a room. Current state: " + state);
			return null;
		}
		GameObject go;
		if (PrefabPool != null)
			go = PrefabPool.Instantiate(prefabName, position, rotation);
		else
		{
			GameObject prefab = Resources.Load<GameObject>(prefabName);
			if (prefab == null)
			{
				Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Verify the Prefab is in a Resources folder (and not in a subfolder)");
				return null;
			}
			go = Object.Instantiate(prefab, position, rotation);
		}
		// A prefab without a PhotonView gets one added here, where PUN logs an error and returns
		// null.
		PhotonView view = go.GetComponent<PhotonView>() ?? go.AddComponent<PhotonView>();
		view.ownerId = player.ID;
		view.instantiationData = data;
		views.Add(view);
		if (!go.activeSelf)
			go.SetActive(true);
		go.SendMessage("OnPhotonInstantiate", new PhotonMessageInfo(), SendMessageOptions.DontRequireReceiver);
		return go;
	}

	/// <summary>
	/// Any object is destroyed here with no ownership check, unlike PUN, which logs an error for an
	/// object the client neither owns nor controls as master client.
	/// </summary>
	public static void Destroy(GameObject targetGo)
	{
		PhotonView view = targetGo.GetComponent<PhotonView>();
		if (view != null)
			Unregister(view);
		if (PrefabPool != null)
			PrefabPool.Destroy(targetGo);
		else
			Object.Destroy(targetGo);
	}

	internal static void Unregister(PhotonView view)
	{
		views.Remove(view);
	}

	// Goes to the target actors: actor 0 is the room's server logic, and this client gets the event
	// back when it is among them.
	public static bool RaiseEvent(byte eventCode, object eventContent, bool sendReliable, RaiseEventOptions options)
	{
		if (!inRoom)
		{
			Debug.LogWarning("RaiseEvent() failed. Your event is not being sent! Check if your are in a Room and the eventCode: " + eventCode);
			return false;
		}
		Room target = currentRoom;
		int senderId = player.ID;
		// Only TargetActors chooses the receivers here, so it must be set; sendReliable and
		// CachingOption are ignored, and PUN's Receivers groups do not exist.
		if (target.logic != null && System.Array.IndexOf(options.TargetActors, 0) >= 0)
			Enqueue(delegate { target.logic.EventReceived(senderId, eventCode, eventContent); });
		if (System.Array.IndexOf(options.TargetActors, senderId) >= 0)
			Enqueue(delegate
			{
				if (currentRoom == target)
					DeliverEvent(eventCode, eventContent, senderId);
			});
		return true;
	}

	internal static void DeliverEvent(byte eventCode, object content, int senderId)
	{
		if (OnEventCall != null)
			OnEventCall(eventCode, content, senderId);
	}

	internal static PhotonPlayer FindPlayer(int id)
	{
		return currentRoom != null ? currentRoom.players.Find(p => p.ID == id) : null;
	}

	// Calls the method by name on every active GameObject, as PUN does through SendMessage.
	internal static void SendCallback(string methodName, object parameter = null)
	{
		var targets = new HashSet<GameObject>();
		foreach (MonoBehaviour behaviour in Object.FindObjectsOfType<MonoBehaviour>())
			targets.Add(behaviour.gameObject);
		foreach (GameObject go in targets)
			go.SendMessage(methodName, parameter, SendMessageOptions.DontRequireReceiver);
	}

	// Runs the action on a later frame, from the hidden handler's Update.
	internal static void Enqueue(System.Action action)
	{
		if (handler == null)
		{
			GameObject go = new GameObject("PhotonMono");
			Object.DontDestroyOnLoad(go);
			handler = go.AddComponent<PhotonHandler>();
		}
		queue.Enqueue(new Pending { frame = Time.frameCount, action = action });
	}

	internal static void Tick()
	{
		while (queue.Count > 0 && queue.Peek().frame < Time.frameCount)
			queue.Dequeue().action();
		foreach (Room r in rooms.ToArray())
		{
			if (r.logic != null)
				r.logic.Update();
			if (r.players.Count == 0 && ServerTimestamp - r.emptySince >= r.emptyRoomTtl)
				rooms.Remove(r);
		}
	}
}

// PUN's hidden "PhotonMono" object: delivers what the network would, once per frame.
class PhotonHandler : MonoBehaviour
{
	void Update()
	{
		if (PhotonNetwork.handler == this)
			PhotonNetwork.Tick();
	}
}

// The callbacks are found by name on any MonoBehaviour (SendCallback), so the interface names none.
public interface IPunCallbacks
{
}

/// <summary>
/// LogTrafficStats has no effect here; PUN's SupportLogging uses it to log traffic statistics.
/// </summary>
public class SupportLogging : MonoBehaviour
{
	public bool LogTrafficStats;
}
