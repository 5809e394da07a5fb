// Stand-in for the network plug-in (Photon PUN, classic API) and its game server; not the real PUN.
// One client per process against an in-process stand-in of the server that holds the rooms; what is
// meant for other clients is kept in StandIns.Host.SentRpcs, and the host plays the other clients.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using StandIns;

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute { }

/// <summary>
/// PUN also has Others, AllBuffered, AllViaServer and AllBufferedViaServer; only these three exist
/// here.
/// </summary>
public enum PhotonTargets { All, MasterClient, OthersBuffered }

public enum LobbyType : byte { Default = 0 }

public class TypedLobby
{
    public string Name;
    public TypedLobby() : this("", LobbyType.Default) { }
    public TypedLobby(string name, LobbyType type) { Name = name ?? ""; }
}

public class PhotonPlayer
{
    public readonly int ID;
    public PhotonPlayer(int actorID) { ID = actorID; }
    public override string ToString() => "#" + ID;
}

public class RoomOptions
{
    public bool isOpen = true, isVisible = true;
    public byte maxPlayers;
}

public class RoomInfo
{
    internal readonly List<PhotonPlayer> players = new List<PhotonPlayer>();
    internal string lobbyName = "";
    internal int nextActor = 1, masterID;
    public string name { get; internal set; }
    public byte maxPlayers { get; internal set; }
    public bool open { get; set; } = true;
    public bool visible { get; set; } = true;
    public int playerCount => players.Count;
}

public class Room : RoomInfo { }

public struct PhotonMessageInfo { }

public class PhotonStream
{
    readonly List<object> data;
    int next;
    public bool isWriting { get; }
    public PhotonStream(bool write, object[] incomingData) { isWriting = write; data = incomingData?.ToList() ?? new List<object>(); }
    public void SendNext(object value) => data.Add(value);
    public object ReceiveNext() => data[next++];
    public object[] ToArray() => data.ToArray();
    public void Serialize(ref bool value) => Serialize<bool>(ref value);
    public void Serialize(ref int value) => Serialize<int>(ref value);
    public void Serialize(ref float value) => Serialize<float>(ref value);
    public void Serialize(ref Vector3 value) => Serialize<Vector3>(ref value);
    public void Serialize(ref Quaternion value) => Serialize<Quaternion>(ref value);
    void Serialize<T>(ref T value) { if (isWriting) SendNext(value); else value = (T)ReceiveNext(); }
}

public class PhotonView : MonoBehaviour
{
    public int viewID;
    public int ownerId;
    public bool isSceneView => ownerId == 0;
    public PhotonPlayer owner => PhotonNetwork.Find(ownerId);
    public bool isMine => isSceneView ? PhotonNetwork.isMasterClient : ownerId == PhotonNetwork.player.ID;

    /// <summary>
    /// A view with ID 0 gets the next scene number at Awake here; in PUN a scene view's ID is set
    /// in the editor.
    /// </summary>
    void Awake() { if (viewID == 0) viewID = ++PhotonNetwork.sceneViews; }

    public void RPC(string methodName, PhotonTargets target, params object[] parameters) => PhotonNetwork.Rpc(this, methodName, target, null, parameters);
    public void RPC(string methodName, PhotonPlayer targetPlayer, params object[] parameters) => PhotonNetwork.Rpc(this, methodName, null, targetPlayer, parameters);
}

public static class PhotonNetwork
{
    static bool offline, connecting;
    static readonly List<Room> serverRooms = new List<Room>();
    static int views;
    internal static int sceneViews;
    internal static bool insideLobby;

    public static bool connected { get; private set; }
    public static Room room { get; private set; }
    public static PhotonPlayer player { get; private set; } = new PhotonPlayer(-1);
    public static TypedLobby lobby { get; set; } = new TypedLobby();
    public static int sendRate = 20, sendRateOnSerialize = 10;
    public static bool automaticallySyncScene;
    public static bool inRoom => room != null;
    public static bool isMasterClient => offline || (room != null && room.masterID == player.ID);
    public static PhotonPlayer[] playerList => room?.players.ToArray() ?? new[] { player };

