using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The game as the host runs it: the server stand-in in this process, the host's scenes, and a
/// fresh device (data folder) for each test.
/// </summary>
public static class World
{
    static string server;
    static int relayPort;

    public static int FreePort()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    public static string NewFolder()
    {
        string dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    /// <summary>Nothing left of the last test: no objects, no player, a new device.</summary>
    public static void Reset()
    {
        if (server == null)
        {
            GameServer.Program.DataDir = NewFolder();
            int port = FreePort();
            GameServer.Program.Listen(port);
            server = "http://127.0.0.1:" + port + "/";
        }
        Host.Program.Server = server;
        Engine.Step();
        foreach (GameObject root in Engine.Roots().ToList()) UnityEngine.Object.DestroyImmediate(root);
        Host.Program.Setup(NewFolder());
        User.Remove();
        Services.userTicket = null;
        GameManager.turn = 0;
        PhotonManager.isTournamentMatch = PhotonManager.isPrivateMatch = false;
        Facebook.Unity.FB.HostIdentity = null;
        FacebookFacade.LogOut();
        FriendRequestManager.GetInstance().FinishRequest();
        Time.timeScale = 1f;
    }

    /// <summary>A new player, registered on the server stand-in, as the register screen does it.</summary>
    public static void Login()
    {
        Reset();
        I18NDictionary.InitXML();
        Host.Scenes.Managers();
        UnityEngine.Object.Instantiate(Resources.Load("Networking/PhotonManager"));
        Services.instance.registerNewUser("Tester", "en", string.Empty, string.Empty, string.Empty);
        Assert.True(RunUntil(() => User.instance.id != 0, 2));
        Engine.Step();
    }

    /// <summary>The Photon stand-in's encoding of a value, as the relay carries it.</summary>
    public static string Encode(object value)
    {
        return (string)typeof(PhotonNetwork).GetMethod("Encode", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new[] { value });
    }

    /// <summary>
    /// The player connected to a relay in this process, and another player (the peer, with that
    /// Photon user id) connected to it too: the lines written reach the relay. CloseRelay after the test.
    /// </summary>
    public static StreamWriter RelayPeer(string userId, out TcpClient peer)
    {
        if (relayPort == 0) GameServer.Relay.Listen(relayPort = FreePort());
        PhotonNetwork.Disconnect();
        PhotonNetwork.RelayAddress = "127.0.0.1:" + relayPort;
        PhotonManager.instance.Connect();
        Assert.True(RunUntil(() => PhotonNetwork.connected, 3));
        peer = new TcpClient("127.0.0.1", relayPort);
        var send = new StreamWriter(peer.GetStream()) { AutoFlush = true, NewLine = "\n" };
        var props = new ExitGames.Client.Photon.Hashtable { { "league", User.instance.league }, { "fbId", userId }, { "name", "Peer" }, { "userId", userId }, { "pais", "ES" }, { "team", 0 } };
        send.WriteLine("hello\t" + userId + "\t" + Encode(props));
        return send;
    }

    /// <summary>The peer gone and the player offline again.</summary>
    public static void CloseRelay(TcpClient peer)
    {
        peer.Close();
        PhotonNetwork.Disconnect();
        PhotonNetwork.RelayAddress = null;
    }

    /// <summary>The Game scene, built and awake; its scripts start on the next frame.</summary>
    public static GameManager Game()
    {
        SceneManager.LoadScene("Game");
        Engine.Step();
        return GameManager.instance;
    }

    public static void Run(float seconds)
    {
        Host.Program.Run(seconds);
    }

    /// <summary>Runs frames until the condition holds, at most the given game seconds; a frame takes
    /// at least a real millisecond, for what comes over the network.</summary>
    public static bool RunUntil(Func<bool> condition, float seconds)
    {
        for (float t = 0; t < seconds; t += Time.step)
        {
            if (condition()) return true;
            System.Threading.Thread.Sleep(1);
            Engine.Step();
        }
        return condition();
    }

    public static string Scene { get { return SceneManager.GetActiveScene().name; } }

    /// <summary>The logged-in player's account on the server stand-in.</summary>
    public static GameServer.Account Account()
    {
        return GameServer.Accounts.All.Single(a => a.id == User.instance.id);
    }

    /// <summary>The player at Home, after the server's account data was loaded again.</summary>
    public static void ReloadAtHome()
    {
        PlayerPrefs.SetInt("primerSobre", 1);
        Services.instance.getData();
        Assert.True(RunUntil(() => Scene == "Home", 3));
        Run(1f);
    }

    /// <summary>The user's turns played until the match ends: the hand's first card onto the first empty cell.</summary>
    public static void PlayToTheEnd(GameManager gm)
    {
        for (int play = 0; play < 20 && !gm.gameEnded; play++)
        {
            Assert.True(RunUntil(() => gm.gameEnded || gm.IsPlayerTurn(gm.userPlayer), 30));
            Run(1f);
            if (!gm.gameEnded) Host.Commands.Drag("Hand/Card(Clone)#1", FirstEmptyCell(gm));
        }
    }

    /// <summary>The host's name of the board's first empty cell.</summary>
    public static string FirstEmptyCell(GameManager gm)
    {
        Cell cell = gm.board.GetFirstEmptyCell();
        return "Cell" + cell.row + cell.column;
    }
}
