// Stand-in for the platform SDK's ad tracking service: logs what it is sent and returns the device id setting.
using System.Collections.Generic;
using System.Text.Json;

namespace game
{
    public class GameAdTracking
    {
        static GameAdTracking mInstance = new GameAdTracking();

        public static GameAdTracking getInstance()
        {
            return mInstance;
        }

        public string callStringFuncWithParam(string name, GameParam param)
        {
            Game.Log(name);
            return name == "getDeviceId" ? Game.DeviceId : string.Empty;
        }

        public void onLogin(Dictionary<string, string> info)
        {
            Game.Log("onLogin " + JsonSerializer.Serialize(info));
        }
    }
}
