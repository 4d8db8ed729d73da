// Replacement for NGUI's NGUIMath: the bounds of the active widgets under a transform, relative to it.
using System;
using UnityEngine;

public static class NGUIMath
{
    public static Bounds CalculateRelativeWidgetBounds(Transform t)
    {
        float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue;
        foreach (UIWidget w in t.GetComponentsInChildren<UIWidget>(false))
        {
            if (!w.enabled)
                continue;
            Vector3 p = Vector3.zero;
            // Adds up local positions only, ignoring scale and rotation, which NGUI applies
            // through each widget's world corners.
            for (Transform n = w.transform; n != t; n = n.parent)
                p += n.localPosition;
            minX = Math.Min(minX, p.x - w.width * 0.5f);
            maxX = Math.Max(maxX, p.x + w.width * 0.5f);
            minY = Math.Min(minY, p.y - w.height * 0.5f);
            maxY = Math.Max(maxY, p.y + w.height * 0.5f);
        }
        if (minX > maxX)
            return new Bounds(Vector3.zero, Vector3.zero);
        return new Bounds(new Vector3((minX + maxX) * 0.5f, (minY + maxY) * 0.5f, 0f), new Vector3(maxX - minX, maxY - minY, 0f));
    }
}
