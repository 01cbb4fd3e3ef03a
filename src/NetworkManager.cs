/*
 * Wraps Photon PUN for matchmaking and in-match messaging. PUN callbacks are turned into
 * PhotonManager.Events and passed to callbacks registered through AddObserver, each of which runs
 * once. Rooms live in an SQL lobby and carry league or tournament-round properties that
 * GetRandomRoomFilter queries. Card plays, coin flips and emojis travel as raised events whose
 * hashtable keys must match between the Send methods and OnEvent. createdRoom records whether this
 * client made the room, which IsRemotePlayer and HideRoom rely on.
 */
using ExitGames.Client.Photon;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;
using System;

public class NetworkManager : Photon.PunBehaviour
{
    private const byte MaxPlayers = 2;
    public int turnNumber = 1;
    public int lastTurnPlayer = 0;

    /// <summary>
    /// Event codes are shared by both clients; sender and receiver must use the same values.
    /// </summary>
    public const byte EvTileClick = 1;
    public const byte EvFlipCoin = 2;
    public const byte EvChatMessage = 5;

    public int evCount;
    public GameManager gm;
    public float timeStarted;
    public bool createdRoom;
    /// <summary>
    /// Set in Awake; the object survives scene loads, so this keeps pointing at the first manager.
    /// </summary>
    public static NetworkManager instance;

    /**
     * Player Properties
     */
    protected internal string[] playerProps =
    {
         "rank"
     };

    /**
     * Room Properties
     */
    protected internal string[] roomProps =
    {
         "skill"
     };

