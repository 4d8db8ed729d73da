/*
 * Tests for the SDKUtil singleton, run against fake platform and server layers. xUnit builds a new
 * instance for each test, and the constructor resets the shared world first. Each test then calls
 * SDK methods and checks what they leave behind: native calls recorded in Game.Calls, requests in
 * GameServer.Requests, panel state and floating text. Login is deferred by a few frames, so tests
 * that need a signed-in SDK go through SignedIn, which runs the engine clock past that delay.
 */
using System;
using System.Linq;
using DataProperty;
using game;
using ui;
using UnityEngine;
using Xunit;

public class SdkTests
{
    /// <summary>
    /// The singleton is fetched again after every reset.
    /// </summary>
    SDKUtil sdk;

    public SdkTests()
    {
        // The reset has to come first, so that the singleton and every static fake start from the
        // defaults World sets.
        World.Reset();
        sdk = Singleton<SDKUtil>.inst;
    }

    /// <summary>
    /// Runs InitSDK without a callback, then advances 0.2 s of frames. That is well past the
    /// 0.06–0.12 s window in which the first test sees login happen, so Token already holds the
    /// user id.
    /// </summary>
    SDKUtil SignedIn()
    {
        sdk.InitSDK();
        Engine.Frames(0.2f);
        return sdk;
    }

    /// <summary>
    /// Matches a whole recorded call, written as the call name, a space, then its argument. Calls
    /// with no argument therefore end in a trailing space.
    /// </summary>
    static bool Called(string call)
    {
        return Game.Calls.Contains(call);
    }

    [Fact]
    public void StartSendsTheLoginLaterAndTheLoginRunsTheCallbackOnce()
    {
        // Counts how often the init callback runs; the test expects exactly one run, after
        // SendLogIn.
        int finished = 0;
        sdk.InitSDK(() => finished++);
        Assert.Equal("160243", sdk.Channel);
        Assert.True(Called("showToolBar 6") && Called("getAnnouncementInfo "));
        // Login is deferred: it has not happened after 0.06 s and Token is still -1, but after
        // 0.12 s it has and Token equals Game.UserId.
        Engine.Frames(0.06f);
        Assert.False(Called("login"));
        Assert.Equal(-1, sdk.Token);
        Engine.Frames(0.06f);
        Assert.True(Called("login"));
        Assert.Equal(10001, sdk.Token);
        sdk.SendLogIn();
        Assert.Equal(1, finished);
        Assert.True(sdk.IsLogged());
    }

    [Fact]
    public void AFailedInitSetsUserFailedAndQuits()
    {
        // InitUser is called without InitSDK, with Game.Inited left false by Reset; the SDK is
        // expected to mark the user failed and quit.
        sdk.InitUser();
        Assert.True(sdk.UserFailed);
        Assert.True(Application.hasQuit);
    }

    [Fact]
    public void LogoutAndSwitchGoBackToTheLoginServer()
    {
        SignedIn();
        // Logout returns true, enters the switching state and issues exactly one ConnectToLogin
        // request. The SendLogIn that follows makes the server-check call and leaves switching.
        Assert.True(sdk.Logout());
        Assert.True(sdk.IsSwitching);
        Assert.Equal(new[] { "ConnectToLogin" }, GameServer.Requests);
        sdk.SendLogIn();
        Assert.True(Called("gamedreamerCheckServer "));
        Assert.False(sdk.IsSwitching);

        // UserCenter takes the new user id as Token and issues a second ConnectToLogin.
        Game.UserId = "20002";
        sdk.UserCenter("center");
        Assert.Equal(20002, sdk.Token);
        Assert.Equal(2, GameServer.Requests.Count(r => r == "ConnectToLogin"));
    }

    [Fact]
    public void TheFirstServerCheckShowsTheLoginPanelAndLaterOnesLogIn()
    {
        // The first ServerLogin after sign-in shows the login panel. Server code "1" resolves to
        // RealID 1001, and its name and address appear in the label; code "2" likewise gives 1002.
        SignedIn().ServerLogin();
        Panel_Login login = UI.GetPanel<Panel_Login>();
        Assert.True(login.gameObject.activeSelf);
        Assert.Equal("Server 1 127.0.0.1:7001", World.Text(login, "Server"));
        Assert.Equal(1001, ServerManager.Instance.CurServer.RealID);
        Assert.True(PLAYER.InitFinish);

        Game.ServerCode = "2";
        sdk.ChangeServer();
        Assert.Equal(1002, ServerManager.Instance.CurServer.RealID);
        sdk.IOSServerLogin("{\"server_code\":\"3\",\"server_name\":\"Server 3\",\"address\":\"127.0.0.1:7003\"}");
        // A login request is written as "Login", the Token and the channel name joined by '$',
        // then the address taken from the JSON.
        Assert.Equal("Login 10001$hk_android 127.0.0.1:7003", GameServer.Requests.Last());
        sdk.AndroidServerLogin();
        Assert.Equal("Login 10001$hk_android 127.0.0.1:7001", GameServer.Requests.Last());

        // A server code the Server table does not know leaves no server and shows the login panel.
        sdk.IOSChangeServer("{\"server_code\":\"9\",\"server_name\":\"Server 9\"}");
        // Everything from here on uses code 9. Neither the iOS nor the Android path sends a new
        // Login, so the count stays at 2 and the hidden panel is shown again.
        Assert.Null(ServerManager.Instance.CurServer);
        Assert.Equal("", World.Text(login, "Server"));
        Game.ServerCode = "9";
        sdk.AndroidChangeServer("{}");
        login.SetVisible(false);
        sdk.CheckServer("{\"server_code\":\"9\"}");
        sdk.AndroidServerLogin();
        Assert.True(login.gameObject.activeSelf);
        Assert.Equal(2, GameServer.Requests.Count(r => r.StartsWith("Login")));
    }

