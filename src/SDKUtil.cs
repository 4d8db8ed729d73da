/*
 * Connects the game to a native SDK's user, payment, ad-tracking and crash modules through one
 * singleton that the game calls and that the SDK calls back by message. InitSDK must run first: it
 * starts the SDK, reads the channel ID, fetches the user and payment modules and registers
 * UserExternalCall and IAPExternalCall as their listeners. Those two methods turn each
 * "code"/"msg" message into a numeric code and dispatch to handlers. The handlers store the login
 * token, pick the current server through ServerManager, show the login panel or continue the game,
 * quit, or show a payment message. The token, channel ID, IsSwitching flag and cached Channel data
 * list are shared between these paths.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using game;
using NET;
using DataProperty;
using ui;

public class SDKUtil : Singleton<SDKUtil> {
    /// <summary>
    /// Called once on the first login success reported by the SDK, then cleared.
    /// </summary>
    public delegate void InitFinishCB();
    public delegate void OnLoginEvent(int id);

    /// <summary>
    /// These four values go unchanged, in this order, to Game.init in InitSDK.
    /// </summary>
    String appKey = "YOUR_APP_KEY";
    String appSecret = "YOUR_APP_SECRET";
    String privateKey = "YOUR_PRIVATE_KEY";
    String oauthLoginServer = "http://203.0.113.10:8888";

    /// <summary>
    /// Receives the SDK order ID after a successful payment, in SendOrderId.
    /// </summary>
    private VIPManager mManager = null;
    
    /// <summary>
    /// Stays null until InitUser runs. Methods that check it return false, an empty string or
    /// nothing before then.
    /// </summary>
    private GameUser mSDKUser = null;
    private GameAdTracking mAdTracking = null;
    /// <summary>
    /// Set only by OnInitFailed, just before the application quits; read through UserFailed.
    /// </summary>
    private bool mUserInitFailed = false;
    /// <summary>
    /// Read from the SDK in InitSDK. IsHKChannel matches against it, and it is the row key into the
    /// Channel data list.
    /// </summary>
    private String mCurChannelID = string.Empty;
    /// <summary>
    /// Holds the msg text from a login success (code 2) or a switch success (code 15); Token parses
    /// it.
    /// </summary>
    private String mToken = string.Empty;
    /// <summary>
    /// Loaded lazily on the first continue-game path in AndroidServerLogin or CheckServer, then
    /// reused.
    /// </summary>
    private DataList mChannelList = null;
    
    private InitFinishCB mFinishEvent = null;
    /// <summary>
    /// Set true by Logout and OnLogoutSuccess. While true, a login success calls ServerLogin, and
    /// AndroidServerLogin shows the login panel instead of continuing the game. AndroidServerLogin
    /// and CheckServer clear it.
    /// </summary>
    public bool IsSwitching = false;
    public OnLoginEvent LoginEvent = null;
    /// <summary>
    /// Parsed with DateTime.Parse in FBRedEvent. The default text parses to a moment after any
    /// week's end, so FBRedEvent returns true until a real share time is stored.
    /// </summary>
    public string LastFBTime = DateTime.MaxValue.ToString();
    
    public SDKUtil() {
    }

    /// <summary>
    /// Returns -1 when no token has arrived; otherwise parses the stored text, e.g. "12345" gives
    /// 12345. Non-numeric text makes int.Parse throw FormatException.
    /// </summary>
    public int Token {
        get {
            if (mToken == string.Empty) {
                return -1;
            }
            return int.Parse(mToken);
        }
    }

    public string Channel {
        get {
            return mCurChannelID;
        }
    }

    public bool UserFailed {
        get {
            return mUserInitFailed;
        }
    }
    
    /// <summary>
    /// Game.init and loadPlugin must come before getChannelId and the module fetches that follow.
    /// The finish callback is stored here and fired later by OnHKLoginSuccess. DontDestroyOnLoad
    /// keeps this object, and so its SDK listeners, across scene loads.
    /// </summary>
    public void InitSDK(InitFinishCB finish = null) {
        Game.getInstance().init(appKey, appSecret, privateKey, oauthLoginServer);
        Game.getInstance().loadPlugin();
        mCurChannelID = Game.getInstance().getChannelId();
        
        InitUser();
        InitIAP();
        InitAdTracker();
        mManager = VIPManager.Inst;
        mFinishEvent = finish;
        DontDestroyOnLoad(this);
    }
    
    public void InitUser() {
        mSDKUser = GameUser.getInstance();
        // The SDK reaches this object by the method name given here, so renaming UserExternalCall
        // breaks every user-module callback.
        mSDKUser.setListener(this, "UserExternalCall");
    }

    public void InitAdTracker() {
        mAdTracking = GameAdTracking.getInstance();
    }
    
    /// <summary>
    /// Returns an empty string until InitUser has run; otherwise it asks the ad-tracking module by
    /// function name for the device ID.
    /// </summary>
    public String GetAdTrackDeviceId() {
        if (mSDKUser == null) {
            return string.Empty;
        }
        
        String deviceId = mAdTracking.callStringFuncWithParam("getDeviceId", null);
        Debug.Log("GetDeviceId " + deviceId);
        return deviceId;
    }
    
    public void Release() {
        if (mSDKUser == null) {
            return;
        }
        Debug.Log("SDK Release");
    }
    
    /// <summary>
    /// Returns true once the login request is sent. The outcome arrives later in UserExternalCall
    /// as code 2 (success) or 3, 5 or 6 (failure).
    /// </summary>
    public bool SendLogIn() {
        LogSystem.Log("Send log in");
        if (mSDKUser == null) {
            return false;
        }
        
        mSDKUser.login();
        
        return true;
    }
    
    /// <summary>
    /// Returns true only when the SDK has an exit function and it was called. False means the SDK
    /// offers none, so the caller must handle exit itself.
    /// </summary>
    public bool SendExit() {
        LogSystem.Log("Send exit");
        if (mSDKUser == null) {
            return false;
        }
        
        if (mSDKUser.isFunctionSupported("exit")) {
            Debug.Log("Send Real Exit");
            mSDKUser.callFuncWithParam("exit", null);
            return true;
        }
        
        return false;
    }

    void OnInitSuccess() {
        Debug.Log("SDK Init Success");
        ShowToolBar(ToolBarPlace.BOTTOM_RIGHT);
        GetAnnouncementInfo();
        
    }

    /// <summary>
    /// Waits 0.1 seconds of scaled game time before sending the login, so the request is not sent
    /// from inside the init callback itself.
    /// </summary>
    IEnumerator SendLoginDelay() {
        yield return new WaitForSeconds(0.1f);
        SendLogIn();
    }

    /// <summary>
    /// Handler for user code 0: starts the delayed login, shows the toolbar and requests
    /// announcement info.
    /// </summary>
    void OnHKInitSuccess() {
        StartCoroutine(SendLoginDelay());
        ShowToolBar(ToolBarPlace.BOTTOM_RIGHT);
        GetAnnouncementInfo();
    }
    
    /// <summary>
    /// Handler for user code 1: records the failure for UserFailed, then quits the application.
    /// </summary>
    void OnInitFailed() {
        Debug.Log("SDK Init Failed");
        mUserInitFailed = true;
        OnExit();
    }

    public bool IsLogged() {
        if (mSDKUser == null) {
            return false;
        }
        return mSDKUser.isLogined();
    }
    
    void OnLoginFailed() {
        Debug.Log("Login Failed");
    }

    /// <summary>
    /// Handler for user code 7. Setting IsSwitching makes the next login success call ServerLogin,
    /// and the game reconnects to the login server.
    /// </summary>
    void OnLogoutSuccess() {
        Debug.Log("Logout Success");
        IsSwitching = true;
        GAME_REQ.RequestConnectToLogin();
    }

    void OnLogoutFailed() {
        Debug.Log("Logout Failed");
    }

    void OnExit() {
        LogSystem.Log("Game Exit");
        Application.Quit();
    }

    /// <summary>
    /// Handler for user code 15: the new msg replaces the token before the reconnect request.
    /// </summary>
    void OnSwitchSuccess(String msg) {
        Debug.Log("Switch success ");
        mToken = msg;
        GAME_REQ.RequestConnectToLogin();
    }
    
    void OnSwitchFailed() {
        Debug.Log("Switch failed");
    }

    /// <summary>
    /// This is shared by OnInitSuccess and OnHKInitSuccess, which both pass BOTTOM_RIGHT.
    /// </summary>
    void ShowToolBar(ToolBarPlace align) {
        if (mSDKUser.isFunctionSupported("showToolBar")) {
            GameParam p = new GameParam((int)align);
            mSDKUser.callFuncWithParam("showToolBar", p);
        }
    }
    
    void HideToolBar(ToolBarPlace align) {
        if (mSDKUser.isFunctionSupported("showToolBar")) {
            GameParam p = new GameParam((int)align);
            mSDKUser.callFuncWithParam("showToolBar", p);
        }
    }

    /// <summary>
    /// Hides the toolbar through the SDK's hideToolBar function when it is supported; otherwise
    /// does nothing.
    /// </summary>
    void RecHideToolBar() {
        if (mSDKUser.isFunctionSupported("hideToolBar")) {
            mSDKUser.callFuncWithParam("hideToolBar", null);
        }
    }

    /// <summary>
    /// IsSwitching is set before calling the SDK, so callbacks triggered by the logout already see
    /// the switch state. Returns false when the SDK has no logout function.
    /// </summary>
    public bool Logout() {
        if (mSDKUser == null) {
            return false;
        }
        
        if (mSDKUser.isFunctionSupported("logout")) {
            Debug.Log("Logout");
            IsSwitching = true;
            mSDKUser.callFuncWithParam("logout", null);
            return true;
        }
        
        return false;
    }
    
    /// <summary>
    /// Gives the channel name used in last_logined_id. A null row gives "360", a row named "800009"
    /// gives "reyun", and any other row gives its "channel" field.
    /// </summary>
    public String GetChannelName(DataProperty.Data data) {
        if (data == null) {
            return "360";
        } else {
            String channel = data.GetString("channel");
            if (data.Name == "800009") {
                channel = "reyun";
            }
            return channel;
        }
    }

    /// <summary>
    /// Handler for user code 2. The token is stored first so the finish callback can read it, and
    /// the callback is cleared so it fires only once. When switching, the SDK is asked to check the
    /// server.
    /// </summary>
    void OnHKLoginSuccess(String str) {
        mToken = str;
        if (mFinishEvent != null) {
            mFinishEvent();
            mFinishEvent = null;
        } 
        if (IsSwitching) {
            ServerLogin();
        }
    }

    /// <summary>
    /// True only after InitUser and only when the current channel ID is one of the listed IDs.
    /// </summary>
    public bool IsHKChannel() {
        if (mSDKUser == null) {
            return false;
        }
        
        if (mCurChannelID == "160243" || mCurChannelID == "160244" || mCurChannelID == "160282" || mCurChannelID == "160322" || mCurChannelID == "160321" || mCurChannelID == "800013") {
            return true;
        }
        
        return false;
    }

    public void HKLogin() {
        ServerLogin();
    }

    /// <summary>
    /// False when the SDK has no isGuest function; otherwise it returns the SDK's answer.
    /// </summary>
    public bool IsVisitor() {
        if (mSDKUser.isFunctionSupported("isGuest")) {
            bool res = mSDKUser.callBoolFuncWithParam("isGuest", null);
            Debug.Log("Is Visitor " + res);
            return res;
        }
        
        Debug.Log("is Visitor false");
        return false;
    }

    public void BindGuestUser() {
        if (mSDKUser.isFunctionSupported("efunfunBindGuestUser")) {
            mSDKUser.callFuncWithParam("efunfunBindGuestUser", null);
        }
    }
    
    /// <summary>
    /// Returns an empty string when there is no user module or no getUserID function. As a side
    /// effect it refreshes PLAYER.IsVisitor, and since ParseServerInfo calls it, every server parse
    /// refreshes that flag.
    /// </summary>
    public String GetUserInfo() {
        String userID = string.Empty;
        if (mSDKUser == null) {
            return string.Empty;
        }
        
        if (mSDKUser.isFunctionSupported("getUserID")) {
            userID = mSDKUser.callStringFuncWithParam("getUserID", null);
            PLAYER.IsVisitor = IsVisitor();
            Debug.Log("user id " + userID + " isGuest " + PLAYER.IsVisitor);
        }
              
        return userID;
    }

    /// <summary>
    /// The current server is replaced only when the SDK reports a non-empty server_code. The HK
    /// fields are set only when GetHKServer knows that code; otherwise no server is current.
    /// </summary>
    public void GetServerInfo() {
        if (mSDKUser == null) {
            return;
        }
        
        if (mSDKUser.isFunctionSupported("getServerInfo")) {
            // The returned text is parsed as JSON by ParseServerInfo, so text that is not JSON
            // fails there.
            string res = mSDKUser.callStringFuncWithParam("getServerInfo", null);
            string serverId = string.Empty;
            string serverName = string.Empty;
            string address = string.Empty;
            string userId = string.Empty;
            ParseServerInfo(res, out serverId, out serverName, out address, out userId);
            if (serverId != string.Empty) {
                ServerManager.Instance.CurServer = ServerManager.Instance.GetHKServer(serverId);
                if (ServerManager.Instance.CurServer != null) {
                    ServerManager.Instance.CurServer.HKName = serverName;
                    ServerManager.Instance.CurServer.HKAddress = address;
                    Debug.Log("hk server " + ServerManager.Instance.CurServer.HKAddress);
                }
            }
        }
    }

    /// <summary>
    /// Requests the SDK's server check when supported; the serverId argument is not passed on.
    /// </summary>
    public void ServerLogin(int serverId = -1) {
        if (mSDKUser.isFunctionSupported("gamedreamerCheckServer")) {
            mSDKUser.callFuncWithParam("gamedreamerCheckServer", null);
        }
    }

    /// <summary>
    /// Opens the SDK's server list when supported; otherwise does nothing.
    /// </summary>
    public void ChangeServer() {
        if (mSDKUser.isFunctionSupported("gamedreamerServerList")) {
            mSDKUser.callFuncWithParam("gamedreamerServerList", null);
        }
    }

    /// <summary>
    /// Opens the SDK platform page when supported; the name argument is not passed on.
    /// </summary>
    public void UserCenter(string name) {
        if (mSDKUser.isFunctionSupported("enterPlatform")) {
            mSDKUser.callFuncWithParam("enterPlatform", null);
        }
    }
    
    /// <summary>
    /// The two share functions are checked separately, so an SDK that supports both receives two
    /// share calls. The same four values go under different key names for each, e.g. title as
    /// "title" and as "name".
    /// </summary>
    public void FaceBookShare(
        string title,
        string text,
        string url,
        string imageUrl) {
        if (mSDKUser == null) {
            return;
        }
        
        if (mSDKUser.isFunctionSupported("gamedreamerFacebookShare")) {
            Dictionary<string, string> dict = new Dictionary<string, string>();
            dict["title"] = title;
            dict["text"] = text;
            dict["url"] = url;
            dict["imageUrl"] = imageUrl;
            GameParam p = new GameParam(dict);
            mSDKUser.callFuncWithParam("gamedreamerFacebookShare", p);
        }

        if (mSDKUser.isFunctionSupported("facebookShareMission")) {
            Dictionary<string, string> dict = new Dictionary<string, string>();
            dict["name"] = title;
            dict["description"] = text;
            dict["link"] = url;
            dict["pictureUrl"] = imageUrl;
            GameParam p = new GameParam(dict);
            mSDKUser.callFuncWithParam("facebookShareMission", p);
        }
    }

    public void FaceBookPhotoShare() {
        if (mSDKUser.isFunctionSupported("efunfunFBPhotoShare")) {
            mSDKUser.callFuncWithParam("efunfunFBPhotoShare", null);
        }
    }
    
    /// <summary>
    /// The iOS path shares CheckServer with user code 50003.
    /// </summary>
    public void IOSServerLogin(String str) {
        CheckServer(str);
    }

    /// <summary>
    /// Handler for user code 50001. It first refreshes the current server from GetServerInfo, then
    /// parses the message. A non-empty server_code in the message is applied last and wins; an
    /// empty one leaves the GetServerInfo result. The login panel then refreshes its server IP and
    /// is shown.
    /// </summary>
    public void AndroidChangeServer(string res) {
        if (ServerManager.Instance.CurServer == null) {
            Debug.Log("Before Get ServerInfo Cur Server is null");
        }
        GetServerInfo();
        if (ServerManager.Instance.CurServer == null) {
            Debug.Log("After Get ServerInfo Cur Server still null");
        }
        string serverId = string.Empty;
        string serverName = string.Empty;
        string address = string.Empty;
        string userId = string.Empty;
        ParseServerInfo(res, out serverId, out serverName, out address, out userId);
        if (serverId != string.Empty) {
            ServerManager.Instance.CurServer = ServerManager.Instance.GetHKServer(serverId);
            if (ServerManager.Instance.CurServer == null) {
                Debug.Log("CurServer is null");
            } else {
                Debug.Log("CurServer is not null " + ServerManager.Instance.CurServer.RealID);
                ServerManager.Instance.CurServer.HKName = serverName;
                ServerManager.Instance.CurServer.HKAddress = address;
            }
        } 
        Panel_Login loginUI = UI.GetPanel<Panel_Login>();
        loginUI.UpdateServerIP();
        loginUI.SetVisible(true);
    }

    /// <summary>
    /// Same server selection as AndroidChangeServer, but from the message alone, with no
    /// GetServerInfo query first.
    /// </summary>
    public void IOSChangeServer(String res) {
        //change server
        string serverId = string.Empty;
        string serverName = string.Empty;
        string address = string.Empty;
        string userId = string.Empty;
        ParseServerInfo(res, out serverId, out serverName, out address, out userId);
        if (serverId != string.Empty) {
            ServerManager.Instance.CurServer = ServerManager.Instance.GetHKServer(serverId);
            if (ServerManager.Instance.CurServer == null) {
                Debug.Log("CurServer is null");
            } else {
                Debug.Log("CurServer is not null " + ServerManager.Instance.CurServer.RealID);
                ServerManager.Instance.CurServer.HKName = serverName;
                ServerManager.Instance.CurServer.HKAddress = address;
            }
        }
        Debug.Log("IOS Change Server Before Panel Login");
        Panel_Login loginUI = UI.GetPanel<Panel_Login>();
        loginUI.UpdateServerIP();
        loginUI.SetVisible(true);
    }
    
    /// <summary>
    /// When switching, this only re-shows the login panel and clears the flag. Otherwise it builds
    /// last_logined_id as userId + "$" + channel name and continues the game. For example, user
    /// "1001" on a row whose channel field is "abc" gives "1001$abc".
    /// </summary>
    public void AndroidServerLogin() {
        GetServerInfo();
        if (IsSwitching) {
            Panel_Login loginUI = UI.GetPanel<Panel_Login>();
            loginUI.UpdateServerIP();
            loginUI.SetVisible(true);
            IsSwitching = false;
        } else {
            String userId = GetUserInfo();
            if (mChannelList == null) {
                mChannelList = DataListManager.inst.GetDataList("Channel");
            }
            Data channel = mChannelList.Get(mCurChannelID);
            CFG.last_logined_id = userId + "$" + GetChannelName(channel);
            Panel_Login loginUI = UI.GetPanel<Panel_Login>();
            Debug.Log("AndroidServerLogin " + CFG.last_logined_id);
            loginUI.ContinueGame();
        }
    }

    /// <summary>
    /// Missing keys yield empty strings through SimpleJSON's Value, so JSON without "server_code"
    /// gives an empty serverId, and callers then keep the current server. For example,
    /// {"server_code":"12","server_name":"S12","address":"a"} gives serverId "12". The userId comes
    /// from GetUserInfo, not from the JSON.
    /// </summary>
    public void ParseServerInfo(string str, out string serverId, out string serverName, out string address, out string userId) {
        // Out parameters must be assigned on every path; the parsed values below overwrite these.
        serverId = string.Empty;
        serverName = string.Empty;
        address = string.Empty;
        userId = string.Empty;
        
        JSONNode node = JSON.Parse(str);
        serverId = node["server_code"].Value;
        serverName = node["server_name"].Value;
        address = node["address"].Value;
        userId = GetUserInfo();
    }
    
    /// <summary>
    /// Sends the role to the SDK under saveRole, with the ID and level as decimal strings.
    /// </summary>
    public void SaveRoleId(string name, int id, int level) {
        Dictionary<string, string> dict = new Dictionary<string, string>();
        dict["rolename"] = name;
        dict["roleid"] = id.ToString();
        dict["rolelevel"] = level.ToString();
        GameParam p = new GameParam(dict);
        mSDKUser.callFuncWithParam("saveRole", p);
    }
    
    /// <summary>
    /// Same as SaveRoleId but without the level, under the SDK's newRole function.
    /// </summary>
    public void NewRole(string name, int id) {
        Dictionary<string, string> dict = new Dictionary<string, string>();
        dict["rolename"] = name;
        dict["roleid"] = id.ToString();
        GameParam p = new GameParam(dict);
        mSDKUser.callFuncWithParam("newRole", p);
    }
    
    /// <summary>
    /// Handler for user code 50003 and for IOSServerLogin. After choosing the server from the
    /// message, the first call while PLAYER.InitFinish is false shows the login panel and sets the
    /// flag. Later calls build last_logined_id and continue the game. IsSwitching is cleared at the
    /// end of either branch.
    /// </summary>
    public void CheckServer(string result) {
        string serverId = string.Empty;
        string serverName = string.Empty;
        string address = string.Empty;
        string userId = string.Empty;
        ParseServerInfo(result, out serverId, out serverName, out address, out userId);
        if (serverId != string.Empty) {
            ServerManager.Instance.CurServer = ServerManager.Instance.GetHKServer(serverId);
            if (ServerManager.Instance.CurServer == null) {
                Debug.Log("CurServer is null");
            } else {
                Debug.Log("CurServer is not null " + ServerManager.Instance.CurServer.RealID);
                ServerManager.Instance.CurServer.HKName = serverName;
                ServerManager.Instance.CurServer.HKAddress = address;
            }
        } 
        Debug.Log("PLAYER Init Finish " + PLAYER.InitFinish);
        if (!PLAYER.InitFinish) {
            Panel_Login loginUI = UI.GetPanel<Panel_Login>();
            loginUI.UpdateServerIP();
            loginUI.SetVisible(true);
            PLAYER.InitFinish = true;
        } else {
            if (mChannelList == null) {
                mChannelList = DataListManager.inst.GetDataList("Channel");
            }
            Data channel = mChannelList.Get(mCurChannelID);
            CFG.last_logined_id = userId + "$" + GetChannelName(channel);
            Panel_Login loginUI = UI.GetPanel<Panel_Login>();
            Debug.Log("IOSServerLogin " + CFG.last_logined_id);
            loginUI.ContinueGame();
        }
        Singleton<SDKUtil>.inst.IsSwitching = false;
    }

    /// <summary>
    /// Entry point for user-module messages. The text is split into a dictionary that must contain
    /// both "code" and "msg": a missing key makes the indexer throw, and a non-numeric code makes
    /// Convert.ToInt32 throw. Codes without a handler fall through the switch and are ignored.
    /// </summary>
    void UserExternalCall(String msg) {
        Debug.Log("UserExternalCall(" + msg + ")");
        Dictionary<string, string> parseData = GameUtil.stringToDictionary(msg);
        
        int code = Convert.ToInt32(parseData["code"]);     // key = "code", get value(login code)
        String str = parseData["msg"];          // key = "msg", if login success, user id will be in value
        
        switch (code) {
            case 0:
                OnHKInitSuccess();
                break;
            case 1:
                OnInitFailed();
                break;
            case 2:
                OnHKLoginSuccess(str);
                break;
            case 3:
            case 5:
            case 6:
                OnLoginFailed();
                break;
            case 7:
                OnLogoutSuccess();
                break;
            case 8:
                OnLogoutFailed();
                break;
            case 9:
                break;
            case 10:
                break;
            case 11:
                break;
            case 12:
                OnExit();
                break;
            case 13:
                break;
            case 14:
                break;
            case 15:
                OnSwitchSuccess(str);
                break;
            case 16:
                OnSwitchFailed();
                break;
            case 17:
                break;
            
            // Codes from 50001 up route server selection and the share check; the empty cases are
            // accepted and ignored.
            case 50003:
                CheckServer(str);
                break;
            case 50001:
                AndroidChangeServer(str);
                break;
            
            case 50004:
                
                break;
            case 50007:
                break;
            case 50008:
                
                break;
                
            case 50005:
                // The share request goes out only when FBRedEvent finds LastFBTime outside the
                // current Monday-to-Sunday week.
                if (FBRedEvent()) {
                    GAME_REQ.Request_FBShare();
                }
                break;
            
            case 50006:
                
                break;
            case 50002:
                
                break;
        }
    }

    /// <summary>
    /// Exceptions from the ad-tracking call are swallowed, so a tracking failure does not stop the
    /// caller. The Role_Id key carries the serverId argument.
    /// </summary>
    public void AdTrackingOnLogin(int uid, int serverId, string name, int level) {
        if (mSDKUser == null) {
            return;
        }
        
        try {
            Dictionary<string, string> dict = new Dictionary<string, string>();
            dict["User_Id"] = uid.ToString();
            dict["Role_Id"] = serverId.ToString();
            dict["Role_Name"] = name;
            dict["Level"] = level.ToString();
            GameAdTracking.getInstance().onLogin(dict);
        } catch (Exception) {
            
        }
    }

    /// <summary>
    /// Sends when the SDK supports submitLoginGameRole. The IDs and level become decimal strings,
    /// and balance, VIP level and party name are sent as fixed values.
    /// </summary>
    public void SubmitGameInfo(string type, int uid, string name, int level, int serverId, string serverName, string createTime, string levelChange, int vip = 0, string partyName = "", float rest = 0) {
        if (mSDKUser == null) {
            return;
        }
        
        if (mSDKUser.isFunctionSupported("submitLoginGameRole")) {
            Dictionary<string, string> dict = new Dictionary<string, string>();
            dict["dataType"] = type;
            dict["roleId"] = uid.ToString();
            dict["roleName"] = name;
            dict["roleLevel"] = level.ToString();
            dict["zoneId"] = serverId.ToString();
            dict["zoneName"] = serverName;
            dict["roleCTime"] = createTime;
            dict["roleLevelMTime"] = levelChange;
            dict["balance"] = "0";
            dict["vipLevel"] = "0";
            dict["partyName"] = "无";
           
            Debug.Log( "type " + type + " uid " + uid + " name " + name + " level " + level + " serverid " + serverId + " name " + serverName + " create " + createTime + " level change " + levelChange);
            GameParam p = new GameParam(dict);
            mSDKUser.callFuncWithParam("submitLoginGameRole", p);
        }
    }

    public void GetAnnouncementInfo() {
        if (mSDKUser.isFunctionSupported("getAnnouncementInfo")) {
            mSDKUser.callFuncWithParam("getAnnouncementInfo", null);
        }
    }
    
    /// <summary>
    /// Finds Monday 00:00:00 and Sunday 23:59:59 of the week holding the synced server time, then
    /// returns true when LastFBTime lies outside that span. For example, Wednesday 14:30:15.250
    /// gives a Begin of Monday 00:00:00.000 and an End of Sunday 23:59:59.250. DateTime.Parse
    /// throws when LastFBTime is not a parseable date.
    /// </summary>
    public bool FBRedEvent() {
        DateTime time = Singleton<RefreshTimer>.inst.GetSyncTime();
        DateTime lastShareTime = DateTime.Parse(LastFBTime);
        DateTime EndTime = DateTime.MaxValue;
        DateTime BeginTime = DateTime.MaxValue;
        int addBeginTime = 0;
        int addEndTime = 0;
        // Each weekday maps to its day offset back to Monday and forward to Sunday; the two always
        // differ by 6.
        switch(time.DayOfWeek) {
            case System.DayOfWeek.Monday: 
                addBeginTime = 0;
                addEndTime = 6;
                break;
            case System.DayOfWeek.Friday:  
                addBeginTime = -4;
                addEndTime = 2;
                break;
            case System.DayOfWeek.Saturday: 
                addBeginTime = -5;
                addEndTime = 1;
                break;
            case System.DayOfWeek.Sunday: 
                addBeginTime = -6;
                addEndTime = 0; 
                break;
            case System.DayOfWeek.Thursday: 
                addBeginTime = -3;
                addEndTime = 3;
                break;
            case System.DayOfWeek.Tuesday: 
                addBeginTime = -1;
                addEndTime = 5; 
                break;
            case System.DayOfWeek.Wednesday: 
                addBeginTime = -2;
                addEndTime = 4;
                break;
        }

        // Step back to Monday, then subtract the clock part, the fraction of a second included, to
        // land on 00:00:00.
        BeginTime = time.AddDays(addBeginTime);
        BeginTime = BeginTime.AddHours(-time.Hour);
        BeginTime = BeginTime.AddMinutes(-time.Minute);
        BeginTime = BeginTime.AddSeconds(-time.Second);
        BeginTime = BeginTime.AddTicks(-(time.Ticks % TimeSpan.TicksPerSecond));
        
        // Moves forward to Sunday, then up to 23:59:59 on that day. The fraction of a second is
        // kept, e.g. 14:30:15.250 gains 9 h, 29 min and 44 s to reach 23:59:59.250.
        EndTime = time.AddDays(addEndTime);
        EndTime = EndTime.AddHours(24 - time.Hour - 1);
        EndTime = EndTime.AddMinutes(60 - time.Minute - 1);
        EndTime = EndTime.AddSeconds(60 - time.Second - 1);
     
        // A share time inside the week, bounds included, returns false.
        if (lastShareTime > EndTime || lastShareTime < BeginTime) {
            return true;
        }

        return false;
    }
    #region Crash
    private GameCrash mSDKCrash = null;
    /// <summary>
    /// InitSDK does not call this, so until it runs the three crash methods below only write to the
    /// Unity log. It sets up logging with an empty filter and 300 lines.
    /// </summary>
    public void InitCrash() {
        mSDKCrash = GameCrash.getInstance();
        Dictionary<string, string> dict = new Dictionary<string, string>();
        dict["filter"] = string.Empty;
        dict["lines"] = "300";
        GameParam p = new GameParam(dict);
        mSDKCrash.callFuncWithParam("setLogging", p);
    }
    
    /// <summary>
    /// Logs, then sets the crash module's user identifier only after InitCrash has run.
    /// </summary>
    public void setUserIdentifier(string identifier) {
        Debug.Log("setUserIdentifier " + identifier);
        if (mSDKCrash == null) {
            return;
        }
        mSDKCrash.setUserIdentifier(identifier);
    }
    
    /// <summary>
    /// Logs, then forwards the message and exception to the crash module when InitCrash has run.
    /// </summary>
    public void reportException(string message, string exception) {
        Debug.Log("reportException " + message + " exce " + exception);
        if (mSDKCrash == null) {
            return;
        }
        mSDKCrash.reportException(message, exception);
    }
    
    /// <summary>
    /// Logs, then forwards the breadcrumb to the crash module when InitCrash has run.
    /// </summary>
    public void leaveBreadcrumb(string bread) {
        Debug.Log("leaveBreadcrumb " + bread);
        if (mSDKCrash == null) {
            return;
        }
        mSDKCrash.leaveBreadcrumb(bread);
    }
    #endregion
    
    #region IAP
    private GameIAP mSDKIAP = null;

    /// <summary>
    /// Payment callbacks reach this object by the name IAPExternalCall, registered here.
    /// </summary>
    public void InitIAP() {
        mSDKIAP = GameIAP.getInstance();
        mSDKIAP.setListener(this, "IAPExternalCall");
    }

    /// <summary>
    /// Entry point for payment messages. Codes 0 to 4 and 7 each release the UI wait and show a
    /// message; any other code is ignored and leaves the wait in place. It has the same
    /// "code"/"msg" key and number requirements as UserExternalCall.
    /// </summary>
    void IAPExternalCall(String msg) {
        Dictionary<string, string> parseData = GameUtil.stringToDictionary(msg);
        
        int code = Convert.ToInt32(parseData["code"]);
        String str = parseData["msg"];
        
        switch (code) {
            case 0:
                OnPaySuccess();
                break;
            case 1:
                OnPayFailed();
                break;
            case 2:
                OnPayCancel();
                break;
            case 3:
                OnPayTimeout();
                break;
            case 4:
                OnPayInfoNotFull();
                break;
            case 7:
                OnPayProcessing();
                break;
        }
    }

    /// <summary>
    /// Handler for payment code 0: releases the wait, shows the success message, then sends the
    /// SDK's order ID to VIPManager.
    /// </summary>
    void OnPaySuccess() {
        UI.ReleaseWait();
        UI.FloatingBox(TEXT.MESSAGE("PayCommitSuc"), 100, default(Color), 400, "UI", "Sound/system/button_click_2");
        SendOrderId();
    }

    /// <summary>
    /// Handler for payment code 1: releases the wait and shows the failure message.
    /// </summary>
    void OnPayFailed() {
        UI.ReleaseWait();
        UI.FloatingBox(TEXT.MESSAGE("PayCommitFailed"), 100, default(Color), 400, "UI", "Sound/system/button_click_2");
    }

    /// <summary>
    /// Handler for payment code 2: releases the wait and shows the cancel message.
    /// </summary>
    void OnPayCancel() {
        UI.ReleaseWait();
        UI.FloatingBox(TEXT.MESSAGE("PayCancel"), 100, default(Color), 400, "UI", "Sound/system/button_click_2");
    }

    /// <summary>
    /// Handler for payment code 3: releases the wait and shows the timeout message.
    /// </summary>
    void OnPayTimeout() {
        UI.ReleaseWait();
        UI.FloatingBox(TEXT.MESSAGE("PayTimeout"), 100, default(Color), 400, "UI", "Sound/system/button_click_2");
    }

    /// <summary>
    /// Handler for payment code 4: releases the wait and shows the incomplete-info message.
    /// </summary>
    void OnPayInfoNotFull() {
        UI.ReleaseWait();
        UI.FloatingBox(TEXT.MESSAGE("PayInfoNotFull"), 100, default(Color), 400, "UI", "Sound/system/button_click_2");
    }

    /// <summary>
    /// Handler for payment code 7: releases the wait and shows the processing message.
    /// </summary>
    void OnPayProcessing() {
        UI.ReleaseWait();
        UI.FloatingBox(TEXT.MESSAGE("PayProcessing"), 100, default(Color), 400, "UI", "Sound/system/button_click_2");
    }
    
    /// <summary>
    /// Reads the SDK's current order ID, passing an empty string as the argument.
    /// </summary>
    public string GetOrderId() {
        return mSDKIAP.getOrderId(string.Empty);
    }

    /// <summary>
    /// Does nothing before InitIAP; otherwise it releases the UI wait and resets the SDK's pay
    /// state.
    /// </summary>
    public void ResetPayState() {
        if (mSDKIAP == null) {
            return;
        }
        UI.ReleaseWait();
        mSDKIAP.resetPayState();
    }

    /// <summary>
    /// Hands the SDK's current order ID to VIPManager, which InitSDK fetched.
    /// </summary>
    void SendOrderId() {
        mManager.SendOrderId(mSDKIAP.getOrderId(string.Empty));
    }
    
    /// <summary>
    /// Builds the order dictionary and asks the payment module to pay. A playerId or playerLevel of
    /// 0, or an empty playerName, is replaced from PLAYER.CurrentActorInfo. For example, a playerId
    /// of 0 sends that actor's uid as Role_Id.
    /// </summary>
    public void PayForProduct(
        string productId,           // 产品ID
        string productName,         // 产品名称
        int productPrice,           // 产品金额
        string serverId,            // 服务器编号
        int restDiamond,            // 余额
        string playerName = "",     // 玩家角色名
        int playerId = 0,           // 玩家角色ID
        int playerLevel = 0,        // 玩家等级
        int buyCnt = 1,             // 购买数量
        string coinName = "Diamond",// 虚拟货币名钻石 元宝
        int rate = 10)              // 充值比
    {
        // Clears any earlier wait and pay state before the new order is sent.
        ResetPayState();
        Dictionary<string, string> dict = new Dictionary<string, string>();
        dict["Product_Price"] = productPrice.ToString();      // 产品金额(分)
        dict["Product_Id"] = productId;                 // 产品ID
        dict["Product_Name"] = productName;             // 产品名称
        dict["Product_Count"] = buyCnt.ToString();            // 购买数量
        dict["Coin_Name"] = coinName;                   // 虚拟货币名钻石 元宝
        dict["Coin_Rate"] = rate.ToString();                  // 充值比 1:10
        dict["Server_Id"] = serverId;                   // 服务器编号
        if (playerId != 0) {
            dict["Role_Id"] = playerId.ToString();            // 玩家角色ID
        } else {
            dict["Role_Id"] = PLAYER.CurrentActorInfo.uid.ToString();
        }
        if (playerName != string.Empty) {
            dict["Role_Name"] = playerName;               // 玩家角色
        } else {
            dict["Role_Name"] = PLAYER.CurrentActorInfo.name;
        }
        if (playerLevel != 0) {
            dict["Role_Grade"] = playerLevel.ToString();          // 玩家等级
        } else {
            dict["Role_Grade"] = PLAYER.CurrentActorInfo.level.ToString();
        }

        dict["Role_Balance"] = restDiamond.ToString();            // 余额
        dict["Server_Name"] = PLAYER.GameServerName;    // 服务器名称
        dict["Party_Name"] = "无";      // 帮派名称
        // Without a current actor, the VIP level is sent as "0".
        if (PLAYER.CurrentActor != null) {
            dict["Vip_Level"] = PLAYER.CurrentActor.VipLevel.ToString();         // VIP等级
        } else {
            dict["Vip_Level"] = "0";
        }
        dict["EXT"] = PLAYER.IDFA;                     // 透传参数
        
        Debug.Log("Product_Price " + productPrice + " Product_Id " + productId + " Product_Name " + productName + " Product_Count " + buyCnt + " Coin_Name " + coinName + " Coin_Rate " + rate + " Server_Id " + serverId + " Role_Id " + dict["Role_Id"] + " Role_Name " + dict["Role_Name"] + " Role_Grade " + dict["Role_Grade"] + " Role_Balance " + restDiamond + " EXT " + dict["EXT"]);
        // The dictionary is built and logged first; the payment is skipped only when InitIAP never
        // ran.
        if (mSDKIAP == null) {
            return;
        }
        mSDKIAP.payForProduct(dict, string.Empty);
    }
    #endregion
}