    public static bool offlineMode
    {
        get => offline;
        set
        {
            offline = value;
            connected = value;
            if (value) Callback("OnConnectedToMaster");
        }
    }

    internal static void Reset()
    {
        offline = connecting = connected = insideLobby = automaticallySyncScene = false;
        serverRooms.Clear();
        room = null;
        player = new PhotonPlayer(-1);
        lobby = new TypedLobby();
        sendRate = 20; sendRateOnSerialize = 10; views = 0; sceneViews = 0;
    }

    // PUN sends its callbacks to every script that has the method.
    static void Callback(string name, object arg = null) =>
        Host.Send(Host.scene, name, arg != null, arg, SendMessageOptions.DontRequireReceiver);

    // The connection is made by the next frame, as the server answers.
    public static bool ConnectUsingSettings(string gameVersion)
    {
        if (connected || connecting) { Debug.LogWarning("ConnectUsingSettings() failed: already connected."); return false; }
        connecting = true;
        Host.later.Add(() => { connecting = false; connected = true; Callback("OnConnectedToMaster"); });
        return true;
    }

    /// <summary>
    /// No OnDisconnectedFromPhoton callback is sent here, unlike PUN.
    /// </summary>
    public static void Disconnect()
    {
        if (room != null) LeaveRoom();
        offline = connected = insideLobby = false;
    }

    /// <summary>
    /// Lobby and room results and their callbacks come within the same call here, while PUN
    /// delivers them once the server answers.
    /// </summary>
    public static bool JoinLobby(TypedLobby typedLobby)
    {
        if (!connected || offline || room != null) return false;
        lobby = typedLobby ?? new TypedLobby();
        insideLobby = true;
        Callback("OnJoinedLobby");
        Callback("OnReceivedRoomListUpdate");
        return true;
    }

    public static RoomInfo[] GetRoomList() => serverRooms.Where(r => r.visible && r.lobbyName == lobby.Name).ToArray<RoomInfo>();

    public static bool CreateRoom(string roomName, RoomOptions options, TypedLobby typedLobby)
    {
        if (!connected || room != null)
        {
            Host.Errors.Add("CreateRoom failed: the client is " + (connected ? "already in a room." : "not connected."));
            return false;
        }
        if (!offline && serverRooms.Any(r => r.name == roomName)) { Callback("OnPhotonCreateRoomFailed"); return false; }
        var r = new Room { name = roomName, maxPlayers = options.maxPlayers, open = options.isOpen, visible = options.isVisible, lobbyName = (typedLobby ?? lobby).Name };
        if (!offline) serverRooms.Add(r);
        Enter(r);
        Callback("OnJoinedRoom");
        return true;
    }

    public static bool JoinRoom(string roomName)
    {
        if (offline) return CreateRoom(roomName, new RoomOptions(), lobby);
        var r = serverRooms.FirstOrDefault(x => x.name == roomName);
        if (!connected || room != null || r == null || !r.open || (r.maxPlayers > 0 && r.playerCount >= r.maxPlayers))
        {
            Callback("OnPhotonJoinRoomFailed", new object[] { (short)32758, "Game does not exist, is full or closed" });
            return false;
        }
        Enter(r);
        Callback("OnJoinedRoom");
        return true;
    }

    /// <summary>
    /// Offline mode is not checked, so this searches serverRooms just as online; PUN's offline
    /// JoinRandomRoom enters an offline room.
    /// </summary>
    public static bool JoinRandomRoom()
    {
        var free = serverRooms.Where(r => r.open && r.visible && r.lobbyName == lobby.Name && (r.maxPlayers == 0 || r.playerCount < r.maxPlayers)).ToList();
        if (!connected || room != null || free.Count == 0) { Callback("OnPhotonRandomJoinFailed"); return false; }
        Enter(free[UnityEngine.Random.Range(0, free.Count)]);
        Callback("OnJoinedRoom");
        return true;
    }

    static void Enter(Room r)
    {
        player = new PhotonPlayer(r.nextActor++);
        if (r.players.Count == 0) r.masterID = player.ID;
        r.players.Add(player);
        room = r;
        insideLobby = false;
    }

