// Stand-in for the Unity engine's Object: names, copies and destroys scene objects; a destroyed one equals null.
namespace UnityEngine
{
    public class Object
    {
        internal bool mDestroyed;

        public virtual string name { get; set; }

        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject copy = ((GameObject)(Object)original).Copy(null);
            copy.name = original.name + "(Clone)";
            copy.Wake();
            return (T)(Object)copy;
        }

        public static void Destroy(Object obj)
        {
            Engine.DestroyAtEndOfFrame((GameObject)obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            ((GameObject)obj).DestroyNow();
        }

        public static void DontDestroyOnLoad(Object target)
        {
            // This only logs, so Engine.Reset still destroys the target, unlike a Unity scene
            // load.
            Debug.Log("DontDestroyOnLoad " + target.name);
        }

        static bool IsNull(Object o)
        {
            return (object)o == null || o.mDestroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b))
                return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }
    }
}
