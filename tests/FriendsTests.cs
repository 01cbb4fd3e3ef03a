/*
 * Exercises the friends features end to end, using a Facebook identity set on the host, accounts
 * in the game server, and a relay peer that acts as the friend's side of a room. LinkedWithFriend
 * prepares the shared starting point. Challenged opens the Friends scene and accepts an incoming
 * challenge, so each test that uses it must first arrange whether the friend's room exists.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using VoxelBusters.NativePlugins;
using Xunit;

public class FriendsTests
{
    /// <summary>A player at Home linked to Facebook as 1001, whose friend 1002 plays in division 7.</summary>
    static void LinkedWithFriend()
    {
        World.Login();
        World.ReloadAtHome();
        // Clearing 1001 from every account keeps the login from being refused as linked to another
        // account, which is the case the second test checks.
        GameServer.Accounts.All.ForEach(a => a.id_fb = a.id_fb == "1001" ? "" : a.id_fb);
        GameServer.Account friend = GameServer.Accounts.Create(new GameServer.Request());
        friend.id_fb = "1002";
        friend.league = 7;
        friend.device_token = "device-friend";
        // The host identity gives user 1001 and friends 1002 and 1003, the IDs the first test
        // expects back.
        FB.HostIdentity = "1001:Ana:1002,1003";
        FacebookFacade.instance.DoLogin(false);
        Assert.True(World.RunUntil(() => User.instance.HasFacebook(), 3));
        FacebookFacade.GetFriends();
        // Division 7 reaches the friend data from the server account created above, not from
        // Facebook.
        Assert.True(World.RunUntil(() => FacebookFacade.GetFriendData("1002").division == 7, 3));
    }

    [Fact]
    public void FriendsComeFromFacebookWithTheDivisionTheServerKnowsAndTheStatusPhotonReports()
    {
        LinkedWithFriend();
        FacebookFacade.SetFriendStatus("1002", 2);
        FacebookFacade.SetFriendDivision("1003", 4);

        Assert.Equal(new[] { "1002", "1003" }, FacebookFacade.GetFriendsID());
        Assert.Equal("Friend 1002", FacebookFacade.GetFriendsList()[0].name);
        Assert.Equal(2, FacebookFacade.GetFriendData("1002").status);
        Assert.Equal(4, FacebookFacade.GetFriendData("1003").division);
        Assert.Equal("1001", World.Account().id_fb);
    }

    [Fact]
    public void AFacebookIdLinkedToAnotherAccountIsRefusedAndLoggedOut()
    {
        World.Login();
        GameServer.Accounts.Create(new GameServer.Request()).id_fb = "1009";
        FB.HostIdentity = "1009:Eve";
        FacebookFacade.instance.DoLogin(false);
        World.Run(1f);

        Assert.False(User.instance.HasFacebook());
        Assert.False(FacebookFacade.IsLoggedIn());
        Assert.Equal("", World.Account().id_fb);
    }

    [Fact]
    public void AChallengedFriendWhoJoinsTheRoomStartsTheFriendMatch()
    {
        LinkedWithFriend();
        TcpClient peer;
        // The peer logs into the relay as 1002 and must be closed in the finally block even when
        // an assertion fails.
        StreamWriter friend = World.RelayPeer("1002", out peer);
        try
        {
            SceneManager.LoadScene("Friends");
            Assert.True(World.RunUntil(() => FacebookFacade.GetFriendData("1002").status == 1, 7));
            World.Run(0.5f);
            Host.Commands.Tap("Amigo1002/Buttons/ChallengeButton");
            Assert.False(FriendManager.instance.objetosAmigos[0].retar.gameObject.activeSelf);
            Assert.True(World.RunUntil(() => PhotonNetwork.inRoom, 3));
            // Polling with the friend's device token shows that the first queued push names the
            // challenger, 1001.
            var poll = new GameServer.Request { Service = "Push", Op = "poll" };
            poll.Form["token"] = "device-friend";
            Assert.Equal("1001", GameServer.Program.Handle(poll)["pushes"][0]["idFB"].ToString());
            // The friend joins the room named with the challenger's id first, which must then
            // start the match.
            friend.WriteLine("join\t1001-1002");

            Assert.True(World.RunUntil(() => World.Scene == "Game", 3));
            Assert.True(PhotonManager.isPrivateMatch);
        }
        finally
        {
            World.CloseRelay(peer);
        }
    }

    [Fact]
    public void AChallengeThatCannotBeSentSlidesTheButtonsBackOnceWithoutTheCancelButton()
    {
        LinkedWithFriend();
        SceneManager.LoadScene("Friends");
        World.Run(1f);
        Amigo row = GameObject.Find("Amigo1002").GetComponent<Amigo>();
        FacebookFacade.SetFriendStatus("1002", 1);
        FriendManager.instance.ActualizaState();
        // Disconnecting makes the challenge fail to send, so the row has to slide back on its own.
        PhotonNetwork.Disconnect();

        Host.Commands.Tap("Amigo1002/Buttons/ChallengeButton");
        World.Run(2f);
        FriendManager.instance.panelAmigos.transform.position += new Vector3(0, -50, 0);   // the list scrolls
        World.Run(0.5f);

        Assert.False(row.cancelar.activeSelf);
        Assert.True(row.retar.gameObject.activeSelf);
        // Even though the list has moved, the buttons must end at local (900, 0).
        Assert.Equal(900, row.objetosADesplazar.transform.localPosition.x, 1);
        Assert.Equal(0, row.objetosADesplazar.transform.localPosition.y, 1);
    }

    static void Challenged()
    {
        SceneManager.LoadScene("Friends");
        World.Run(1f);
        // A notification of type 1 from 1002 must open the challenge overlay with the friend's
        // name before Accept is tapped.
        NotificationService.Receive(new CrossPlatformNotification { UserInfo = new Dictionary<string, string> { { "type", "1" }, { "idFB", "1002" } } });
        Assert.Equal("Friend 1002", UIOverlayHasSidoRetado.instance.nombreUsuario.text);
        Host.Commands.Tap("AcceptButton");
    }

    [Fact]
    public void AChallengeAcceptedJoinsTheFriendsRoomAndStartsTheMatch()
    {
        LinkedWithFriend();
        TcpClient peer;
        StreamWriter friend = World.RelayPeer("1002", out peer);
        try
        {
            // The friend creates room 1002-1001 first, so accepting the challenge finds it.
            friend.WriteLine("create\t1002-1001\t2\t0\t");
            Challenged();

            Assert.True(World.RunUntil(() => World.Scene == "Game", 3));
            Assert.True(PhotonManager.isPrivateMatch);
        }
        finally
        {
            World.CloseRelay(peer);
        }
    }

    [Fact]
    public void AChallengeWhoseRoomIsGoneClosesWithAMessage()
    {
        LinkedWithFriend();
        // No relay peer creates a room here, so accepting finds none.
        Challenged();
        World.Run(1f);

        Assert.Null(UIOverlayHasSidoRetado.instance);
        Assert.Equal("Friends", World.Scene);
        Assert.Equal("Match is no longer available", Object.FindObjectOfType<UIOverlayPRINOTRA>().message.text);
    }

    [Fact]
    public void SharingAWonMatchShowsTheDivisionThenClosesAndTheGameGoesOn()
    {
        World.Login();
        World.Game();
        BtnComp share = new GameObject("WinButtons").AddComponent<BtnComp>();
        share.ActivateFacebook = share.gameObject.AddComponent<UnityEngine.UI.Toggle>();
        share.ActivateFacebook.isOn = true;
        User.instance.stars = 1;
        share.Continuar();

        ViralGame screenshot = Object.FindObjectOfType<ViralGame>();
        Assert.Equal(User.instance.league.ToString(), screenshot.divisionText.text);
        // With one star, the screenshot shows two star images, and only the first uses the
        // full-star sprite.
        Assert.Equal(new[] { true, false }, screenshot.estrellas.Where(i => i.gameObject.activeSelf).Select(i => i.sprite == screenshot.fullStar));
        Assert.True(World.RunUntil(() => World.Scene == "Home", 1));
    }
}