    /// <summary>
    /// No OnLeftRoom callback is sent and the player's instantiated objects stay, whereas PUN by
    /// default destroys them and calls OnLeftRoom.
    /// </summary>
    public static bool LeaveRoom()
    {
        if (room == null) return false;
        room.players.Remove(player);
        if (room.playerCount == 0) serverRooms.Remove(room);
        else if (room.masterID == player.ID) room.masterID = room.players[0].ID;
        room = null;
        player = new PhotonPlayer(-1);
        return true;
    }

    // Clones the host's prefab of that name; its views get new IDs owned by the local player before
    // the clone's Awake runs.
    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group)
    {
        // The group argument is ignored; PUN uses it as the interest group.
        var prefab = Host.Prefab(prefabName);
        if (room == null || prefab == null)
        {
            Host.Errors.Add($"Failed to Instantiate prefab: {prefabName}. " + (room == null ? "Client should be in a room." : "It is not a known prefab."));
            return null;
        }
        return (GameObject)Host.Clone(prefab, position, rotation, g =>
        {
            foreach (var v in Host.Hierarchy(g).SelectMany(x => x.GetComponents<PhotonView>()))
            {
                v.viewID = player.ID * 1000 + ++views;
                v.ownerId = player.ID;
            }
        });
    }

    /// <summary>
    /// Destroys only locally; PUN's Destroy also removes the object on the other clients.
    /// </summary>
    public static void Destroy(GameObject target) => UnityEngine.Object.Destroy(target);

    internal static PhotonPlayer Find(int id) => room?.players.FirstOrDefault(p => p.ID == id) ?? (player.ID == id ? player : null);

    // All runs here; MasterClient when this client is master; a player
    // target when it is the local player. Every call is kept in Host.SentRpcs.
    internal static void Rpc(PhotonView view, string method, PhotonTargets? target, PhotonPlayer to, object[] args)
    {
        if (!connected) { Host.Errors.Add($"RPC {method} not sent: the client is not connected."); return; }
        Host.SentRpcs.Add(new SentRpc { method = method, targets = target, player = to, args = args });
        // OthersBuffered is only recorded in SentRpcs; nothing is kept for players who join later,
        // as PUN does.
        bool here = to != null ? to.ID == player.ID : target == PhotonTargets.All || (target == PhotonTargets.MasterClient && isMasterClient);
        if (!here) return;
        bool found = false;
        foreach (var m in view.gameObject.GetComponents<MonoBehaviour>())
        {
            var rpc = Host.Methods(m.GetType(), method).FirstOrDefault(x => x.IsDefined(typeof(PunRPC), true) && x.GetParameters().Length == args.Length);
            if (rpc == null) continue;
            found = true;
            Host.Call(m, rpc, args.Length == 0 ? null : args);
        }
        if (!found) Host.Errors.Add($"PhotonView with ID {view.viewID} has no method \"{method}\" marked with the [PunRPC](C#) or @PunRPC(JS) property!");
    }

    // The host's side: rooms that other clients made, and other players joining and leaving.
    internal static void AddRemoteRoom(string name, int maxPlayers, int playerCount, string lobbyName)
    {
        var r = new Room { name = name, maxPlayers = (byte)maxPlayers, lobbyName = lobbyName ?? "" };
        for (int i = 0; i < playerCount; i++) r.players.Add(new PhotonPlayer(r.nextActor++));
        r.masterID = 1;
        serverRooms.Add(r);
        if (insideLobby && r.lobbyName == lobby.Name) Callback("OnReceivedRoomListUpdate");
    }

    internal static PhotonPlayer RemoteJoin()
    {
        var p = new PhotonPlayer(room.nextActor++);
        room.players.Add(p);
        Callback("OnPhotonPlayerConnected", p);
        return p;
    }

    internal static void RemoteLeave(PhotonPlayer p)
    {
        room.players.Remove(p);
        // No OnMasterClientSwitched callback is sent when the master leaves, unlike PUN.
        if (room.masterID == p.ID && room.playerCount > 0) room.masterID = room.players[0].ID;
        Callback("OnPhotonPlayerDisconnected", p);
    }
}
