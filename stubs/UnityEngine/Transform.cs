// Stand-in for the Unity engine's Transform: the hierarchy and local position and scale.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        Transform mParent;
        internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition = Vector3.zero;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return mParent; }
            set
            {
                if (mParent != null)
                    mParent.children.Remove(this);
                // localPosition is kept; Unity's parent setter keeps the world position and
                // changes the local one.
                mParent = value;
                if (value != null)
                    value.children.Add(this);
            }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        // Finds a descendant by a path of names separated by '/', inactive ones included.
        public Transform Find(string path)
        {
            Transform node = this;
            foreach (string part in path.Split('/'))
            {
                node = node.children.Find(c => c.gameObject.name == part);
                if (node == null)
                    return null;
            }
            return node;
        }

        public Transform FindChild(string name)
        {
            return Find(name);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive) where T : class
        {
            List<T> found = new List<T>();
            Collect(found, includeInactive);
            return found.ToArray();
        }

        void Collect<T>(List<T> found, bool includeInactive) where T : class
        {
            if (!includeInactive && !gameObject.activeInHierarchy)
                return;
            foreach (Component c in gameObject.components)
            {
                if (c is T)
                    found.Add(c as T);
            }
            foreach (Transform child in children)
                child.Collect(found, includeInactive);
        }
    }
}
