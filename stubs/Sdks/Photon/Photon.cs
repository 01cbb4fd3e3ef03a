// Stand-in for Photon PUN (classic). Offline: a client alone on its own master server. It connects,
// creates rooms and joins the ones it created; random joins find nothing and friends are offline.
// With the host's --photon setting it plays through the relay of stubs/GameServer (Relay.cs).
// Callbacks reach the PunBehaviours and SendMonoMessageTargets on a later frame, while the message
// queue runs.
using System;
using System.Collections.Generic;
using System.Linq;
using Sdks;
using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;

namespace ExitGames.Client.Photon
{
	public class Hashtable : Dictionary<object, object>
	{
		public new object this[object key]
		{
			get { object v; return TryGetValue(key, out v) ? v : null; }
			set { base[key] = value; }
		}
	}
}

public enum CloudRegionCode { us = 1 }
public enum ConnectionState { Disconnected, Connected }
public enum ServerConnection { MasterServer, GameServer }
public enum LobbyType : byte { SqlLobby = 2 }
public enum MatchmakingMode : byte { FillRoom = 0 }
public enum DisconnectCause { ExceptionOnConnect, DisconnectByServerTimeout }

public class TypedLobby
{
	/// <summary>
	/// Name and type are dropped here, unlike PUN, which keeps them for the lobby calls.
	/// </summary>
	public TypedLobby(string name, LobbyType type) { }
}

public class RoomOptions
{
	public bool isOpen = true;
	public bool isVisible = true;
	public byte maxPlayers;
	public bool cleanupCacheOnLeave = true;
	public int PlayerTtl;
	public Hashtable customRoomProperties;
	public string[] customRoomPropertiesForLobby;
}

public class PhotonPlayer
{
	public int ID { get; internal set; }
	public string name { get; set; } = "";
	public string userId { get; set; }
	public Hashtable customProperties { get; set; } = new Hashtable();
	/// <summary>
	/// Only the custom properties here; PUN's version also carries the player's name.
	/// </summary>
	public Hashtable allProperties { get { var h = new Hashtable(); foreach (var kv in customProperties) h[kv.Key] = kv.Value; return h; } }
}

public class RoomInfo
{
	public int playerCount { get { return players.Count; } }
	/// <summary>
	/// The setter sends only through the relay, and there is no getter here, unlike PUN's room
	/// info.
	/// </summary>
	public bool visible { set { if (this == PhotonNetwork.room) PhotonNetwork.SendVisible(value); } }
	public Hashtable customProperties { get; internal set; } = new Hashtable();
	internal readonly List<PhotonPlayer> players = new List<PhotonPlayer>();
}

public class Room : RoomInfo { }

public class FriendInfo
{
	public string Name { get; internal set; }
	public bool IsOnline { get; internal set; }
	public string Room { get; internal set; } = "";
	public bool IsInRoom { get { return IsOnline && !string.IsNullOrEmpty(Room); } }
}

public class NetworkingPeer
{
	public ServerConnection server { get; internal set; } = ServerConnection.MasterServer;
}

public class RaiseEventOptions { }

public static partial class PhotonNetwork
{
	public delegate void EventCallback(byte eventCode, object content, int senderId);

	public static bool isMessageQueueRunning { get; set; } = true;
	public static string gameVersion { get; set; }
	public static string playerName { get { return player.name; } set { player.name = value; } }
	public static bool autoJoinLobby { get; set; } = true;
	public static HashSet<GameObject> SendMonoMessageTargets { get; set; }
	public static EventCallback OnEventCall;
	/// <summary>
	/// The ID is fixed at 1 here; in PUN the local player gets its actor number when it joins a
	/// room.
	/// </summary>
	public static PhotonPlayer player { get; private set; } = new PhotonPlayer { ID = 1 };
	public static Room room { get; private set; }
	public static List<FriendInfo> Friends { get; private set; }
	public static readonly NetworkingPeer networkingPeer = new NetworkingPeer();
	public static ConnectionState connectionState { get; private set; } = ConnectionState.Disconnected;
	public static bool connected { get { return connectionState == ConnectionState.Connected; } }
	/// <summary>
	/// Same as connected here; in PUN it is false while the client is still switching servers.
	/// </summary>
	public static bool connectedAndReady { get { return connected; } }
	public static bool inRoom { get { return room != null; } }
	public static bool insideLobby { get; private set; }
	public static PhotonPlayer[] otherPlayers { get { return room == null ? new PhotonPlayer[0] : room.players.Where(p => p != player).ToArray(); } }

	static void Callback(string method, params object[] args)
	{
		Dispatcher.Later(() => Deliver(method, args));
	}

	static void Deliver(string method, object[] args)
	{
		if (!isMessageQueueRunning) { Callback(method, args); return; }
		IEnumerable<GameObject> targets = SendMonoMessageTargets != null ? SendMonoMessageTargets.ToList() : Engine.SceneObjects();
		foreach (GameObject g in targets.Where(g => g && g.activeInHierarchy))
			foreach (MonoBehaviour b in g.GetComponents<MonoBehaviour>())
			{
				var m = Engine.FindMethod(b.GetType(), method);
				if (m == null) continue;
				try { m.Invoke(b, m.GetParameters().Length == 0 ? new object[0] : args.Take(m.GetParameters().Length).ToArray()); }
				catch (System.Reflection.TargetInvocationException e) { Debug.LogException(e.InnerException); }
			}
	}

