// Replacement for NGUI's UICamera: the object under the mouse, and the host's click on an object.
using UnityEngine;

public static class UICamera
{
    public static GameObject hoveredObject;

    // The frame of a click: the mouse is down over the object, then its onClick runs.
    public static void Click(GameObject go)
    {
        hoveredObject = go;
        Input.mMouseDown = true;
        Engine.Frame(() =>
        {
            UIEventListener listener = go.GetComponent<UIEventListener>();
            if (listener != null && listener.onClick != null && go.activeInHierarchy)
                listener.onClick(go);
        });
        Input.mMouseDown = false;
        hoveredObject = null;
    }
}
