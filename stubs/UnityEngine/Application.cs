// Stand-in for the Unity engine's Application: Quit logs and records that the player asked to quit.
namespace UnityEngine
{
    public static class Application
    {
        public static bool hasQuit;

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            hasQuit = true;
        }
    }
}