    /**
     * Observable pattern
     */
    Dictionary<PhotonManager.Events, List<Action>> observer;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        instance = this;
        // PUN sends its callback messages to the objects in this set, so the room and connection
        // callbacks below reach this object.
        PhotonNetwork.SendMonoMessageTargets = new HashSet<GameObject>();
        PhotonNetwork.SendMonoMessageTargets.Add(gameObject);
    }

    void Start()
    {
        Debug.Log("Network manager started");
        // The observer map is created here, so AddObserver and CancelObserver can only be called
        // after Start has run.
        observer = new Dictionary<PhotonManager.Events, List<Action>>();
        // Received custom events reach OnEvent only from this point on.
        PhotonNetwork.OnEventCall += this.OnEvent;
    }

    public void AddObserver(PhotonManager.Events action, Action callback)
    {
        if (!observer.ContainsKey(action))
        {
            observer[action] = new List<Action>();
        }

        observer[action].Add(callback);
    }


    void ProcessEvent(PhotonManager.Events eventFired)
    {
        if (!observer.ContainsKey(eventFired))
        {
            return;
        }

        // Iterates over a copy because each callback is removed from the live list while looping.
        List<Action> myList = new List<Action>(observer[eventFired]);

        foreach (Action closure in myList)
        {
            // Skips callbacks whose target is a destroyed Unity object, which compares equal to
            // null; these stay in the list.
            if (closure == null || (closure.Target != null && closure.Target.Equals(null)))
            {
                continue;
            }
            // Removing before invoking makes every callback one-shot; one that registers again for
            // the same event waits for the next firing, because the copy is iterated.
            observer[eventFired].Remove(closure);
            closure();
        }
    }

    public void CancelObserver(PhotonManager.Events action)
    {
        if (!observer.ContainsKey(action))
        {
            return;
        }
        // Drops every pending callback for that event, not one in particular.
        observer[action].Clear();
    }

    public override void OnJoinedRoom()
    {
        base.OnJoinedRoom();
        // Observers run before the check below, so they see the room even if it is left right
        // after.
        ProcessEvent(PhotonManager.Events.JoinedRoom);

        // Outside the Game scene a room is kept only while a friend match request is being sent or
        // accepted.
        if (!IsOnGameScene() && !IsStartingAFriendMatch())
        {
            LeaveRoom();
        }
    }

    private bool IsStartingAFriendMatch()
    {
        FriendRequestManager fm =  FriendRequestManager.GetInstance();
        return fm.IsSendingARequest() || fm.IsAcceptingARequest();
    }

    private bool IsOnGameScene()
    {
        return SceneManager.GetActiveScene().name == "Game";
    }

    public override void OnJoinedLobby()
    {
        base.OnJoinedLobby();

        // Both joining the lobby and reaching the master server raise ConnectedAndReady.
        ProcessEvent(PhotonManager.Events.ConnectedAndReady);
    }

    public override void OnConnectedToPhoton()
    {
        base.OnConnectedToPhoton();
        ProcessEvent(PhotonManager.Events.Connected);
    }

    public override void OnConnectedToMaster()
    {
        base.OnConnectedToMaster();

        ProcessEvent(PhotonManager.Events.ConnectedAndReady);
    }

    public override void OnDisconnectedFromPhoton()
    {
        base.OnDisconnectedFromPhoton();

        ProcessEvent(PhotonManager.Events.ConnectionError);
    }

    public override void OnCreatedRoom()
    {
        base.OnCreatedRoom();

        createdRoom = true;
        ProcessEvent(PhotonManager.Events.RoomCreated);
    }

    public override void OnLeftRoom()
    {
        base.OnLeftRoom();
        createdRoom = false;

    }

    public override void OnLeftLobby()
    {
        base.OnLeftLobby();
    }

    public override void OnPhotonPlayerConnected(PhotonPlayer newPlayer)
    {
        base.OnPhotonPlayerConnected(newPlayer);

        Debug.Log("Player joined room");
        ProcessEvent(PhotonManager.Events.PlayerConnected);
    }

    /**
     * Player Actions
     */

    public override void OnPhotonRandomJoinFailed(object[] codeAndMsg)
    {
        base.OnPhotonRandomJoinFailed(codeAndMsg);
        ProcessEvent(PhotonManager.Events.FailedJoinRoom);
    }

    public override void OnPhotonJoinRoomFailed(object[] codeAndMsg)
    {
        base.OnPhotonJoinRoomFailed(codeAndMsg);
        ProcessEvent(PhotonManager.Events.FailedJoinRoom);
    }

    public void SendCardPlayedEv(CardUI card, Cell cell)
    {
        if (!PhotonNetwork.inRoom)
        {
            return;
        }

        var hashtable = new Hashtable();
        // Keys 1 to 8 must match the casts in OnEvent's EvTileClick case; shiny goes as 1 or 0 and
        // every value is read back with an int cast.
        hashtable[(byte)1] = card.getCardData().Id;
        hashtable[(byte)2] = cell.row;
        hashtable[(byte)3] = cell.column;
        hashtable[(byte)4] = card.getCardData().Top;
        hashtable[(byte)5] = card.getCardData().Left;
        hashtable[(byte)6] = card.getCardData().Bottom;
        hashtable[(byte)7] = card.getCardData().Right;
        hashtable[(byte)8] = card.getCardData().Shiny ? 1 : 0;
        // The true argument sends the event reliably; null options use PUN's default event
        // options.
        PhotonNetwork.RaiseEvent(EvTileClick, hashtable, true, null);
    }

    public void SendMessageEv(EmojiMenuController.Emojis emoji)
    {
        if (!PhotonNetwork.inRoom)
        {
            return;
        }

        PhotonNetwork.RaiseEvent(EvChatMessage, emoji, true, null);
    }

    public void SendFlippedCoinEv(int turn, int rule, string additionalData)
    {
        if (!PhotonNetwork.inRoom)
        {
            return;
        }

        var hashtable = new Hashtable();
        hashtable[(byte)1] = turn;
        hashtable[(byte)2] = rule;
        // Read back in OnEvent as turn, rule and additionalData with the same keys.
        hashtable[(byte)3] = additionalData;

        PhotonNetwork.RaiseEvent(EvFlipCoin, hashtable, true, null);
    }

    private void OnEvent(byte eventcode, object content, int senderid)
    {
        //we are probably on the wrong scene
        if (gm == null)
        {
            Debug.LogWarning("GM is null... this means that we aren't on the Game scene");
            return;
        }

        switch (eventcode)
        {
            case EvTileClick:
                Hashtable receivedHashtable = content as Hashtable;
                if (receivedHashtable != null)
                {
                    // Each cast unboxes the stored value, so the sender must have put ints under
                    // these keys.
                    var cardId = (int)receivedHashtable[(byte)1];
                    var row = (int)receivedHashtable[(byte)2];
                    var col = (int)receivedHashtable[(byte)3];
                    var top = (int)receivedHashtable[(byte)4];
                    var left = (int)receivedHashtable[(byte)5];
                    var bottom = (int)receivedHashtable[(byte)6];
                    var right = (int)receivedHashtable[(byte)7];
                    bool shiny = (int)receivedHashtable[(byte)8] == 1 ? true : false;
                    // Counts card plays received from the opponent.
                    evCount++;
                    gm.RemotelyPlayCard(cardId, row, col, top, left, bottom, right, shiny);
                }
                break;

            case EvFlipCoin:
                Hashtable coinInfo = content as Hashtable;
                if (coinInfo != null)
                {
                    var turn = (int)coinInfo[(byte)1];
                    var rule = (int)coinInfo[(byte)2];
                    var addData = (string)coinInfo[(byte)3];

                    // Special rules are applied before the initial turn is set.
                    gm.SetSpecialRules(rule, addData);
                    gm.SetInitialTurnFromRemote(turn);
                }
                break;

            case EvChatMessage:
                if (EmojiMenuController.instance == null)
                {
                    //ignore
                    return;
                }
                EmojiMenuController.instance.ShowReceivedEmoji((EmojiMenuController.Emojis)content);
                break;
        }
    }

    private string GetRoomName()
    {
        // Range(0, 1000) gives 0 to 999 and D4 pads to four digits, e.g. 42 becomes "0042", giving
        // "<userId>-0042".
        string roomName = User.instance.id + "-" + UnityEngine.Random.Range(0, 1000).ToString("D4");
        if(PhotonManager.IsTournamentMatch())
        {
            roomName = "Tournament-" + roomName;
        }
        return roomName;
    }

    private RoomOptions GetRoomOptions()
    {
        RoomOptions roomOptions = new RoomOptions();
        roomOptions.isOpen = true;
        roomOptions.isVisible = true;
        roomOptions.maxPlayers = MaxPlayers;
        roomOptions.cleanupCacheOnLeave = true;
        // PlayerTtl is in milliseconds, so a dropped player keeps their slot for 15 seconds.
        roomOptions.PlayerTtl = 15000;

        if (!PhotonManager.IsTournamentMatch())
        {
            //se busca por division
            roomOptions.customRoomProperties = new Hashtable() { { "C0", User.instance.league } };
            roomOptions.customRoomPropertiesForLobby = new string[] { "C0" };
        } else
        {
            //se busca por torneo


            roomOptions.customRoomProperties = new Hashtable() { { "C1", (int)Tournament.round}, { "C2", 1} };
            roomOptions.customRoomPropertiesForLobby = new string[] { "C1", "C2" };
        }

        return roomOptions;
    }

    public bool CreateTurnbasedRoom()
    {
        string roomName = GetRoomName();
        var roomOptions = GetRoomOptions();

        // Must match the lobby name and type used in JoinRandomRoom, or the SQL filter will not
        // find rooms made here.
        TypedLobby customLobby = new TypedLobby("myLobby", LobbyType.SqlLobby);

        // Set before the request, so the client counts as room owner even while creation is still
        // pending.
        createdRoom = true;
        timeStarted = Time.time;

        return PhotonNetwork.CreateRoom(roomName, roomOptions, customLobby);
    }

    string GetRandomRoomFilter(bool secondTry = false)
    {
        string sqlLobbyFilter;
        if (!PhotonManager.IsTournamentMatch())
        {
            //el mm es normal
            sqlLobbyFilter = "C0 = " + User.instance.league;
            // The second try widens the search, e.g. league 5 with matchMakingDivision 2 gives "C0
            // = 5 OR (C0 <= 7 AND C0 >= 3 )".
            if (secondTry)
            {
                int originalLeague = User.instance.league;
                int reducedDivision = originalLeague + Config.matchMakingDivision;
                int lowerDivision = originalLeague - Config.matchMakingDivision;

                sqlLobbyFilter = "C0 = " + User.instance.league + " OR (C0 <= " + reducedDivision + " AND C0 >= " + lowerDivision + " )";
            }
        }
        else
        {
            int curRound = (int)Tournament.round;
            //el mm es torneo
            sqlLobbyFilter = "C1 = " + curRound + " AND C2 = " + 1;

            if (secondTry)
            {
                //el mm es torneo. Si no se encuentra otro jugador blaa.
                sqlLobbyFilter = "C2 = " + 1;
            }
        }
        return sqlLobbyFilter;
    }

    public bool JoinRandomRoom(bool secondTry = false)
    {
        createdRoom = false;
        string sqlLobbyFilter = GetRandomRoomFilter(secondTry);

        TypedLobby customLobby = new TypedLobby("myLobby", LobbyType.SqlLobby);
        // FillRoom prefers rooms that already hold players, limited to the MaxPlayers size and the
        // SQL filter.
        return PhotonNetwork.JoinRandomRoom(null, MaxPlayers, MatchmakingMode.FillRoom, customLobby, sqlLobbyFilter, null);
    }

    public void FillRemotePlayerInfo(RemotePlayer remotePlayer)
    {
        if (PhotonNetwork.room == null)
        {
            return;
        }

        // Every other player writes to the same RemotePlayer, so with at most two players it ends
        // up describing the opponent.
        foreach (PhotonPlayer photonPlayer in PhotonNetwork.otherPlayers)
        {
            if (PhotonNetwork.player.ID == photonPlayer.ID)
            {
                continue;
            }

            string playerName;

            // Uses the "name" custom property when it is set and non-empty, otherwise the Photon
            // player name.
            if (((string)photonPlayer.customProperties["name"]) != string.Empty && ((string)photonPlayer.customProperties["name"]) != null)
            {
                playerName = (string)photonPlayer.customProperties["name"];
            }
            else
            {
                playerName = photonPlayer.name;
            }

            remotePlayer.SetUsername(playerName);
            // These unboxing casts need "team" and "league" to be present as ints on the remote
            // player.
            remotePlayer.SetTeamID((int)photonPlayer.customProperties["team"]);
            remotePlayer.SetDivision((int)photonPlayer.customProperties["league"]);
            remotePlayer.SetFacebookID((string)photonPlayer.allProperties["fbId"]);
            remotePlayer.SetUserID(photonPlayer.customProperties["userId"].ToString());
        }
    }

    public bool GetFriendsFacebook(string[] friendArray)
    {
        return PhotonNetwork.FindFriends(friendArray);
    }

    public override void OnUpdatedFriendList()
    {
        if (PhotonNetwork.Friends == null)
        {
            return;
        }

        List<FriendInfo> photonFriends = PhotonNetwork.Friends;
        foreach (FriendInfo friend in photonFriends)
        {
            // Status codes sent to FacebookFacade: 0 offline, 1 online, 2 online and in a room.
            int friendStatus = 0;
            if (friend.IsOnline)
            {
                friendStatus = 1;
                if (friend.IsInRoom)
                {
                    friendStatus = 2;
                }
            }
            FacebookFacade.SetFriendStatus(friend.Name, friendStatus);
        }
        // Observers are notified only after every friend's status has been set.
        ProcessEvent(PhotonManager.Events.LoadFriends);
    }


    public void ResetStatus()
    {
        createdRoom = false;
        timeStarted = Time.time;
    }

    public void SetAsRoomOwner()
    {
        createdRoom = true;
    }

    public bool IsReadyToStartMatch()
    {
        // True only with exactly MaxPlayers (two) in the room.
        return PhotonNetwork.room != null && PhotonNetwork.room.playerCount == MaxPlayers;
    }

    public bool IsAloneAtRoom()
    {
        return PhotonNetwork.room != null && PhotonNetwork.room.playerCount == 1;
    }

    public bool IsOnAFullRoom()
    {
        return PhotonNetwork.room != null && PhotonNetwork.room.playerCount > MaxPlayers;
    }

    public bool IsRemotePlayer()
    {
        // The client that did not create the room counts as the remote player.
        return !createdRoom;
    }

    public bool IsConnectedAndReady()
    {
        return PhotonNetwork.connectedAndReady;
    }

    public bool IsConnected()
    {
        return PhotonNetwork.connected;
    }

    public bool CreatePrivateRoom(string roomName)
    {
        RoomOptions roomOptions = new RoomOptions();
        roomOptions.isOpen = true;
        // An invisible room is never returned by random matchmaking; it can only be joined by its
        // exact name.
        roomOptions.isVisible = false;
        roomOptions.maxPlayers = MaxPlayers;
        roomOptions.cleanupCacheOnLeave = true;
        roomOptions.PlayerTtl = 15000;

        roomOptions.customRoomProperties = new Hashtable() { { "C0", User.instance.league } };
        roomOptions.customRoomPropertiesForLobby = new string[] { "C0" };

        var lobby = new TypedLobby("myLobby", LobbyType.SqlLobby);

        // JoinOrCreateRoom lets either friend call this with the same name: the first creates the
        // room, the second joins it.
        return PhotonNetwork.JoinOrCreateRoom(roomName, roomOptions, lobby);
    }

    public bool JoinPrivateRoom(string roomName)
    {
        return PhotonNetwork.JoinRoom(roomName);
    }

    public void LeaveRoom()
    {
        if (PhotonNetwork.room == null)
        {
            return;
        }
        PhotonNetwork.LeaveRoom();
    }

    public void JoinLobby()
    {
        PhotonNetwork.JoinLobby();
    }

    public void LeaveLobby()
    {
        PhotonNetwork.LeaveLobby();
    }

    public bool IsOnMasterServer()
    {
        return PhotonNetwork.networkingPeer.server == ServerConnection.MasterServer;
    }

    public void OnPhotonCreateRoomFailed()
    {
        FriendRequestManager fm = FriendRequestManager.GetInstance();
        // Only a pending outgoing friend request is cancelled; other failed creations are ignored.
        if(fm == null || !fm.IsSendingARequest())
        {
            return;
        }
        //la room es inexistente? :/
        fm.CancelRequestingMatch();

    }

    public override void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
    {
        base.OnPhotonPlayerDisconnected(otherPlayer);
        //The other player has abandoned the game
        if (gm == null)
        {
            return;
        }

        // Called when the opponent leaves the room, as opposed to OnConnectionFail, which covers
        // this client losing its connection.
        gm.ExecuteOpponnentLeft();
    }

    public override void OnConnectionFail(DisconnectCause cause)
    {
        base.OnConnectionFail(cause);

        if (gm != null)
        {
            //local player (me) disconnected from network
            gm.ExecuteLocalPlayerDisconnect();
        }
    }

    public void HideRoom()
    {
        //por si acaso
        if (!createdRoom)
        {
            return;
        }

        PhotonNetwork.room.visible = false;

    }

}
