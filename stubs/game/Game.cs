// Stand-in for the platform SDK's core (sign-in, billing, ad and crash services): its settings, start-up and answers.
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

namespace game
{
    public class Game
    {
        // The SDK's settings: plain fields that the example and tests may set.
        public static string ChannelId = "160243";
        public static string UserId = "10001";
        public static bool Guest = false;
        public static string ServerCode = "1";
        public static string ServerName = "Server 1";
        public static string ServerAddress = "127.0.0.1:7001";
        public static string DeviceId = "device-0001";
        public static HashSet<string> Supported = new HashSet<string> { "showToolBar", "hideToolBar", "getAnnouncementInfo", "logout", "exit", "isGuest", "getUserID", "getServerInfo", "efunfunBindGuestUser", "gamedreamerCheckServer", "gamedreamerServerList", "enterPlatform", "gamedreamerFacebookShare", "facebookShareMission", "efunfunFBPhotoShare", "submitLoginGameRole" };

        public static bool Inited;
        // Every call that reached the SDK, in order.
        public static List<string> Calls = new List<string>();

        static Game mInstance = new Game();

        public static Game getInstance()
        {
            return mInstance;
        }

        public void init(string appKey, string appSecret, string privateKey, string oauthLoginServer)
        {
            Log("init " + appKey);
            Inited = true;
        }

        public void loadPlugin()
        {
            Log("loadPlugin");
        }

        public string getChannelId()
        {
            return ChannelId;
        }

        internal static void Log(string call)
        {
            Calls.Add(call);
            Debug.Log("SDK " + call);
        }

        // The SDK answers by calling the listener's method by name with {"code", "msg"}.
        internal static void Answer(MonoBehaviour listener, string method, int code, string msg)
        {
            Dictionary<string, string> answer = new Dictionary<string, string> { { "code", code.ToString() }, { "msg", msg } };
            listener.gameObject.SendMessage(method, JsonSerializer.Serialize(answer));
        }

        internal static string ServerJson()
        {
            return JsonSerializer.Serialize(new Dictionary<string, string> { { "server_code", ServerCode }, { "server_name", ServerName }, { "address", ServerAddress } });
        }
    }
}
