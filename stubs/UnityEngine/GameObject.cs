// Stand-in for the Unity engine's GameObject: active state, components, messages by method name.
using System.Collections.Generic;

namespace UnityEngine
{
    public class GameObject : Object
    {
        List<Component> mComponents = new List<Component>();
        bool mActive = true;
        internal bool mPrefab;

        public Transform transform { get; private set; }

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            mComponents.Add(transform);
            Engine.sObjects.Add(this);
        }

        public bool activeSelf
        {
            get { return mActive; }
        }

        public bool activeInHierarchy
        {
            get { return mActive && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            mActive = value;
            Wake();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            return (T)AddComponent(new T());
        }

        internal Component AddComponent(Component component)
        {
            component.gameObject = this;
            mComponents.Add(component);
            Wake();
            return component;
        }

        public T GetComponent<T>() where T : class
        {
            foreach (Component c in mComponents)
            {
                if (c is T)
                    return c as T;
            }
            return null;
        }

        internal List<Component> components
        {
            get { return mComponents; }
        }

        public void SendMessage(string methodName, object value)
        {
            foreach (Component c in mComponents.ToArray())
            {
                if (c is MonoBehaviour)
                    ((MonoBehaviour)c).CallMessage(methodName, value);
            }
        }

        // Awake runs once for each behaviour when it is first active in the scene.
        internal void Wake()
        {
            if (mPrefab || mDestroyed || !activeInHierarchy)
                return;
            foreach (Component c in mComponents.ToArray())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b != null && !b.mAwoken)
                {
                    b.mAwoken = true;
                    b.CallMessage("Awake");
                }
            }
            foreach (Transform child in transform.children.ToArray())
                child.gameObject.Wake();
        }

        internal GameObject Copy(Transform parent)
        {
            GameObject copy = new GameObject(name);
            copy.mActive = mActive;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localScale = transform.localScale;
            copy.transform.parent = parent;
            foreach (Component c in mComponents)
            {
                if (c is Transform)
                    continue;
                // This is a shallow copy, so lists and other reference fields are shared with the
                // original. Unity copies serialized fields and remaps references into the clone.
                Component clone = c.Clone();
                if (clone is MonoBehaviour)
                    ((MonoBehaviour)clone).mAwoken = false;
                clone.gameObject = copy;
                copy.mComponents.Add(clone);
            }
            foreach (Transform child in transform.children)
                child.gameObject.Copy(copy.transform);
            return copy;
        }

        internal void DestroyNow()
        {
            transform.parent = null;
            MarkDestroyed();
        }

        void MarkDestroyed()
        {
            mDestroyed = true;
            Engine.sObjects.Remove(this);
            foreach (Component c in mComponents)
                c.mDestroyed = true;
            foreach (Transform child in transform.children)
                child.gameObject.MarkDestroyed();
        }
    }
}