    [Fact]
    public void ServerInfoWithKeysMissingIsEmpty()
    {
        string id, name, address, user;
        // Keys that are missing come back as empty strings; the user value is filled from the
        // signed-in user, not from the JSON.
        SignedIn().ParseServerInfo("{\"server_name\":\"S\"}", out id, out name, out address, out user);
        Assert.Equal(new[] { "", "S", "", "10001" }, new[] { id, name, address, user });
        ServerManager.Instance.CurServer = ServerManager.Instance.GetHKServer("1");
        // JSON with no server_code leaves the current server (1001) as it was.
        sdk.CheckServer("{}");
        Assert.Equal(1001, ServerManager.Instance.CurServer.RealID);
    }

    [Fact]
    public void ChannelNamesAndHKChannels()
    {
        DataList channels = DataListManager.inst.GetDataList("Channel");
        Assert.Equal("360", sdk.GetChannelName(channels.Get("1")));
        Assert.Equal("reyun", sdk.GetChannelName(channels.Get("800009")));
        Assert.Equal("hk_ios", sdk.GetChannelName(channels.Get("160244")));
        // False before InitSDK, and the later cases call SignedIn after setting Game.ChannelId.
        // Channel 800013 counts as HK, 800009 does not.
        Assert.False(sdk.IsHKChannel());
        Game.ChannelId = "800013";
        Assert.True(SignedIn().IsHKChannel());
        Game.ChannelId = "800009";
        Assert.False(SignedIn().IsHKChannel());
        // With InitFinish set, ServerLogin stores "user$channelname" as the last logged-in id.
        PLAYER.InitFinish = true;
        sdk.ServerLogin();
        Assert.Equal("10001$reyun", CFG.last_logined_id);
    }

    [Theory]
    [InlineData(1, "Payment failed.", false)]
    [InlineData(0, "Payment done.", true)]
    [InlineData(2, "Payment cancelled.", false)]
    [InlineData(3, "Payment timed out.", false)]
    [InlineData(4, "Payment details are missing.", false)]
    [InlineData(7, "Payment is in progress.", false)]
    public void EachPaymentAnswerShowsItsMessage(int answer, string message, bool orderSent)
    {
        // Reset sets the answer to 1, so payments fail unless a test changes it. Only answer 0
        // sends the OrderId request to the server.
        GameIAP.PayAnswer = answer;
        SignedIn().PayForProduct("p60", "60 Diamonds", 600, "1", 5);
        Assert.Equal(message, World.Floating());
        Assert.Equal(orderSent, GameServer.Requests.Contains("OrderId " + sdk.GetOrderId()));
    }

    [Fact]
    public void PayForProductSendsTheOrderUnpaid()
    {
        // Without role arguments, the order uses PLAYER.CurrentActorInfo (7, Hero, 30). VIP is 0
        // because CurrentActor is null.
        SignedIn().PayForProduct("p60", "60 Diamonds", 600, "1", 5);
        string order = Game.Calls.Single(c => c.StartsWith("payForProduct"));
        Assert.Contains("\"Role_Id\":\"7\",\"Role_Name\":\"Hero\",\"Role_Grade\":\"30\"", order);
        Assert.Contains("\"Vip_Level\":\"0\"", order);
        Assert.Equal("Payment failed.", World.Floating());
        Assert.DoesNotContain(GameServer.Requests, r => r.StartsWith("OrderId"));

        PLAYER.CurrentActor = new ActorInfo { VipLevel = 3 };
        // Explicit role arguments replace the defaults, and VIP now comes from the CurrentActor
        // set just above.
        sdk.PayForProduct("p60", "60 Diamonds", 600, "1", 5, "Other", 9, 40);
        order = Game.Calls.Last(c => c.StartsWith("payForProduct"));
        Assert.Contains("\"Role_Id\":\"9\",\"Role_Name\":\"Other\",\"Role_Grade\":\"40\"", order);
        Assert.Contains("\"Vip_Level\":\"3\"", order);
        sdk.ResetPayState();
        Assert.Equal(string.Empty, sdk.GetOrderId());
    }

