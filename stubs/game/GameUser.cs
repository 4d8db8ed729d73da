// Stand-in for the platform SDK's user service: sign-in, account switch, server choice and share, answered by the listener's method name.
using UnityEngine;

namespace game
{
    public class GameUser
    {
        static GameUser mInstance = new GameUser();
        MonoBehaviour mListener;
        string mMethod;
        bool mLogined;

        public static GameUser getInstance()
        {
            return mInstance;
        }

        public void setListener(MonoBehaviour listener, string method)
        {
            mListener = listener;
            mMethod = method;
            Answer(Game.Inited ? 0 : 1, string.Empty);
        }

        public void login()
        {
            Game.Log("login");
            mLogined = true;
            Answer(2, Game.UserId);
        }

        public bool isLogined()
        {
            return mLogined;
        }

        public bool isFunctionSupported(string name)
        {
            return Game.Supported.Contains(name);
        }

        public void callFuncWithParam(string name, GameParam param)
        {
            Game.Log(name + " " + param);
            switch (name)
            {
                case "logout":
                    mLogined = false;
                    Answer(7, string.Empty);
                    break;
                case "exit":
                    Answer(12, string.Empty);
                    break;
                case "enterPlatform":
                    Answer(15, Game.UserId);
                    break;
                case "gamedreamerCheckServer":
                    Answer(50003, Game.ServerJson());
                    break;
                case "gamedreamerServerList":
                    Answer(50001, Game.ServerJson());
                    break;
                case "gamedreamerFacebookShare":
                case "facebookShareMission":
                case "efunfunFBPhotoShare":
                    Answer(50005, string.Empty);
                    break;
            }
        }

        public string callStringFuncWithParam(string name, GameParam param)
        {
            if (name == "getUserID")
                return Game.UserId;
            if (name == "getServerInfo")
                return Game.ServerJson();
            return string.Empty;
        }

        public bool callBoolFuncWithParam(string name, GameParam param)
        {
            return name == "isGuest" && Game.Guest;
        }

        void Answer(int code, string msg)
        {
            Game.Answer(mListener, mMethod, code, msg);
        }
    }
}
