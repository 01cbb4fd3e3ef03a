/*
 * Persistent singleton that owns the Photon connection for the logged-in user and records whether
 * the current match is private or a tournament. Init connects once per initialisation and only
 * when a user ID is known, disconnecting any open session first. Connect attaches the user's
 * profile as custom player properties, sets the game version and user ID, and connects to the US
 * region. Room and friend operations go through NetworkManager. The message queue is paused before
 * the Game scene loads and resumed when any level finishes loading.
 */
using System;
using ExitGames.Client.Photon;
using SimpleJSON;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PhotonManager : MonoBehaviour
{

    public static PhotonManager instance = null;

    public static bool isFriendsLoaded;

    public static bool isPrivateMatch;

    public static bool isTournamentMatch;

    /// <summary>
    /// Makes Init connect only once; it is cleared when the app resumes outside the Game scene so
    /// the connection can be rebuilt.
    /// </summary>
    public bool isInitialized;

    void Awake()
    {
        DontDestroyOnLoad(base.gameObject);
        instance = this;
    }

    public void AddObserver(Events action, Action callback)
    {
        NetworkManager.instance.AddObserver(action, callback);
    }

    void OnApplicationPause(bool pause)
    {
        UnityEngine.Debug.Log("App paused");
        if (NetworkManager.instance != null) {
            
			// Resuming from background outside the Game scene forces a new connection and shows a
			// timed spinner; inside Game nothing is done.
			if (!pause) //When we recover from background
            {
                UnityEngine.Debug.Log("Back from background");
                if (!SceneManager.GetActiveScene().name.Equals("Game")) {
                    isInitialized = false;
                    Init();

                    UIOverlayManager.CreateTimedSpinner(3);

                }          
            }
        }
    }

    string GenerateAppID()
    {
        // Game version plus a fixed suffix; Photon only puts clients with the same game version
        // together.
        return Services.instance.gameVersion.ToString() + "-1.04";
    }

    public void Init()
    {
        
        if (isInitialized)
        {
            return;
        }

        // With user id 0 nothing happens and isInitialized stays false, so a later call can still
        // connect.
        if (User.instance.id == 0)
        {
            return;
        }

        if (PhotonNetwork.connected)
        {
            Debug.Log(" ----------------------- DESCONECTADO DE PHOTON");
            PhotonNetwork.Disconnect();
        }

        isInitialized = true;

        Connect();
    }
    void SetupConfiguration()
    {
        // Profile values are attached to the local Photon player before connecting.
        Hashtable customProperties = new Hashtable
        {
            {
                "league",
                    User.instance.league
            },
            {
                "fbId",
                    User.instance.idFB
            },
            {
                "name",
                    User.instance.name
            },
            {
                "userId",
                    (User.instance.id).ToString()
            },
            {
                "pais",
                    User.instance.pais
            },
            {
                "team",
                    User.instance.GetFranchiseID()
            }
        };

        PhotonNetwork.player.customProperties = customProperties;
        PhotonNetwork.gameVersion = GenerateAppID();
        // Facebook users are identified by their Facebook ID and everyone else by their numeric
        // user ID as a string; the same value also becomes the player name.
        if (User.instance.HasFacebook())
        {
            PhotonNetwork.player.userId = User.instance.idFB;
        }
        else
        {
            PhotonNetwork.player.userId = User.instance.id.ToString();
        }
        PhotonNetwork.playerName = PhotonNetwork.player.userId;
        PhotonNetwork.autoJoinLobby = true;
    }

    public void LeaveRoom()
    {
        NetworkManager.instance.LeaveRoom();
    }

    public void FindFriendsData(string[] ids)
    {
        // An empty list returns at once. When the connection is not ready, it starts connecting
        // and returns without fetching, so the caller has to ask again.
        if (ids.Length == 0)
        {
            return;
        }
        if (!IsConnectedAndReady())
        {
            Connect();
            return;
        }

        var success = NetworkManager.instance.GetFriendsFacebook(ids);
        // isFriendsLoaded only changes from false to true, so a later failed fetch leaves it true.
        if(!isFriendsLoaded){
            isFriendsLoaded = success;
        }
    }

    public bool CreatePrivateMatch(string friendID)
    {
        if (!IsConnectedAndReady())
        {
            return false;
        }
        isPrivateMatch = true;
        isTournamentMatch = false;
        // The room name is the user's Facebook ID, a dash, then the friend's ID. JoinPrivateMatch
        // builds the name in the reverse order from the friend's side, so "A-B" is created by A
        // and joined by B.
        return NetworkManager.instance.CreatePrivateRoom(User.instance.idFB + "-" + friendID);
    }

    public bool JoinPrivateMatch(string friendID)
    {
        NetworkManager networkManager = NetworkManager.instance;
        networkManager.createdRoom = false;
        isPrivateMatch = true;
        isTournamentMatch = false;
        bool joined = networkManager.JoinPrivateRoom(friendID + "-" + User.instance.idFB);
        // A failed join also drops the JoinedRoom observer.
        if (!joined)
        {
            networkManager.CancelObserver(Events.JoinedRoom);
        }
        return joined;
    }

    /// <summary>
    /// Leaves the room and drops the PlayerConnected observer; always returns true.
    /// </summary>
    public bool CancelPrivateMatch()
    {
        NetworkManager networkManager = NetworkManager.instance;
        UnityEngine.Debug.Log("Canceling private match");
        isPrivateMatch = false;

        networkManager.LeaveRoom();
        networkManager.CancelObserver(Events.PlayerConnected);
        return true;
    }

    public static bool IsTournamentMatch()
    {
        return isTournamentMatch;
    }

    /// <summary>
    /// The message queue is paused before Game loads, so incoming messages wait until
    /// OnLevelWasLoaded turns it back on.
    /// </summary>
    public void StartTournamentMatch()
    {
        NetworkManager.instance.LeaveRoom();
        isTournamentMatch = true;
        isPrivateMatch = false;
        PhotonNetwork.isMessageQueueRunning = false;
        SceneManager.LoadScene("Game");
    }

    public void CancelTournamentMatch()
    {
        isTournamentMatch = false;
        NetworkManager.instance.LeaveRoom();
    }

    /// <summary>
    /// Ready means connected and on the master server, which is where matchmaking and friend
    /// lookups happen.
    /// </summary>
    public bool IsConnectedAndReady()
    {
        NetworkManager networkManager = NetworkManager.instance;
        return (networkManager.IsConnectedAndReady() && networkManager.IsOnMasterServer());
    }

    public bool IsConnected()
    {
        return NetworkManager.instance.IsConnected();
    }

    public enum Events
    {
        LoadFriends,
        Connected,
        ConnectedAndReady,
        ConnectionError,
        RoomCreated,
        PlayerConnected,
        JoinedRoom,
        FailedJoinRoom
    }

    /// <summary>
    /// Does nothing unless fully disconnected; the player configuration is applied right before
    /// connecting.
    /// </summary>
    public void Connect() {
        if (PhotonNetwork.connectionState != ConnectionState.Disconnected)
        {
            return;
        }
        SetupConfiguration();

        PhotonNetwork.ConnectToRegion(CloudRegionCode.us, PhotonNetwork.gameVersion);
    }


    public void ExitAppOnError()
    {
        Application.Quit();
    }

    /// <summary>
    /// Disconnects on destruction, but only while NetworkManager still exists.
    /// </summary>
    public void OnDestroy() {
        if (NetworkManager.instance == null) {
            return;
        }
        if(PhotonNetwork.connected) {
            PhotonNetwork.Disconnect();
        }
    }

    void OnLevelWasLoaded()
    {
        PhotonNetwork.isMessageQueueRunning = true;
    }
}
