/*
 * Runs one match of a turn-based card board game on a Unity scene, from connecting and matchmaking
 * through to the result screens. Start calls NetworkStart, which waits for the Photon connection
 * and then calls InitMatch. InitMatch either joins a friend's private room, configures a bot, or
 * joins or creates a random room. A timed handshake follows, then a coin flip, which is decided
 * locally or received from the remote side, then the VS overlay, the coin animation and the turn
 * loop driven by EndTurn. The static turn field is shared by all of these. Its sign picks whose
 * turn it is, and zero means not yet decided. Timers are armed with Invoke by method name and
 * cancelled by the same name, so renaming one of those methods silently breaks the string-based
 * calls.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Only an exact total of this many wins triggers the win notification in NotifyEvensOnWinGame,
    /// so it fires once, on the second recorded win.
    /// </summary>
    private const int AMOUNT_WIN_GAMES_TO_NOTIFY_EVENT = 2;
    /// <summary>
    /// Grace period added to the turn time before the user is auto-played. With the default 20
    /// second turn, the AFK play fires at 20.5 seconds.
    /// </summary>
    private const float MIN_TIME_TO_PLAY_AFK_USER_TURN = 0.5f;
    /// <summary>
    /// Result codes stored in win and passed to the end screens. GetResult returns one of these
    /// three values by comparing the two scores.
    /// </summary>
    private const int MATCH_LOST = 2;

    private const int MATCH_WIN = 1;

    private const int MATCH_DRAW = 0;

    private const int MAX_TIME_NETWORK_ERROR = 20;

    /// <summary>
    /// Values stored in abandonado and sent with the match result. Zero means nobody left, and any
    /// positive value makes playerHasLeft true.
    /// </summary>
    private const int HAS_LEFT_BY_AFK = 1;

    private const int HAS_LEFT_BY_USER_ACTION = 2;

    /// <summary>
    /// Doubles as the matchmaking wait before falling back to a bot and as the timeout that fires
    /// NetworkError while waiting for a connection or for the coin result.
    /// </summary>
    private const float maxTimeMatchmaking = 20f;

    private const float maxTimeMatchmakingOnTournament = 40f;

    public static GameManager instance;

    /// <summary>
    /// Number of AFK turns the user may accumulate. EndTurn ends the match only once the counter
    /// exceeds this value, so with 3 the fourth AFK turn loses.
    /// </summary>
    public static int maxAfkTurns = 3;

    /// <summary>
    /// Shared turn indicator. Positive means the local user plays, negative means the remote player
    /// plays, and 0 means the coin has not been resolved. EndTurn flips the sign after every play.
    /// </summary>
    public static int turn;

    /// <summary>
    /// Seconds allowed per turn. It is replaced by the configured fast-match time when that special
    /// rule applies.
    /// </summary>
    private float turnTime = 20f;

    /// <summary>
    /// Cleared when a bot takes over. After that, ExecuteLocalPlayerDisconnect ignores connection
    /// loss.
    /// </summary>
    private bool isOnlineGame = true;

    /// <summary>
    /// Read from the user's league when the component is constructed. The legend end screen
    /// therefore compares against the league the match started with, not the league after any
    /// promotion.
    /// </summary>
    private int rangoInicial = User.instance.league;

    public Player userPlayer;

    public RemotePlayer remotePlayer;

    public Text scoreHome;

    public Text scoreRival;

    public PlaysAnimationManager playsAnimationManager;

    public SoundGameManager sound;

    public Transform canvasOverlay;

    public Transform OverlayPosition;

    public Camera blurCamera;

    public BoardManager board;

    [HideInInspector]
    public bool gameEnded;

    [HideInInspector]
    public bool gameStarted;

    [HideInInspector]
    public bool conAmigo;

    public NetworkUIManager netUIManager;

    public HeaderInfoManager headerManager;

    public VsUIManager vsUIManager;

    public Material tokenMaterial;

    public Material tokenRivalMaterial;

    public CtrlMoneda moneda_Pref;

    public Transform moneda_pos;

    public SpecialGameIntro introSpecialMatch;

    public TimeBar userTimeBar;

    public TimeBar rivalTimeBar;

    /// <summary>
    /// Time.time at which the current turn began. All remaining-time calculations are measured from
    /// this value.
    /// </summary>
    protected float turnTimeStartedAt;

    private int lastHomeScore;

    private int lastRivalScore;

    /// <summary>
    /// Set once the handshake begins, so that repeated join or connection events cannot start a
    /// second handshake.
    /// </summary>
    private bool handShakeStarted;

    public SpecialRule specialRule;

    /// <summary>
    /// Set by CheckWhoStart on the side that flipped the coin, and read only for the analytics
    /// events in ShowFinalScreen.
    /// </summary>
    private bool empiezaPrimero;

    private AsyncOperation async;

    private int win;

    private int partidosJugados;

    private int partidosJugadosAmigos;

    private int partidosGanados;

    /// <summary>
    /// Set by ConfigureInitialTurn. CheckCoinFailed tests it to tell whether the coin result
    /// arrived in time.
    /// </summary>
    private bool coinWasFlipped;

    /// <summary>
    /// Match key returned by the backend when the match is registered. It stays null if the
    /// registration answer has a bad status, and StoreMatchResult sends whatever value it holds.
    /// </summary>
    private string backendMatchKey;

    /// <summary>
    /// Abandon reason, using the HAS_LEFT values. When nonzero, it suppresses ShowFinalScreenUI
    /// because the quit and AFK paths already start their own defeat screen.
    /// </summary>
    private int abandonado;

    private DailyRewardsManager.MatchStatisticsForRewards matchStats = new DailyRewardsManager.MatchStatisticsForRewards();

    public GameObject congratulationsPrefab;

    /// <summary>
    /// Allows exactly one retry of a random room join after the first failure before the manager
    /// creates its own room.
    /// </summary>
    private bool firstTry = true;

    /// <summary>
    /// Publishes this instance and resets the shared turn to the undecided value 0.
    /// ShowCoinAndHeader waits on that value, so a turn left over from an earlier match would skip
    /// the wait.
    /// </summary>
    private void Awake()
    {
        GameManager.instance = this;
        GameManager.turn = 0;
    }

    /// <summary>
    /// Registers this manager with the network layer and fills the local player's data before
    /// starting the network, because the handshake and the bot setup read both.
    /// </summary>
    private void Start()
    {
        if (PhotonManager.IsTournamentMatch())
        {
            board.SetupPlayoffLogotype();
        }

        NetworkManager.instance.gm = this;
        SetUserLocalData();
        NetworkStart();
        FyberPRINOTRA.instance.RequestVideo(true);
        IncreaseMatchesPlayed();
    }

    /// <summary>
    /// Tournament matches never use the easy bot, whatever the user object asks for.
    /// </summary>
    private bool ShouldPlayAgainstBot()
    {
        return User.instance.ShouldPlayAgainstBot() && !PhotonManager.IsTournamentMatch();
    }


    /// <summary>
    /// Keeps a persistent match counter in PlayerPrefs. Once the count reaches 25 or 250, the
    /// matching achievement is reported again on every later match.
    /// </summary>
    private void IncreaseMatchesPlayed()
    {
        partidosJugados = PlayerPrefs.GetInt("partidosJugados");
        partidosJugados++;
        PlayerPrefs.SetInt("partidosJugados", partidosJugados);
        if (partidosJugados >= 25)
        {
            GPGServices.ReportAchievement(GPGServices.GPGAchievement.Jugon);
        }
        if (partidosJugados >= 250)
        {
            GPGServices.ReportAchievement(GPGServices.GPGAchievement.Jugon2);
        }
    }

    /// <summary>
    /// Same pattern for friend matches, with thresholds of 5 and 50.
    /// </summary>
    private void IncreaseFriendMatchesPlayed()
    {
        partidosJugadosAmigos = PlayerPrefs.GetInt("partidosJugadosAmigos");
        partidosJugadosAmigos++;
        PlayerPrefs.SetInt("partidosJugadosAmigos", partidosJugadosAmigos);
        if (partidosJugadosAmigos >= 5)
        {
            GPGServices.ReportAchievement(GPGServices.GPGAchievement.Amistad);
        }
        if (partidosJugadosAmigos >= 50)
        {
            GPGServices.ReportAchievement(GPGServices.GPGAchievement.Amistad2);
        }
    }

    /// <summary>
    /// Fills the remote player with backend rival data only if no user ID has been set yet. If a
    /// real opponent or a bot setup arrived first, this late callback leaves the remote player
    /// unchanged.
    /// </summary>
    private void GetRivalDataCB(SimpleJSON.JSONNode response)
    {
        if(!string.IsNullOrEmpty(remotePlayer.GetUserID()))
        {
            return;
        }

        remotePlayer.SetLineUp(response["Matches"]["players"].Value);
        remotePlayer.SetUsername(response["Matches"]["name"].Value);
        remotePlayer.SetUserID("0");
        // The ID "0" is the same one used for bots. The division is picked at random between
        // Player.MAX_DIVISION and the user's own division.
        remotePlayer.SetDivision(UnityEngine.Random.Range(Player.MAX_DIVISION, userPlayer.GetDivision()));
    }

    protected void SetUserLocalData()
    {
        User user = User.instance;
        userPlayer.SetUsername(user.name);
        userPlayer.SetDivision(User.instance.league);
        userPlayer.SetTeamID(User.instance.GetFranchiseID());
        userPlayer.SetUserID(User.instance.id.ToString());
        userPlayer.SetFacebookID(FacebookFacade.userFBId);
    }

    /// <summary>
    /// Handler fired once the connection is ready. It removes the private-match spinner and disarms
    /// the pending NetworkError timer before matchmaking starts.
    /// </summary>
    private void NetworkRestart()
    {
        if (PhotonManager.isPrivateMatch)
        {
            UIOverlayManager.DestroySpinner();
        }

        CancelInvoke("NetworkError");
        InitMatch();
    }

    /// <summary>
    /// Reached when the connection times out or reports an error. It reports the error and leaves
    /// the match through RestartGame.
    /// </summary>
    private void NetworkError()
    {
        FabricReporting.ReportarError("NetworkError", "Network error photon");
        Debug.Log("Network error photon");
        RestartGame();
    }

    /// <summary>
    /// Observers and the timeout are registered before Connect is called, so that a connection
    /// event raised quickly is not missed.
    /// </summary>
    private void Reconnect()
    {
        WaitToConnectionReady();

        PhotonManager photonManager = PhotonManager.instance;
        photonManager.Connect();
    }

    /// <summary>
    /// Private matches only need the Connected event, while public matchmaking waits for
    /// ConnectedAndReady. Either way, the ConnectionError observer and a 20 second timer route
    /// failures to NetworkError.
    /// </summary>
    private void WaitToConnectionReady()
    {
        PhotonManager photonManager = PhotonManager.instance;
        if (PhotonManager.isPrivateMatch)
        {
            UIOverlayManager.CreateTimedSpinner(0f);
            photonManager.AddObserver(PhotonManager.Events.Connected, NetworkRestart);
        }
        else
        {
            netUIManager.LookingForOpponent();
            photonManager.AddObserver(PhotonManager.Events.ConnectedAndReady, NetworkRestart);
        }

        photonManager.AddObserver(PhotonManager.Events.ConnectionError, NetworkError);
        Invoke("NetworkError", maxTimeMatchmaking);
    }

    /// <summary>
    /// Branches on the match type. A private match goes straight to the handshake and shows the VS
    /// overlay at once. A public match shows the searching UI and then configures a bot or joins a
    /// room.
    /// </summary>
    private void InitMatch()
    {
        NetworkManager networkManager = NetworkManager.instance;
        if (PhotonManager.isPrivateMatch)
        {
            conAmigo = true;
            AnalyticsPRINOTRA.Event_Begin_Game_Friend();
            IncreaseFriendMatchesPlayed();
            StartHandShake();

            vsUIManager.Show(userPlayer, remotePlayer);
            headerManager.SetHeaderInfo(userPlayer, remotePlayer);
        }
        else
        {
            netUIManager.LookingForOpponent();
            networkManager.ResetStatus();

            // For a bot match, ConfigureEasyBot already switches to offline play and flips the
            // coin, so the room-joining code below is skipped.
            bool playAgainstBot = ShouldPlayAgainstBot();
            if (playAgainstBot)
            {
                ConfigureEasyBot();
            }
            else if (!PhotonManager.IsTournamentMatch())
            {
                // A lost session matters only before the match starts, as OnSessionLost checks.
                // The rival data request is made in parallel with room joining.
                Services servicesInstance = Services.instance;
                servicesInstance.AddObserver(Services.Events.SessionLost, OnSessionLost, null);
                servicesInstance.GetRivalData(User.instance.league, GetRivalDataCB);

            }
            else
            {
                ConfigureTournamentBot();
            }

            if (playAgainstBot)
            {
                return;
            }

            // Observers are registered before the join request. If JoinRandomRoom returns false,
            // they are removed so that no stale handler fires later.
            networkManager.AddObserver(PhotonManager.Events.JoinedRoom, OnJoinRoom);
            networkManager.AddObserver(PhotonManager.Events.FailedJoinRoom, OnFailedJoinRoom);
            if (!networkManager.JoinRandomRoom(false))
            {
                networkManager.CancelObserver(PhotonManager.Events.JoinedRoom);
                networkManager.CancelObserver(PhotonManager.Events.FailedJoinRoom);
            }
        }
    }

    /// <summary>
    /// Ignored once play has begun. Before that, a lost session sends the user back through
    /// RestartGame.
    /// </summary>
    private void OnSessionLost()
    {
        if (gameStarted)
        {
            return;
        }

        RestartGame();
    }

    /// <summary>
    /// First failure: it retries once with JoinRandomRoom(true), and re-registers the observer
    /// because it may have been consumed. Second failure, or a refused retry: it stops waiting for
    /// a join, creates its own room, treats a connecting player as a join, and arms the bot
    /// fallback.
    /// </summary>
    private void OnFailedJoinRoom()
    {
        NetworkManager networkManager = NetworkManager.instance;
        bool isTerminalError = false;

        if(firstTry)
        {
            firstTry = false;

            networkManager.AddObserver(PhotonManager.Events.FailedJoinRoom, OnFailedJoinRoom);
            if(!networkManager.JoinRandomRoom(true))
            {
                networkManager.CancelObserver(PhotonManager.Events.FailedJoinRoom);
                isTerminalError = true;
            }
        }
        else
        {
            isTerminalError = true;
        }

        if(isTerminalError)
        {
            networkManager.CancelObserver(PhotonManager.Events.JoinedRoom);
            networkManager.AddObserver(PhotonManager.Events.PlayerConnected, OnJoinRoom);

            // Falls back to a bot after 20 seconds, or 40 seconds in a tournament, unless
            // OnJoinRoom cancels this timer when an opponent is ready.
            Invoke("CambiarABot", MaxTimeToWait());
            networkManager.CreateTurnbasedRoom();
        }
    }

    private void OnRemotePlayerJoined()
    {
        StartHandShake();
    }

    /// <summary>
    /// Also used as the PlayerConnected handler. When the room is ready, it cancels the bot
    /// fallback and starts the handshake. A full room aborts to the Home scene. When alone, it
    /// takes room ownership and waits for a player with the bot fallback armed.
    /// </summary>
    private void OnJoinRoom()
    {
        NetworkManager networkManager = NetworkManager.instance;
        if (networkManager.IsReadyToStartMatch())
        {
            CancelInvoke("CambiarABot");
            StartHandShake();
        }
        else
        {
            if(networkManager.IsOnAFullRoom())
            {
                FabricReporting.ReportarError("OnJoinRoom", "IsOnAFullRoom");

                UIOverlayManager.CreateErrorOverlay("Something went horribly wrong. Please try again.", null);
                // Message processing is paused before the scene load so that network events are
                // not dispatched to objects being destroyed. The same order is used in every scene
                // change in this class.
                PhotonNetwork.isMessageQueueRunning = false;
                SceneManager.LoadScene("Home");
            }
            else if (networkManager.IsAloneAtRoom())
            {
                networkManager.SetAsRoomOwner();
                Invoke("CambiarABot", MaxTimeToWait());
                networkManager.AddObserver(PhotonManager.Events.PlayerConnected, OnJoinRoom);
            }
        }
    }

    /// <summary>
    /// Builds the bot lineup from the user's tournament card keys. Keys 3, 7 and 9 give ",3,7,9",
    /// and Substring(1) drops the leading comma to give "3,7,9". With no keys, Substring(1) on the
    /// empty string throws.
    /// </summary>
    private void ConfigureTournamentBot()
    {
        string botPlayAs = string.Empty;

        foreach (int key in User.instance.tournamentLineUpCards.Keys)
        {
            botPlayAs = botPlayAs + "," + key;
        }

        botPlayAs = botPlayAs.Substring(1);
        remotePlayer.SetLineUp(botPlayAs);
        remotePlayer.SetUsername(GetRandomName());
        remotePlayer.SetUserID("0");
        remotePlayer.SetDivision(UnityEngine.Random.Range(Player.MAX_DIVISION, userPlayer.GetDivision()));
    }

    /// <summary>
    /// Picks one name uniformly from the fixed list. Random.Range with integers excludes the upper
    /// bound, so every index is valid.
    /// </summary>
    private string GetRandomName()
    {
        string[] rivals = new string[] {
                                        "Aaron", "Abel", "Abigail", "Abraham", "Albert", "Ada",
                                        "Christopher","Ryan","Ethan","John","Zoey","Sarah",
                                        "Michelle","Samantha","Adam","Peter","James","Robert",
                                        "Michael","David","Richard","Charles","Joseph","Josh",
                                        "Daniel","Mark","Steven","Kevin","Dennis","Larry",
                                        "Terry","Samuel","Steve","Lou","Ben","Sam","Matt","Nick","Mike","Brian",
                                        
                                        "Isabella","Francesco","Giovanni","Adriano","Luca","Gian","GianMarco",
                                        "Giancarlo","Angelo","Gino","Gio","Pietro","Andrea","Enzo","Leonardo",
                                        "Gianluigi","Marcello","Salvatore","Matteo","Rocco","Alessandro",
                                        "Valentina","Enrico","Dino",
                                        
                                        "Abdullah","Ahmet","Arda","Ayberk","Berkant","Bulut","Can","Cemal",
                                        "Demir","Ekrem","Fahri","Fatih","Galip","Hakan","Haluk","Hasan","Ibrahim",
                                        "Kasim","Mahmut","Mesut","Nur","Osman","Ozan","Sabah","Sahin","Sekan",
                                        "Umut",
                                        
                                        "Antonio","Juanjo","Raúl","Fernando","Carmen","Merce","Carlos","Jorge","Enrique","Manuel","Pepe","Vicente","Alex","Fran","David","Victoria","Héctor","Laura","Diego","Santi","Javi","Ruben","Samuel","Fede"
                                        };

        int i = UnityEngine.Random.Range(0, rivals.Length);
        return rivals[i];
    }

    /// <summary>
    /// Sets up a tutorial-style AI opponent and immediately switches to offline play. CambiarABot
    /// also flips the coin, so the match proceeds without any room. It also records in PlayerPrefs
    /// that a first match was played.
    /// </summary>
    private void ConfigureEasyBot()
    {
        User.instance.FinishMatchAgainstBot();

        remotePlayer.SetLineUp(CardRepository.Instance.GetBotLineUpAsString());
        remotePlayer.SetUsername(GetRandomName());
        remotePlayer.SetUserID("0");
        remotePlayer.SetDivision(UnityEngine.Random.Range(Player.MAX_DIVISION, userPlayer.GetDivision()));
        remotePlayer.LoadTutorialAI();
       
        CambiarABot();
        PlayerPrefs.SetInt("JugadoPrimerPartido", 1);
    }

    /// <summary>
    /// Chooses the entry point by connection state. It reconnects when disconnected, waits when
    /// connected but not ready (public matches only), and otherwise starts matchmaking. Without a
    /// NetworkManager, it does nothing.
    /// </summary>
    private void NetworkStart()
    {
        NetworkManager networkManager = NetworkManager.instance;
        if (networkManager == null)
        {
            return;
        }
        PhotonManager photonManager = PhotonManager.instance;
        if (!photonManager.IsConnected())
        {
            Reconnect();
        }
        else if (!photonManager.IsConnectedAndReady() && !PhotonManager.isPrivateMatch)
        {
            WaitToConnectionReady();
        }
        else
        {
            InitMatch();
        }
    }

    /// <summary>
    /// Waits 3 seconds, recreates the PhotonManager from the Resources prefab if none exists, waits
    /// 3 more seconds and restarts the network flow.
    /// </summary>
    private IEnumerator ReinitializeNetwork()
    {
        yield return new WaitForSeconds(3f);
        PhotonManager photonManager = PhotonManager.instance;
        if (photonManager == null)
        {
            photonManager = (PhotonManager)UnityEngine.Object.Instantiate(Resources.Load("Networking/PhotonManager"));
            photonManager.Init();
        }
        yield return new WaitForSeconds(3f);
        NetworkStart();
    }

    /// <summary>
    /// Mid-match takeover when the opponent leaves. The AI is loaded before the switch so the bot
    /// can play immediately.
    /// </summary>
    private void ConfigureBot()
    {
        remotePlayer.LoadTutorialAI();
        CambiarABotInGame();
    }

    /// <summary>
    /// Unlike CambiarABot, no coin is flipped because the match is already running. The bot plays a
    /// card at once, which assumes the remote side holds the turn or handles it.
    /// </summary>
    private void CambiarABotInGame()
    {
        NetworkManager networkManager = NetworkManager.instance;
        networkManager.LeaveRoom();
        networkManager.LeaveLobby();
        networkManager.JoinLobby();

        remotePlayer.StartBot();
        isOnlineGame = false;
        remotePlayer.PlayCard();
    }

    /// <summary>
    /// Nothing happens after the end. Before the start, the departure counts as a failed handshake
    /// and the user goes back. During play, a bot replaces the opponent.
    /// </summary>
    public void ExecuteOpponnentLeft()
    {
        if(gameEnded)
        {
            return;
        }

        if (!gameStarted)
        {
            SetHasHandShakeFailed();
        }
        else
        {
            ConfigureBot();
        }
    }

    public bool playerHasLeft()
    {
        return abandonado > 0;
    }

    /// <summary>
    /// Only matters for online games that are still running. Before the start the user just leaves.
    /// During play the match ends as a 0–1 loss and the final screen runs.
    /// </summary>
    public void ExecuteLocalPlayerDisconnect()
    {
        if (!isOnlineGame || gameEnded)
        {
            return;
        }

        if (!gameStarted)
        {
            GoBackScene();
        }
        else
        {
            gameEnded = true;
            userPlayer.score = 0;
            remotePlayer.score = 1;

            AnalyticsPRINOTRA.Event_Lost_For_Disconnect();
            ShowFinalScreen();
        }
    }

    /// <summary>
    /// Escape is the Android back key in Unity. It cancels matchmaking while the cancel button is
    /// visible, and otherwise opens the in-game back menu once the match has started.
    /// </summary>
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && CanProcessBackButton())
        {
            if (netUIManager.cancelLookingForOpponentButton.activeInHierarchy)
            {
                GoBackScene();
            }
            else if (gameStarted)
            {
                OptionsManager.instance.BotonBack();
            }
        }
    }

    /// <summary>
    /// Override point for scenes that must block the back key.
    /// </summary>
    protected virtual bool CanProcessBackButton()
    {
        return true;
    }


    private float MaxTimeToWait(){
        
        if(!PhotonManager.IsTournamentMatch())
        {
            return maxTimeMatchmaking;
        }
        
        return maxTimeMatchmakingOnTournament;
    }

    /// <summary>
    /// Pre-match bot fallback. It leaves the room and lobby, rejoins the lobby, starts the bot and
    /// runs the local coin flip. Clearing isOnlineGame afterwards makes later disconnects harmless.
    /// </summary>
    private void CambiarABot()
    {
        NetworkManager networkManager = NetworkManager.instance;
        networkManager.LeaveRoom();
        networkManager.LeaveLobby();
        networkManager.JoinLobby();

        remotePlayer.StartBot();
        FlipInitialCoin();
        isOnlineGame = false;
    }

    /// <summary>
    /// Guarded so that only the first caller proceeds. It copies the opponent's data, hides the
    /// room from matchmaking and disables cancel, then gives the peers 2.5 seconds to exchange data
    /// before FinishHandshake checks the result.
    /// </summary>
    public void StartHandShake()
    {
        if (handShakeStarted)
        {
            return;
        }

        NetworkManager networkManager = NetworkManager.instance;
        networkManager.FillRemotePlayerInfo(remotePlayer);
        networkManager.HideRoom();
        netUIManager.DisableCancelLookingForOpponentButton();
        handShakeStarted = true;

        Invoke("FinishHandshake", 2.5f);
    }

    private void SetHasHandShakeFailed()
    {
        Debug.Log("Handshake failed - Restarting game (going home)");
        RestartGame();
    }

    /// <summary>
    /// The room owner flips the coin. The remote-side peer instead waits 5.5 seconds for the coin
    /// event, and if it has not arrived, CheckCoinFailed aborts. A room that is not ready, or a
    /// missing network manager, also aborts.
    /// </summary>
    private void FinishHandshake()
    {
        NetworkManager networkManager = NetworkManager.instance;

        if(networkManager == null)
        {
            Debug.Log(" ------------------- NETMANAGER NULL");
        }
        if(networkManager != null && !networkManager.IsReadyToStartMatch())
        {
            Debug.Log(" ------------------- NO IsReadyToStartMatch");
        }

        if ( networkManager != null && networkManager.IsReadyToStartMatch())
        {
            Debug.Log("HandShake ended successfully");
            if (networkManager.IsRemotePlayer())
            {
                Invoke("CheckCoinFailed", 5.5f);
            }
            else
            {
                FlipInitialCoin();
            }
        }
        else
        {
            Debug.Log(" ------------------- HandShake ended FAILED -------------------");
            SetHasHandShakeFailed();
        }
    }

    /// <summary>
    /// Fires only if ConfigureInitialTurn has not run. That method both sets coinWasFlipped and
    /// cancels this timer.
    /// </summary>
    private void CheckCoinFailed()
    {
        if (!coinWasFlipped)
        {
            Debug.Log(" ------------------- CheckCoinFailed !! -------------------");
            SetHasHandShakeFailed();
        }
    }

    /// <summary>
    /// Order matters here. The rule is decided and applied first so that GetRuleInfo can read the
    /// board layout when CheckWhoStart sends the coin event.
    /// </summary>
    protected virtual void FlipInitialCoin()
    {
        DecideRules();
        ApplyRules();
        ConfigureInitialTurn();
        CheckWhoStart();
    }

    /// <summary>
    /// Weighted draw over cumulative probabilities. With fast 0.1, block 0.2 and bonus 0.1, a draw
    /// of 0.25 is above 0.1 but within 0.3, so it selects block. The rule is applied only if both
    /// divisions meet that rule's minDivision test, and otherwise stays NONE. Draws above the sum
    /// also give NONE.
    /// </summary>
    private void DecideRules()
    {
        specialRule = SpecialRule.NONE;

        // Tournament and bot matches always play without a special rule.
        if (PhotonManager.isTournamentMatch || remotePlayer.IsBot())
        {
            return;
        }

        int userDivision = User.instance.league;
        int remoteDivision = remotePlayer.GetDivision();

        float currentProbability = 0f;
        float random = UnityEngine.Random.Range(0f, 1f);

        if (random <= currentProbability + Config.specialMatchConfig.fastMatchData.probability)
        {
            if (Config.specialMatchConfig.fastMatchData.minDivision >= userDivision &&
                 Config.specialMatchConfig.fastMatchData.minDivision >= remoteDivision)
            {
                specialRule = SpecialRule.FAST_MATCH;
            }
            return;
        }
        currentProbability += Config.specialMatchConfig.fastMatchData.probability;

        if (random <= currentProbability + Config.specialMatchConfig.blockMatchData.probability)
        {
            if (Config.specialMatchConfig.blockMatchData.minDivision >= userDivision &&
                 Config.specialMatchConfig.blockMatchData.minDivision >= remoteDivision)
            {
                specialRule = SpecialRule.BLOCK_MATCH;
            }
            return;
        }
        currentProbability += Config.specialMatchConfig.blockMatchData.probability;

        if (random <= currentProbability + Config.specialMatchConfig.bonusMatchData.probability)
        {
            if (Config.specialMatchConfig.bonusMatchData.minDivision >= userDivision &&
                Config.specialMatchConfig.bonusMatchData.minDivision >= remoteDivision)
            {
                specialRule = SpecialRule.BONUS_MATCH;
            }
            return;
        }
    }

    /// <summary>
    /// Receiving side of the coin flip. The sender's turn value is negated because the sender's
    /// user is this side's opponent: a received 1 becomes -1 here.
    /// </summary>
    public void SetInitialTurnFromRemote(int turn)
    {
        ConfigureInitialTurn();
        SetFirstUserTurn(turn);
    }

    /// <summary>
    /// Receiving side of the rule decision. The int is cast back to the enum, and the sender's
    /// layout data is applied to the board.
    /// </summary>
    public void SetSpecialRules(int remoteRules, string additionalData)
    {
        specialRule = (SpecialRule)remoteRules;
        ApplyRules(additionalData);
    }

    /// <summary>
    /// Called with no data on the deciding side and with the received data on the other side.
    /// SpecialRule.NONE leaves the turn time and the board unchanged.
    /// </summary>
    private void ApplyRules(string additionalData = null)
    {
        switch (specialRule)
        {
            case SpecialRule.FAST_MATCH:
                turnTime = Config.specialMatchConfig.fastMatchTurnTime;
                break;
            case SpecialRule.BLOCK_MATCH:
                board.celdasReglasEspeciales.SetupBlockMatch(additionalData);
                break;
            case SpecialRule.BONUS_MATCH:
                board.celdasReglasEspeciales.SetupBonusMatch(additionalData);
                break;
        }
    }

    /// <summary>
    /// Runs on both sides once the coin is settled. Private matches showed the VS overlay in
    /// InitMatch, so only public matches schedule it here, after 2.5 seconds.
    /// </summary>
    private void ConfigureInitialTurn()
    {
        CancelInvoke("CheckCoinFailed");
        coinWasFlipped = true;
        netUIManager.Playing();

        if (!PhotonManager.isPrivateMatch)
        {
            Invoke("ConfigureVSOverlayAndHeader", 2.5f);
        }
    }

    private void ConfigureVSOverlayAndHeader()
    {
        vsUIManager.Show(userPlayer, remotePlayer);
        headerManager.SetHeaderInfo(userPlayer, remotePlayer);
    }

    /// <summary>
    /// Fair 50/50 draw. When Random.value is at most 0.5, turn becomes -1 and empiezaPrimero is set
    /// true. Otherwise turn is 1 and the flag is false. The value is sent together with the rule
    /// and its board data.
    /// </summary>
    private void CheckWhoStart()
    {
        if (UnityEngine.Random.value <= 0.5f)
        {
            turn = -1;
            empiezaPrimero = true;
        }
        else
        {
            turn = 1;
            empiezaPrimero = false;
        }

        NetworkManager.instance.SendFlippedCoinEv(turn, (int)specialRule, GetRuleInfo());
    }

    /// <summary>
    /// Serializes the special cells for the two rules that change the board. Other rules send an
    /// empty string.
    /// </summary>
    private string GetRuleInfo()
    {
        if (specialRule == SpecialRule.BLOCK_MATCH)
        {
            return board.celdasReglasEspeciales.GetBlockCellInfo();
        }
        else if (specialRule == SpecialRule.BONUS_MATCH)
        {
            return board.celdasReglasEspeciales.GetBonusCellInfo();
        }

        return string.Empty;
    }

    public void FinishVSOverlay()
    {
        StartCoroutine(ShowCoinAndHeader());
    }

    /// <summary>
    /// Waits briefly, then blocks until turn is nonzero, meaning a coin result exists. A
    /// NetworkError timer runs meanwhile. The special-match intro then plays, and its callback
    /// continues to ShowCoin.
    /// </summary>
    private IEnumerator ShowCoinAndHeader()
    {
        yield return new WaitForSeconds(0.25f);
        Invoke("NetworkError", maxTimeMatchmaking);
        yield return new WaitUntil(() => turn != 0);
        CancelInvoke("NetworkError");
        introSpecialMatch.gameObject.SetActive(true);
        introSpecialMatch.Set(specialRule, ShowCoin);
    }

    /// <summary>
    /// The coin animation is given 7 seconds before play starts.
    /// </summary>
    private void ShowCoin()
    {
        InstanciarMoneda();
        headerManager.ActiveHeader();
        Invoke("ProcessAndStartMatch", 7f);
    }

    /// <summary>
    /// turnTimeStartedAt is set before gameStarted, so the first turn's timer is measured from this
    /// point. IsPlayerTurn returns false until gameStarted is set.
    /// </summary>
    private void ProcessAndStartMatch()
    {
        board.SetInitialBorder(turn == 1);
        turnTimeStartedAt = Time.time;
        gameStarted = true;
        InitializeMatch();
    }

    /// <summary>
    /// Parameter shadows the static field, so the class name is needed to assign it.
    /// </summary>
    private void SetFirstUserTurn(int turn)
    {
        GameManager.turn = turn * -1;
    }

    /// <summary>
    /// The coin receives the turn value to show the matching side, and both team IDs for its faces.
    /// </summary>
    private void InstanciarMoneda()
    {
        CtrlMoneda moneda = Instantiate(moneda_Pref);
        moneda.valor = turn;
        moneda.transform.SetParent(moneda_pos);
        moneda.SetupMoneda(userPlayer.GetTeamID(), remotePlayer.GetTeamID());
    }

    /// <summary>
    /// Keeps the backend key only when the status is accepted. A failed registration leaves
    /// backendMatchKey unchanged.
    /// </summary>
    private void InitMatchCallback(SimpleJSON.JSONNode response)
    {
        if (!Services.IsCorrectStatus(response["status"].AsInt))
        {
            return;
        }

        backendMatchKey = (string)response["key"];
    }

    /// <summary>
    /// Registers the match with the regular or the tournament backend, then colors the tokens,
    /// plays queued cards and starts the first turn's timers. CheckLocalUserTurn must run after
    /// gameStarted is true, or IsPlayerTurn treats nobody as active.
    /// </summary>
    protected virtual void InitializeMatch()
    {
        if (!PhotonManager.isTournamentMatch)
        {
            Services services = Services.instance;
            services.InitializeMatch(GenerateMatchID(), remotePlayer.GetUserID(), InitMatchCallback);

        }
        else
        {
            ServicesTournament servicesTournament = ServicesTournament.GetInstance();
            servicesTournament.StartMatch(GenerateMatchID(), remotePlayer.GetUserID(), InitMatchCallback);
        }

        SetupColoresToken();
        board.PlayPendingCards();
        LogInitialEvents();
        CheckLocalUserTurn();
        CheckBotTurn();
    }

    private void LogInitialEvents()
    {
        User user = User.instance;
        AnalyticsPRINOTRA.Log_Board();
        AnalyticsPRINOTRA.Event_Begin_Game(user.league, user.stars, user.coins, user.collection.Count, (int)specialRule);
        AnalyticsPRINOTRA.First_game_Began();
    }

    /// <summary>
    /// Can go negative once the turn time has passed. Started at 100, with a 20 second turn, at
    /// time 105 it returns 15.
    /// </summary>
    public float GetRemainingTime()
    {
        return turnTimeStartedAt + turnTime - Time.time;
    }

    public float GetTrueRemainingTime()
    {
        return turnTimeStartedAt + turnTime - Time.time;
    }

    /// <summary>
    /// Fraction of the turn left, clamped to 0 after expiry. The example above gives 15 / 20 =
    /// 0.75.
    /// </summary>
    public float GetRemainingTimePercent()
    {
        if (turnTimeStartedAt + turnTime > Time.time)
        {
            return (turnTimeStartedAt + turnTime - Time.time) / turnTime;
        }
        return 0f;
    }

    /// <summary>
    /// Always false before the start or after the end. Otherwise the sign of turn selects the
    /// player.
    /// </summary>
    public bool IsPlayerTurn(Player p)
    {
        if (gameEnded || !gameStarted)
        {
            return false;
        }
        if (turn < 0 && p.Equals(remotePlayer))
        {
            return true;
        }
        if (turn > 0 && p.Equals(userPlayer))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Score labels are animated only when a score changed since the last turn. The turn sign then
    /// flips and the timer restarts. The AFK limit is checked before the next turn is set up, so a
    /// match lost for AFK stops the timers through gameEnded.
    /// </summary>
    public void EndTurn()
    {
        if (lastHomeScore != userPlayer.getScore())
        {
            updateScore(scoreHome, userPlayer.getScore().ToString());
            lastHomeScore = userPlayer.getScore();
        }
        if (lastRivalScore != remotePlayer.getScore())
        {
            updateScore(scoreRival, remotePlayer.getScore().ToString());
            lastRivalScore = remotePlayer.getScore();
        }
        turn *= -1;
        turnTimeStartedAt = Time.time;

        // With maxAfkTurns at 3, the fourth AFK turn ends the match as a loss with the user's
        // score forced to 0.
        if (userPlayer.afkPlayCounter > maxAfkTurns)
        {
            gameEnded = true;
            userPlayer.score = 0;
            win = MATCH_LOST;
            abandonado = HAS_LEFT_BY_AFK;

            // League 0 shows the legend end screen. Positive leagues, private matches and
            // tournaments use the standard defeat screen.
            if (User.instance.league > 0 || PhotonManager.isPrivateMatch || PhotonManager.isTournamentMatch)
            {
                StartCoroutine(ShowDefeatScreenRoutine(true));
            }
            else
            {
                StartCoroutine(ShowFinalScreenLegend(true));
            }

            StoreMatchResult();
        }

        CheckLocalUserTurn();
        CheckBotTurn();
    }

    /// <summary>
    /// For a bot opponent, it prepares the next hand as soon as the turn passes to it.
    /// </summary>
    protected virtual void CheckBotTurn()
    {
        if (remotePlayer.IsBot() && IsPlayerTurn(remotePlayer))
        {
            remotePlayer.PrepareNextHandToPlay();
        }
    }

    /// <summary>
    /// On the opponent's turn, or after the end, it cancels the user's AFK timer and stops the user
    /// bar. It then either lets the bot play after 2 seconds or runs the rival's bar. On the user's
    /// turn, it starts the user bar and arms the AFK auto-play for turnTime plus 0.5 seconds.
    /// </summary>
    protected virtual void CheckLocalUserTurn()
    {
        if (IsPlayerTurn(remotePlayer) || gameEnded)
        {
            CancelInvoke("ExecuteUsePlayerAFK");
            userTimeBar.FinishTurn();
            if (IsPlayerTurn(remotePlayer) && !gameEnded)
            {
                if (remotePlayer.playAsBot)
                {
                    StartCoroutine(RemotePlayerPlayCard());
                }
                else
                {
                    rivalTimeBar.StartTurn(turnTime);
                }
            }
        }
        else
        {
            rivalTimeBar.FinishTurn();
            Invoke("ExecuteUsePlayerAFK",
                        turnTime + MIN_TIME_TO_PLAY_AFK_USER_TURN);
            userTimeBar.StartTurn(turnTime);
        }
    }

    private IEnumerator RemotePlayerPlayCard()
    {
        yield return new WaitForSeconds(2f);
        remotePlayer.PlayCard();
    }

    /// <summary>
    /// Plays automatically for the user when the turn time runs out.
    /// </summary>
    private void ExecuteUsePlayerAFK()
    {
        userPlayer.PlayAFK();
    }

    /// <summary>
    /// Voluntary abandon, recorded as a 0–1 loss with HAS_LEFT_BY_USER_ACTION. The defeat screen
    /// starts before the result is stored, and the forced 0 score is what gets reported.
    /// </summary>
    public void QuitMatch()
    {
        gameEnded = true;
        userPlayer.score = 0;
        remotePlayer.score = 1;
        win = MATCH_LOST;
        abandonado = HAS_LEFT_BY_USER_ACTION;

        if (User.instance.league > 0 || PhotonManager.isPrivateMatch || PhotonManager.isTournamentMatch)
        {
            StartCoroutine(ShowDefeatScreenRoutine(true));
        }
        else
        {
            StartCoroutine(ShowFinalScreenLegend(true));
        }

        StoreMatchResult();

        AnalyticsPRINOTRA.Event_Finish_Game(userPlayer.score, remotePlayer.score, User.instance.league, User.instance.stars, "Abandoned", 0);
    }

    /// <summary>
    /// Only sends the play event over the network. Subclasses can override it to play locally.
    /// </summary>
    public virtual void PlayCard(CardUI card, Cell cell)
    {
        NetworkManager.instance.SendCardPlayedEv(card, cell);
    }

    /// <summary>
    /// Plays the card.
    /// </summary>
    /// <param name="cardID">Card ID</param>.
    /// <param name="cellI">Cell I</param>.
    /// <param name="cellJ">Cell J</param>.
    /// <param name="top">Top value.</param>
    /// <param name="left">Left value.</param>
    /// <param name="bottom">Bottom value.</param>
    /// <param name="right">Right value.</param>
    public void RemotelyPlayCard(int cardID, int cellI, int cellJ, int top, int left, int bottom, int right, bool shiny)
    {
        remotePlayer.PlayRemotely(cardID, cellI, cellJ, top, left, bottom, right, shiny);
    }

    /// <summary>
    /// The label changes 1 second after the call and restarts its Animation component at the same
    /// moment.
    /// </summary>
    public void updateScore(Text scoreObj, string score)
    {
        StartCoroutine(UpdateScore(scoreObj, score));
    }

    private IEnumerator UpdateScore(Text scoreObj, string score)
    {
        yield return new WaitForSeconds(1f);
        scoreObj.gameObject.GetComponent<Animation>().Play();
        scoreObj.text = score;
    }

    /// <summary>
    /// Counts double and triple flips toward the daily missions only when they happen on the user's
    /// own turn.
    /// </summary>
    public void UpdateMatchStats(bool doubleFlip, bool tripleFlip)
    {
        if (!IsPlayerTurn(userPlayer))
        {
            return;
        }
        if (doubleFlip)
        {
            matchStats.doubleFlips++;
        }
        if (tripleFlip)
        {
            matchStats.tripleFlips++;
        }
    }

    /// <summary>
    /// Shows the play animation, and plays the flip sound 1.5 seconds later only when at least one
    /// token flipped.
    /// </summary>
    public virtual void PlayPlayAnimations(int flips, int rarity = 1)
    {
        playsAnimationManager.PlayAnimation(flips, rarity);

        if (flips > 0)
        {
            StartCoroutine(PlayTokenFlippedSound());
        }
    }

    public void PlayCardMovementSound()
    {
        sound.PlayFx("Movement");
    }

    public IEnumerator PlayCardPlayedSound()
    {
        yield return new WaitForSeconds(0.4f);
        sound.PlayFx("CardDrop");
    }

    protected IEnumerator PlayTokenFlippedSound()
    {
        yield return new WaitForSeconds(1.5f);
        sound.PlayFx("AfterFlip");
    }

    /// <summary>
    /// Parents the congratulation popup under the object named CanvasOverlay, keeping its local
    /// layout, and resets the stored previous division.
    /// </summary>
    public void DisplayScreenAllowAccessTournament()
    {
        GameObject congratulations = Instantiate(congratulationsPrefab);
        congratulations.transform.SetParent(GameObject.Find("CanvasOverlay").transform, false);
        User.instance.ResetPreviousDivision();
    }

    /// <summary>
    /// Tournament matches stay in the scene and reload tournament data behind a spinner. All other
    /// matches clear the rival picture and return to Home.
    /// </summary>
    public virtual void RestartGame()
    {
        NetworkManager.instance.LeaveRoom();
        
        if(PhotonManager.IsTournamentMatch()){
            ServicesTournament.GetInstance().GetTournamentData();
            UIOverlayManager.CreateTimedSpinner(0f);
        }
        else
        {
            ClearFacebookPictureRival();

            PhotonNetwork.isMessageQueueRunning = false;
            SceneManager.LoadScene("Home");
        }
    }

    /// <summary>
    /// Fills the scores into the mission stats and sends them to the regular or tournament backend
    /// along with the match key and abandon reason. Each call also registers a RestoreSession
    /// observer, so the result is sent again after a session restore.
    /// </summary>
    private void StoreMatchResult()
    {
        Services services = Services.instance;
        services.AddObserver(Services.Events.RestoreSession, OnRestoreSession, null);

        matchStats.localScore = userPlayer.getScore();
        matchStats.awayScore = remotePlayer.getScore();

        if (!PhotonManager.isTournamentMatch)
        {
            matchStats.isFriend = PhotonManager.isPrivateMatch;
            services.storeMatchResult(matchStats, remotePlayer.GetUserID(), backendMatchKey, abandonado);

        }
        else
        {
            matchStats.isTorneo = true;
            // Marks the result as coming from the tournament's final round when Tournament.round
            // is final.
            matchStats.isUltimaRondaTorneo = Tournament.round == TournamentRound.final;
            ServicesTournament.GetInstance().EndMatch(matchStats, GenerateMatchID(), backendMatchKey, abandonado);

        }
    }

    private void OnRestoreSession()
    {
        StoreMatchResult();
    }

    /// <summary>
    /// Compares the current scores: 5 to 3 gives MATCH_WIN, 3 to 5 gives MATCH_LOST, and equal
    /// scores give MATCH_DRAW.
    /// </summary>
    private int GetResult()
    {
        if (userPlayer.getScore() > remotePlayer.getScore())
        {
            return MATCH_WIN;
        }
        if (userPlayer.getScore() < remotePlayer.getScore())
        {
            return MATCH_LOST;
        }
        return MATCH_DRAW;
    }

    /// <summary>
    /// Builds "userId-rivalId-seconds", for example "42-0-1000" for a bot rival, then encrypts it.
    /// Each call reads the clock, so calls made in different seconds produce different IDs.
    /// </summary>
    private string GenerateMatchID()
    {
        string text = User.instance.id + "-" + remotePlayer.GetUserID();
        DateTime epochStart = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        int secondsSince1970 = (int)(DateTime.UtcNow - epochStart).TotalSeconds;
        text = text + "-" + secondsSince1970;
        return CryptManager.instance.Encrypt(text);
    }

    /// <summary>
    /// Settles the result, sends it to the backend and logs analytics. The result screen itself is
    /// shown by ShowFinalScreenUI.
    /// </summary>
    public virtual void ShowFinalScreen()
    {
        gameEnded = true;
        win = GetResult();

        if (win == MATCH_WIN)
        {
            if (empiezaPrimero)
            {
                AnalyticsPRINOTRA.Event_Game_Won_Begin_First();
            }
        }
        else if (win == MATCH_LOST)
        {
            if (remotePlayer.playAsBot && !empiezaPrimero)
            {
                AnalyticsPRINOTRA.Event_Game_Won_Begin_First();
            }

            if (empiezaPrimero)
            {
                AnalyticsPRINOTRA.Event_Game_Lost_Begin_First();
            }
        }

        StoreMatchResult();

        if (conAmigo)
        {
            // Reported coins follow a base reward plus a per-score reward. With coinsDraw 5,
            // coinsFlip 2 and a score of 4, the value is 5 + 4 × 2 = 13. Wins use coinsWin as the
            // base, and losses add no base.
            AnalyticsPRINOTRA.Finish_Game_Friend(User.instance.league, Config.coinsDraw + userPlayer.score * Config.coinsFlip, 0, 0);
        }
        if (win == MATCH_DRAW)
        {
            AnalyticsPRINOTRA.Event_Finish_Game(userPlayer.score, remotePlayer.score, User.instance.league, User.instance.stars, "NotAbandoned", Config.coinsDraw + userPlayer.score * Config.coinsFlip);
        }
        else if (win == MATCH_WIN)
        {
            AnalyticsPRINOTRA.Event_Finish_Game(userPlayer.score, remotePlayer.score, User.instance.league, User.instance.stars, "NotAbandoned", Config.coinsWin + userPlayer.score * Config.coinsFlip);
        }
        else
        {
            if (!playerHasLeft())
            {
                AnalyticsPRINOTRA.Event_Finish_Game(userPlayer.score, remotePlayer.score, User.instance.league, User.instance.stars, "NotAbandoned", userPlayer.score * Config.coinsFlip);
            }
            else
            {
                AnalyticsPRINOTRA.Event_Finish_Game(userPlayer.score, remotePlayer.score, User.instance.league, User.instance.stars, "Abandoned", userPlayer.score * Config.coinsFlip);
            }
        }

        AnalyticsPRINOTRA.First_game_Finished();
    }

    /// <summary>
    /// Skipped when the player abandoned, because QuitMatch or the AFK path already started a
    /// screen. It advances the daily missions with this match's stats before choosing the screen.
    /// </summary>
    public void ShowFinalScreenUI()
    {
        if (abandonado > 0)
        {
            return;
        }

        gameEnded = true;

        DailyRewardsManager dailyRewardsManager = User.instance.dailyRewardsData;
        dailyRewardsManager.ProgressMissions(matchStats);
        dailyRewardsManager.SendMetricsOnCompletedMissions();

        if (User.instance.league > 0 || PhotonManager.isPrivateMatch || PhotonManager.isTournamentMatch)
        {
            if (win == MATCH_WIN)
            {
                StartCoroutine(ShowWinScreenRoutine());
                AnalyticsPRINOTRA.Log_You_win();
            }
            else if (win == MATCH_LOST)
            {
                StartCoroutine(ShowDefeatScreenRoutine(false));
                AnalyticsPRINOTRA.Log_You_lose();
            }
            else if (win == MATCH_DRAW)
            {
                StartCoroutine(ShowDrawScreenRoutine());
            }
        }
        else
        {
            StartCoroutine(ShowFinalScreenLegend(false));
        }
    }

    /// <summary>
    /// Legend-league end screen after 1.7 seconds. It shows the change in legend rank as the
    /// current rank minus the previous rank.
    /// </summary>
    private IEnumerator ShowFinalScreenLegend(bool disconnection)
    {
        yield return new WaitForSeconds(1.7f);
        User user = User.instance;
        CtrlFinPartida.LoadLegend(win, userPlayer.score, user.legendRank - user.previousLegendRank, disconnection, OverlayPosition);
        if (win == MATCH_WIN)
        {
            sound.PlayFx("FinalVictoria");
        }
        else if (win == MATCH_DRAW)
        {
            sound.PlayFx("FinalEmpate");
        }
        // Uses the league captured when the component was created, not the current one.
        if (rangoInicial > 0)
        {
            AnalyticsPRINOTRA.Event_Begin_Legend_Division(0, 0, 0, 0, user.collection.Count, 0);
        }
        if (playerHasLeft())
        {
            AnalyticsPRINOTRA.Event_Abandoned_Game();
        }
    }

    /// <summary>
    /// Persists two win counters in PlayerPrefs and reports the second one before the screen delay,
    /// so the counts survive even if the scene changes first.
    /// </summary>
    protected virtual IEnumerator ShowWinScreenRoutine()
    {
        int ganadas = PlayerPrefs.GetInt("ganadas");
        ganadas++;
        PlayerPrefs.SetInt("ganadas", ganadas);

        partidosGanados = PlayerPrefs.GetInt("partidosGanados");
        partidosGanados++;
        PlayerPrefs.SetInt("partidosGanados", partidosGanados);

        GPGServices.SendVictories(partidosGanados);

        // notify wins
        NotifyEvensOnWinGame(partidosGanados);

        // After 3 seconds it raises the double-coin chance, blurs the board and loads the screen
        // that fits the match type.
        yield return new WaitForSeconds(3f);
        GetComponent<DoubleCoin>().AñadirProbabilidad2x(2);
        blurCamera.enabled = true;
        if (PhotonManager.isPrivateMatch)
        {
            CtrlFinPartida.LoadFriend(MATCH_WIN, userPlayer.score, User.instance.league, remotePlayer.GetDivision(), false, OverlayPosition);
        }
        else if (PhotonManager.isTournamentMatch)
        {
            CtrlFinPartida.LoadTournament(MATCH_WIN, userPlayer.score, Tournament.round, false, OverlayPosition);
        }
        else if (User.instance.stars + 1 > DivisionData.GetNumStarsInLeague(User.instance.league))
        {
            // A win that pushes the stars past the league's capacity counts as a division up. From
            // league 1, the player moves into legend play through the legend screen and a league
            // increase. Otherwise the normal win screen is shown.
            AnalyticsPRINOTRA.Log_Division_up();
            if (User.instance.league == 1)
            {
                StartCoroutine(ShowFinalScreenLegend(false));
                User.instance.IncreaseDivisionLeague();
            }
            else
            {
                CtrlFinPartida.LoadNormal(MATCH_WIN, userPlayer.score, false, OverlayPosition);
            }
        }
        else
        {
            CtrlFinPartida.LoadNormal(MATCH_WIN, userPlayer.score, false, OverlayPosition);
        }
    }

    /// <summary>
    /// Fires the external event only when the win count equals exactly 2.
    /// </summary>
    private void NotifyEvensOnWinGame(int quantity)
    {
        if(quantity != AMOUNT_WIN_GAMES_TO_NOTIFY_EVENT)
        {
            return;
        }

        AppsFlyerPRINOTRA.WinFirstTwoGames();
    }

    /// <summary>
    /// playerLeft selects the abandon variant of each defeat screen.
    /// </summary>
    protected virtual IEnumerator ShowDefeatScreenRoutine(bool playerLeft)
    {
        yield return new WaitForSeconds(3f);
        blurCamera.enabled = true;
        if (PhotonManager.isPrivateMatch)
        {
            CtrlFinPartida.LoadFriend(MATCH_LOST, userPlayer.score, User.instance.league, remotePlayer.GetDivision(), playerLeft, OverlayPosition);
        }
        else if (PhotonManager.isTournamentMatch)
        {
            CtrlFinPartida.LoadTournament(MATCH_LOST, userPlayer.score, Tournament.round, playerLeft, OverlayPosition);
        }
        else
        {
            CtrlFinPartida.LoadNormal(MATCH_LOST, userPlayer.score, playerLeft, OverlayPosition);
        }

        if (playerHasLeft()) AnalyticsPRINOTRA.Event_Abandoned_Game();
    }

    /// <summary>
    /// Same screen selection as the defeat screen, but for a draw and never with the abandon
    /// variant.
    /// </summary>
    protected virtual IEnumerator ShowDrawScreenRoutine()
    {
        yield return new WaitForSeconds(3f);
        blurCamera.enabled = true;
        if (PhotonManager.isPrivateMatch)
        {
            CtrlFinPartida.LoadFriend(MATCH_DRAW, userPlayer.score, User.instance.league, remotePlayer.GetDivision(), false, OverlayPosition);
        }
        else if (PhotonManager.isTournamentMatch)
        {
            CtrlFinPartida.LoadTournament(MATCH_DRAW, userPlayer.score, Tournament.round, false, OverlayPosition);
        }
        else
        {
            CtrlFinPartida.LoadNormal(MATCH_DRAW, userPlayer.score, false, OverlayPosition);
        }

    }

    /// <summary>
    /// Disconnects from Photon on quit while a network manager exists.
    /// </summary>
    public void OnApplicationQuit()
    {
        if (NetworkManager.instance != null)
        {
            PhotonNetwork.Disconnect();
        }
    }

    /// <summary>
    /// Preloads Home without activating it. With allowSceneActivation false, the operation does not
    /// finish until activation is allowed.
    /// </summary>
    private IEnumerator CargaEscenas()
    {
        async = SceneManager.LoadSceneAsync("Home");
        async.allowSceneActivation = false;
        yield return async;
    }

    public void ActivarSonidoMoneda()
    {
        sound.PlayFx("monedaRotatoria10", 0.2f);
    }

    /// <summary>
    /// Sets the shared token materials from the team colors. Every token using these materials
    /// changes at once.
    /// </summary>
    protected void SetupColoresToken()
    {
        tokenMaterial.color = TeamsUtil.GetColorPrincipalTeam(true);

        tokenRivalMaterial.color = TeamsUtil.GetColorPrincipalVisitante();
    }

    /// <summary>
    /// Ends any pending friend request and clears the rival picture. It then returns to the
    /// tournament scene or to Home, pausing network messages first.
    /// </summary>
    private void GoBackScene()
    {
        FriendRequestManager.GetInstance().FinishRequest();
        ClearFacebookPictureRival();

        if (PhotonManager.IsTournamentMatch())
        {
            PhotonNetwork.isMessageQueueRunning = false;
            SceneManager.LoadScene("Torneo");
        }
        else
        {
            PhotonNetwork.isMessageQueueRunning = false;
            SceneManager.LoadScene("Home");
        }
    }

    /// <summary>
    /// Nothing to remove when the rival has no Facebook ID, as with bots.
    /// </summary>
    private void ClearFacebookPictureRival()
    {
        if(remotePlayer.GetFacebookID() == string.Empty)
        {
            return;
        }

        FacebookFacade.instance.RemovePicture(remotePlayer.GetFacebookID());
    }

    public BoardManager GetBoardManager()
    {
        return board;
    }

    /// <summary>
    /// Override points for the tutorial scene. A normal match is not a tutorial and has no
    /// sequence.
    /// </summary>
    public virtual bool IsTutorial()
    {
        return false;
    }

    public virtual TutorialSequenceManager.TutorialSequences GetTutorialSequence()
    {
        return TutorialSequenceManager.TutorialSequences.NONE;
    }
}
