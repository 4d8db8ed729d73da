using UnityEngine;

// One behaviour of a kind: the one that woke last, else a new one on its own GameObject.
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour, new() {
    static T mInst;

    public static T inst {
        get {
            if (mInst == null) {
                new GameObject(typeof(T).Name).AddComponent<T>();
            }
            return mInst;
        }
    }

    void Awake() {
        mInst = this as T;
    }
}
