// Stand-in for the Unity engine's WaitForSeconds: a coroutine pause counted in frames' time.
namespace UnityEngine
{
    public class WaitForSeconds
    {
        public float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
