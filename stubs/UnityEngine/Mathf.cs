// Stand-in for the Unity engine's Mathf.
namespace UnityEngine
{
    public static class Mathf
    {
        public static int CeilToInt(float f)
        {
            return (int)System.Math.Ceiling(f);
        }
    }
}
