using System;

/// <summary>
/// Type of lobby determines how matchmaking is done when you join a random room.
/// </summary>
/// <remarks>
/// Use Custom lobby for finer-tuned filtering of rooms by custom properties and SQL syntax.
/// While Default Lobby matchmaking is limited to lookups based on exact match of game properties. But it's also
/// faster and more robust.
/// </remarks>
public enum LobbyType : byte
{
    /// <summary>This lobby is used unless another is defined by game or JoinRandom op.</summary>
    Default = 0,

    /// <summary>
    /// Value 1 is unused. Values are bytes sent to the Photon server, so they must stay fixed.
    /// </summary>
    SqlLobby = 2,

    /// <summary>
    /// This lobby type lists rooms like Default but uses a search index for randomized matchmaking.
    /// </summary>
    AsyncRandomLobby = 3
}


/// <summary>
/// Server to connect to (used in <see cref="PhotonNetwork.server"/>.
/// </summary>
public enum ServerConnection
{
    /// <summary>The master server for applications.</summary>
    MasterServer,

    /// <summary>A game server for actual gameplay.</summary>
    GameServer,

    /// <summary>
    /// The name server directs clients to the master server of a region.
    /// </summary>
    NameServer
}


/// <summary>
/// Level of severity for debug messages received in OnStatusChanged for error and warnings.
/// </summary>
public enum PhotonLogLevel
{
    /// <summary>Only critical errors and warnings are sent to the implementation's OnStatusChanged.</summary>
    ErrorsOnly = 0,

    /// <summary>Information about state changes is also sent to client code.</summary>
    Informational = 1,

    /// <summary>All events are sent in case you want an overview of the client's work.</summary>
    Full = 2
}

/// <summary>
/// Fixed keeps the creator as owner. Takeover lets any client take ownership. Request asks the
/// current owner to hand it over.
/// </summary>
public enum OwnershipOption
{
    Fixed,

    Takeover,

    Request,
}


#region Reference implementation

/// <summary>Affects joining rooms with JoinRoom and JoinOrCreateRoom. Other operations (e.g. JoinRandomRoom) will only join rooms that are not full.</summary>
public enum JoinMode : byte
{
    /// <summary>Joins the room unless it's full or closed. Others can join. JoinRandom joins rooms that are not full.</summary>
    Default,

    /// <summary>Joins or creates a room (if it does not exist). </summary>
    CreateIfNotExists,

    /// <summary>
    /// Joins the room, or rejoins it as the same actor if this client was in it before.
    /// </summary>
    JoinOrRejoin,

    /// <summary>
    /// Only rejoins a room this client was already in, and fails otherwise.
    /// </summary>
    RejoinOnly
}

/// <summary>Enum of join types to simplify logic for automatically re-joining a room.</summary>
internal enum JoinType
{
    CreateRoom,
    JoinRoom,
    JoinRandomRoom,
    JoinOrCreateRoom
}

/// <summary>
/// Enum for receiver groups (Rpcs and Raise Event).
/// </summary>
public enum ReceiverGroup : byte
{
    /// <summary>Receivers are all the other players in a room but not the sender (same as Broadcast in older versions).</summary>
    Others = 0,

    /// <summary>
    /// Everyone in the room, including the sender.
    /// </summary>
    All = 1,

    /// <summary>
    /// Only the current master client receives it.
    /// </summary>
    MasterClient = 2,
}


/// <summary>
/// Byte values are sent to the server, so keep them fixed.
/// </summary>
public enum MatchmakingMode : byte
{
    /// <summary>Fills up rooms (oldest first) to ensure players collide.</summary>
    FillRoom = 0,

    /// <summary>Distributes players across available rooms sequentially but takes filter into account. Without filter, rooms get players evenly distributed.</summary>
    SerialMatching = 1,

    /// <summary>Joins a (fully) random room. Expected properties must match but aside from this, any available room might be selected.</summary>
    RandomMatching = 2,
}

/// <summary>
/// Per-Player or Room Custom Property namespace selection flags
/// </summary>
[Flags]
public enum PropertyTypeFlag : byte
{
    /// <summary>No property type is specified. This is interpreted as both Game and Actor by the client.</summary>
    None = 0x00,
    /// <summary>Properties associated with the game (scope: room).</summary>
    Game = 0x01,
    /// <summary>Properties associated with the actor/player (scope: actor/player).</summary>
    Actor = 0x02,
    /// <summary>Properties associated with the Game and the actor/player (scope: room and actor/player).</summary>
    GameAndActor = Game | Actor
}

#endregion

/// <summary>
/// Defines when to send PhotonView's serialization updates.
/// </summary>
public enum ViewSynchronization
{
    /// <summary>The PhotonView does not send anything (but still allows RPCs).</summary>
    Off,

    /// <summary>Updates are sent at a fixed rate, potentially collecting multiple modifications into one package (which minimizes overhead).</summary>
    ReliableDeltaCompressed,

    /// <summary>
    /// Sends at the set rate even when nothing changed, and lost packets are not resent.
    /// </summary>
    Unreliable,

    /// <summary>
    /// Like Unreliable, but skips sending while the observed values stay unchanged.
    /// </summary>
    UnreliableOnChange,
}

/// <summary>
/// Defines which interna Rigidbody fields get serialized for PhotonRigidbodyView's OnPhotonSerializeView() calls.
/// </summary>
public enum OnSerializeRigidBody
{
    /// <summary>
    /// Angular velocity is left out.
    /// </summary>
    OnlyVelocity,

    OnlyAngularVelocity,

    /// <summary>
    /// Both velocity and angular velocity.
    /// </summary>
    All
}

/// <summary>
/// Defines which transform fields get serialized for PhotonTransformView's OnPhotonSerializeView() calls.
/// </summary>
public enum OnSerializeTransform
{
    OnlyPosition,

    OnlyRotation,

    OnlyScale,

    /// <summary>
    /// Scale is left out.
    /// </summary>
    PositionAndRotation,

    /// <summary>
    /// Position, rotation and scale.
    /// </summary>
    All
}