    [Fact]
    public void ReportsReachTheSDK()
    {
        // The device id is empty until the SDK has been signed in and has reported a login. Every
        // field in the report JSON is sent as a string.
        Assert.Equal(string.Empty, sdk.GetAdTrackDeviceId());
        SignedIn().SubmitGameInfo("enterServer", 7, "Hero", 30, 1, "Server 1", "100", "200", 3);
        Assert.Contains(Game.Calls, c => c.StartsWith("submitLoginGameRole {\"dataType\":\"enterServer\",\"roleId\":\"7\"") && c.Contains("\"vipLevel\":\"0\""));
        sdk.SaveRoleId("Hero", 7, 30);
        Assert.True(Called("saveRole {\"rolename\":\"Hero\",\"roleid\":\"7\",\"rolelevel\":\"30\"}"));
        sdk.NewRole("Hero", 7);
        Assert.True(Called("newRole {\"rolename\":\"Hero\",\"roleid\":\"7\"}"));
        sdk.AdTrackingOnLogin(7, 1, "Hero", 30);
        Assert.True(Called("onLogin {\"User_Id\":\"7\",\"Role_Id\":\"1\",\"Role_Name\":\"Hero\",\"Level\":\"30\"}"));
        Assert.Equal("device-0001", sdk.GetAdTrackDeviceId());
    }

    [Fact]
    public void OnlyTheFirstShareOfAWeekIsRewarded()
    {
        // One share makes two native calls, and a later photo share in the same week gives no
        // second FBShare request.
        SignedIn().FaceBookShare("t", "x", "u", "i");
        Assert.True(Called("gamedreamerFacebookShare {\"title\":\"t\",\"text\":\"x\",\"url\":\"u\",\"imageUrl\":\"i\"}"));
        Assert.True(Called("facebookShareMission {\"name\":\"t\",\"description\":\"x\",\"link\":\"u\",\"pictureUrl\":\"i\"}"));
        sdk.FaceBookPhotoShare();
        Assert.True(Called("efunfunFBPhotoShare "));
        Assert.Equal(1, GameServer.Requests.Count(r => r == "FBShare"));
    }

    [Theory]
    [InlineData(0, 0, false)]
    [InlineData(0, -1, true)]
    [InlineData(7, -1, false)]
    [InlineData(7, 0, true)]
    public void TheShareWeekRunsFromMondayToSunday(int days, int seconds, bool rewarded)
    {
        DateTime now = DateTime.Now;
        // Finds this week's Monday at midnight: Sunday (0) goes back (0+6)%7 = 6 days, Monday (1)
        // goes back 0. With days/seconds of 0/0 and 7/-1, LastFBTime falls inside the current
        // week, so no reward. One second before Monday, or the next Monday, is outside it, so the
        // share is rewarded.
        DateTime monday = now.Date.AddDays(-(((int)now.DayOfWeek + 6) % 7));
        sdk.LastFBTime = monday.AddDays(days).AddSeconds(seconds).ToString();
        Assert.Equal(rewarded, sdk.FBRedEvent());
    }

    [Fact]
    public void CrashReportsReachTheServiceOnlyAfterInitCrash()
    {
        // Nothing is recorded before InitCrash. After it, the calls arrive in order, beginning
        // with the logging setup of 300 lines.
        sdk.leaveBreadcrumb("before");
        Assert.Empty(Game.Calls);
        sdk.InitCrash();
        sdk.setUserIdentifier("7");
        sdk.reportException("boom", "trace");
        sdk.leaveBreadcrumb("after");
        Assert.Equal(new[] { "setLogging {\"filter\":\"\",\"lines\":\"300\"}", "setUserIdentifier 7", "reportException boom trace", "leaveBreadcrumb after" }, Game.Calls);
    }

    [Fact]
    public void QueriesAnswerFromTheSDK()
    {
        // All three return false here, so the || chain evaluates each of them.
        Assert.False(sdk.IsLogged() || sdk.SendLogIn() || sdk.SendExit());
        Assert.Equal(string.Empty, sdk.GetUserInfo());
        Game.Guest = true;
        Assert.Equal("10001", SignedIn().GetUserInfo());
        Assert.True(PLAYER.IsVisitor && sdk.IsVisitor());
        sdk.BindGuestUser();
        Assert.True(Called("efunfunBindGuestUser "));
        // After Release, removing entries from Game.Supported makes the guest and user-id queries
        // answer false and empty.
        sdk.Release();
        Game.Supported.Remove("isGuest");
        Game.Supported.Remove("getUserID");
        Assert.False(sdk.IsVisitor());
        Assert.Equal(string.Empty, sdk.GetUserInfo());
        Game.Guest = false;
        // SendExit succeeds and quits only while "exit" is still in Game.Supported.
        Assert.True(sdk.SendExit());
        Assert.True(Application.hasQuit);
        Game.Supported.Remove("exit");
        Assert.False(sdk.SendExit());
    }
}
