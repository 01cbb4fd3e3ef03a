/*
 * Tests startup and the reply handling shared by every service call. A new device registers, gets
 * its starting account and reaches the tutorial, then a restart without the in-memory user logs
 * straight into home. Reply stands up a local HTTP listener returning one fixed body, and the
 * theory checks which statuses reach the callback, which overlay message appears and when the
 * session-lost event fires.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using SimpleJSON;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void NewDeviceRegistersAndPlaysTheTutorialThenLogsInToHome()
    {
        // Clears device and server state so the game sees a new device.
        World.Reset();
        UnityEngine.SceneManagement.SceneManager.LoadScene("Loading");

        Assert.True(World.RunUntil(() => World.Scene == "Register", 10));
        Host.Commands.Type("NameField", "Ana");
        Host.Commands.Tap("RegisterButton");
        Assert.True(World.RunUntil(() => World.Scene == "Tutorial", 5));
        Assert.Equal("Ana", User.instance.name);
        // A new account starts in division 20 with 16 line-up cards.
        Assert.Equal(20, User.instance.league);
        Assert.Equal(16, User.instance.lineUpCards.Count);

        // The same device starts again: it logs in without registering.
        foreach (GameObject root in Engine.Roots().ToList()) Object.DestroyImmediate(root);
        // Removing the user forces the restart to log in again.
        User.Remove();
        UnityEngine.SceneManagement.SceneManager.LoadScene("Loading");
        Assert.True(World.RunUntil(() => World.Scene == "Home", 10));
        World.Run(0.5f);
        Assert.Equal("Ana", User.instance.name);
        // Coins are shown prefixed with x.
        Assert.Equal("x" + User.instance.coins, UserHeaderInfo.instance.coins.text);
        Assert.Equal("20", UserHeaderInfo.instance.divisionText.text);
    }

    /// <summary>Answers every request with one reply, as a failing backend would.</summary>
    static string Reply(string body)
    {
        // The background thread answers the first request with the body and its length.
        int port = World.FreePort();
        var listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        // A background thread does not keep the test process alive.
        new Thread(() =>
        {
            HttpListenerContext context = listener.GetContext();
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }) { IsBackground = true }.Start();
        return "http://127.0.0.1:" + port + "/";
    }

    [Theory]
    [InlineData("{\"status\": 0}", true, null)]
    [InlineData("{\"status\": 3}", true, null)]
    [InlineData("{\"status\": -8}", true, "Please update the game")]
    [InlineData("{\"status\": -7}", false, "Please update the game")]
    [InlineData("{\"status\": -1}", false, "We are working to improve the game. We'll be back online soon.")]
    [InlineData("{\"status\": -100}", false, "Service unavailable. \nPlease try again later.")]
    [InlineData("<html>busy</html>", false, "Service unavailable. \nPlease try again later.")]
    [InlineData("{\"status\": -5}", false, "Session lost")]
    public void RepliesPassTheGlobalStatusesBeforeTheCallback(string reply, bool called, string overlay)
    {
        World.Reset();
        // Managers and a canvas are built without a scene so overlays can appear.
        Host.Scenes.Managers();
        Host.Build.Wake(Host.Build.Canvas(null));
        bool sessionLost = false;
        Services.instance.AddObserver(Services.Events.SessionLost, () => sessionLost = true);
        Services.urlService = Reply(reply);
        JSONNode received = null;

        Services.instance.GetService("Coleccion", "storeSelection", new WWWForm(), r => received = r);
        World.Run(0.5f);

        Assert.Equal(called, received != null);
        // Statuses 0 and 3 reach the callback with no overlay; -8 shows the update message and
        // still calls back; -7, -1, -100 and non-JSON text stop before the callback.
        Assert.Equal(overlay, UIOverlayPRINOTRA.instance == null ? null : UIOverlayPRINOTRA.instance.message.text);
        // Only the -5 reply raises the session-lost event.
        Assert.Equal(reply.Contains("-5"), sessionLost);
    }
}
