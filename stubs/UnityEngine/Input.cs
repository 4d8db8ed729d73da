// Stand-in for the Unity engine's Input: the mouse button is down in the frame of a host's click.
namespace UnityEngine
{
    public static class Input
    {
        internal static bool mMouseDown;

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && mMouseDown;
        }
    }
}
