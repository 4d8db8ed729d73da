/*
 * Instantiates a Resources prefab under a parent, then resets its local position to zero and scale
 * to one.
 */
using UnityEngine;

// Creates objects from their layouts in Resources.
public static class OBJ
{
    public static GameObject CreateObject(string path, Transform parent)
    {
        GameObject go = Object.Instantiate(Resources.Load<GameObject>(path));
        go.transform.parent = parent;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        return go;
    }
}
