// Stand-in for the platform SDK's crash report service: logs what it is sent.
namespace game
{
    public class GameCrash
    {
        static GameCrash mInstance = new GameCrash();

        public static GameCrash getInstance()
        {
            return mInstance;
        }

        public void callFuncWithParam(string name, GameParam param)
        {
            Game.Log(name + " " + param);
        }

        public void setUserIdentifier(string identifier)
        {
            Game.Log("setUserIdentifier " + identifier);
        }

        public void reportException(string message, string exception)
        {
            Game.Log("reportException " + message + " " + exception);
        }

        public void leaveBreadcrumb(string bread)
        {
            Game.Log("leaveBreadcrumb " + bread);
        }
    }
}