	public static bool ConnectToRegion(CloudRegionCode region, string version)
	{
		if (connectionState != ConnectionState.Disconnected) return false;
		gameVersion = version;
		if (RelayAddress != null && !ConnectRelay()) return true;
		connectionState = ConnectionState.Connected;
		networkingPeer.server = ServerConnection.MasterServer;
		Callback("OnConnectedToPhoton");
		Callback("OnConnectedToMaster");
		if (autoJoinLobby) { insideLobby = true; Callback("OnJoinedLobby"); }
		return true;
	}

	public static void Disconnect()
	{
		if (!connected) return;
		if (relay != null) { System.Net.Sockets.TcpClient closing = relay; relay = null; closing.Close(); }
		if (room != null) { room = null; Callback("OnLeftRoom"); }
		connectionState = ConnectionState.Disconnected;
		insideLobby = false;
		Callback("OnDisconnectedFromPhoton");
	}

	internal static void SendVisible(bool value) { if (relay != null) Send("visible", value ? 1 : 0); }

	public static bool JoinLobby() { if (!connected) return false; insideLobby = true; Callback("OnJoinedLobby"); return true; }
	public static bool LeaveLobby() { if (!insideLobby) return false; insideLobby = false; Callback("OnLeftLobby"); return true; }

	public static bool CreateRoom(string roomName, RoomOptions options, TypedLobby lobby)
	{
		if (!connected || room != null) return false;
		if (relay != null)
		{
			string props = options.customRoomProperties == null ? "" : string.Join(";", options.customRoomProperties.Select(kv => kv.Key + "=" + kv.Value).ToArray());
			Send("create", roomName, options.maxPlayers, options.isVisible ? 1 : 0, props);
			return true;
		}
		room = new Room();
		// Without the relay the room exists only on this client: maxPlayers, visibility and the
		// lobby are not applied, and no server checks the name.
		if (options.customRoomProperties != null) foreach (var kv in options.customRoomProperties) room.customProperties[kv.Key] = kv.Value;
		room.players.Add(player);
		networkingPeer.server = ServerConnection.GameServer;
		Callback("OnCreatedRoom");
		Callback("OnJoinedRoom");
		return true;
	}

	public static bool JoinOrCreateRoom(string roomName, RoomOptions options, TypedLobby lobby)
	{
		if (connected && room == null && relay != null) { Send("join-or-create", roomName, options.maxPlayers, options.isVisible ? 1 : 0, ""); return true; }
		return CreateRoom(roomName, options, lobby);
	}

	/// <summary>Alone, there is no room of another player to join.</summary>
	public static bool JoinRoom(string roomName)
	{
		if (!connected || room != null) return false;
		if (relay != null) { Send("join", roomName); return true; }
		Callback("OnPhotonJoinRoomFailed", new object[] { new object[] { (short)2, "There is no such room to join" } });
		return true;
	}

	public static bool JoinRandomRoom(Hashtable expectedProperties, byte expectedMaxPlayers, MatchmakingMode mode, TypedLobby lobby, string sqlLobbyFilter, string[] expectedUsers = null)
	{
		if (!connected || room != null) return false;
		if (relay != null) { Send("random", sqlLobbyFilter ?? ""); return true; }
		Callback("OnPhotonRandomJoinFailed", new object[] { new object[] { (short)3, "No open room matches" } });
		return true;
	}

	public static bool LeaveRoom()
	{
		if (room == null) return false;
		if (relay != null) Send("leave");
		room = null;
		networkingPeer.server = ServerConnection.MasterServer;
		Callback("OnLeftRoom");
		if (autoJoinLobby) Callback("OnJoinedLobby");
		return true;
	}

	public static bool RaiseEvent(byte eventCode, object eventContent, bool sendReliable, RaiseEventOptions options)
	{
		// Without the relay nothing is sent and OnEventCall is never raised, though true still
		// comes back while in a room.
		if (room != null && relay != null) Send("event", eventCode, Encode(eventContent));
		return room != null;
	}

	public static bool FindFriends(string[] friendsToFind)
	{
		if (!connected) return false;
		if (relay != null) { Send("friends", string.Join(",", friendsToFind)); return true; }
		// Without the relay every friend comes back offline, whatever PUN's server would report.
		Friends = friendsToFind.Select(f => new FriendInfo { Name = f, IsOnline = false }).ToList();
		Callback("OnUpdatedFriendList");
		return true;
	}
}

namespace Photon
{
	public class MonoBehaviour : UnityEngine.MonoBehaviour { }

	public class PunBehaviour : MonoBehaviour
	{
		public virtual void OnConnectedToPhoton() { }
		public virtual void OnConnectedToMaster() { }
		public virtual void OnJoinedLobby() { }
		public virtual void OnLeftLobby() { }
		public virtual void OnDisconnectedFromPhoton() { }
		public virtual void OnConnectionFail(DisconnectCause cause) { }
		public virtual void OnCreatedRoom() { }
		public virtual void OnJoinedRoom() { }
		public virtual void OnLeftRoom() { }
		public virtual void OnPhotonJoinRoomFailed(object[] codeAndMsg) { }
		public virtual void OnPhotonRandomJoinFailed(object[] codeAndMsg) { }
		public virtual void OnPhotonPlayerConnected(PhotonPlayer newPlayer) { }
		public virtual void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer) { }
		public virtual void OnUpdatedFriendList() { }
	}
}
