// Stand-in for Photon PUN classic: Room, PhotonPlayer, RoomOptions, TypedLobby and the room's server logic (IRoomLogic), kept in this process.
using System.Collections.Generic;
using ExitGames.Client.Photon;

// The server logic of a room (a Photon server plug-in here in process). PhotonNetwork.RoomLogicFactory
// makes one for each new room; the logic answers through Room.SendEvent.
public interface IRoomLogic
{
	// The player is in the room, with its actor ID and custom properties set.
	void PlayerJoined(PhotonPlayer player);

	void PlayerLeft(PhotonPlayer player);

	// An event a client raised for actor 0.
	void EventReceived(int senderId, byte eventCode, object content);

	// Once per frame while the room exists.
	void Update();
}

public class Room
{
	internal readonly List<PhotonPlayer> players = new List<PhotonPlayer>();
	internal readonly string[] lobbyProperties;
	internal readonly byte maxPlayers;
	internal readonly int emptyRoomTtl;
	internal int emptySince;
	internal int nextActorId = 1;
	internal int masterClientId;
	internal IRoomLogic logic;

	internal Room(string name, RoomOptions options)
	{
		Name = name;
		IsOpen = true;
		IsVisible = true;
		CustomProperties = new Hashtable();
		CustomProperties.Merge(options.CustomRoomProperties);
		lobbyProperties = options.CustomRoomPropertiesForLobby ?? new string[0];
		maxPlayers = options.MaxPlayers;
		emptyRoomTtl = options.EmptyRoomTtl;
	}

	public string Name { get; private set; }
	public bool IsOpen { get; set; }
	public bool IsVisible { get; set; }
	public Hashtable CustomProperties { get; private set; }

	// Sends an event from the room's server (sender 0) to the given actors, or to all of them when
	// targetActors is null. It reaches PhotonNetwork.OnEventCall on a later frame.
	public void SendEvent(byte eventCode, object content, int[] targetActors = null)
	{
		PhotonNetwork.Enqueue(delegate
		{
			if (PhotonNetwork.room == this && (targetActors == null || System.Array.IndexOf(targetActors, PhotonNetwork.player.ID) >= 0))
				PhotonNetwork.DeliverEvent(eventCode, content, 0);
		});
	}

	// Open, visible, not full, with MaxPlayers and every expected lobby property as asked.
	internal bool Matches(Hashtable expected, byte expectedMaxPlayers)
	{
		if (!IsOpen || !IsVisible || (maxPlayers > 0 && players.Count >= maxPlayers))
			return false;
		if (expectedMaxPlayers > 0 && expectedMaxPlayers != maxPlayers)
			return false;
		if (expected != null)
			foreach (KeyValuePair<object, object> pair in expected)
				if (System.Array.IndexOf(lobbyProperties, pair.Key as string) < 0 || !Equals(CustomProperties[pair.Key], pair.Value))
					return false;
		return true;
	}
}

public class PhotonPlayer
{
	public PhotonPlayer()
	{
		ID = -1;
		NickName = "";
		CustomProperties = new Hashtable();
	}

	// The actor number in the current room, -1 outside a room.
	public int ID { get; internal set; }
	public string NickName { get; set; }
	public Hashtable CustomProperties { get; private set; }

	// Merges at once; in a room, OnPhotonPlayerPropertiesChanged follows on a later frame.
	public void SetCustomProperties(Hashtable propertiesToSet, Hashtable expectedValues = null, bool webForward = false)
	{
		CustomProperties.Merge(propertiesToSet);
		if (PhotonNetwork.inRoom)
			PhotonNetwork.Enqueue(delegate { PhotonNetwork.SendCallback("OnPhotonPlayerPropertiesChanged", new object[] { this, propertiesToSet }); });
	}
}

public class RoomOptions
{
	public byte MaxPlayers;
	public Hashtable CustomRoomProperties;
	public string[] CustomRoomPropertiesForLobby;
	// Milliseconds an empty room is kept.
	public int EmptyRoomTtl;
	public int PlayerTtl;
}

public class TypedLobby
{
}
