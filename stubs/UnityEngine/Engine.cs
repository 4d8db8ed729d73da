// Stand-in for the Unity engine's player loop: runs one frame at a time (coroutines, Update, end-of-frame destroys).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 0.02f;
        public static float time;

        internal static List<GameObject> sObjects = new List<GameObject>();
        static List<GameObject> sDestroy = new List<GameObject>();
        static List<Tuple<MonoBehaviour, IEnumerator, float>> sRoutines = new List<Tuple<MonoBehaviour, IEnumerator, float>>();

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                WaitForSeconds wait = routine.Current as WaitForSeconds;
                sRoutines.Add(Tuple.Create(owner, routine, time + (wait == null ? 0f : wait.seconds)));
            }
        }

        internal static void DestroyAtEndOfFrame(GameObject go)
        {
            sDestroy.Add(go);
        }

        // One frame: due coroutines, then Update on every active behaviour, then the input's
        // handlers, then the destroys asked for during the frame.
        public static void Frame(Action input = null)
        {
            time += FrameTime;
            // Due coroutines run before Update here; Unity resumes them after Update.
            foreach (var r in sRoutines.ToArray())
            {
                // A coroutine on an inactive object is kept until the object is active again;
                // Unity stops it when the object is deactivated.
                if (r.Item3 <= time && r.Item1 != null && r.Item1.gameObject.activeInHierarchy)
                {
                    sRoutines.Remove(r);
                    StartCoroutine(r.Item1, r.Item2);
                }
            }
            foreach (GameObject go in sObjects.ToArray())
            {
                if (go.mPrefab || !go.activeInHierarchy)
                    continue;
                foreach (Component c in go.components.ToArray())
                {
                    MonoBehaviour b = c as MonoBehaviour;
                    if (b != null && b.enabled && !go.mDestroyed && go.activeInHierarchy)
                        b.CallMessage("Update");
                }
            }
            if (input != null)
                input();
            foreach (GameObject go in sDestroy.ToArray())
                go.DestroyNow();
            sDestroy.Clear();
        }

        public static void Frames(float seconds)
        {
            for (float end = time + seconds; time < end; )
                Frame();
        }

        // Empties the scene, as loading a new one does.
        public static void Reset()
        {
            foreach (GameObject go in sObjects.ToArray())
                go.DestroyNow();
            sDestroy.Clear();
            sRoutines.Clear();
            time = 0f;
        }
    }
}
