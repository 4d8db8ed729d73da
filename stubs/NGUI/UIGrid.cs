// Replacement for NGUI's UIGrid: lays its active children out in cells, left to right, then top to bottom.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public int maxPerLine = 0;

    public void Reposition()
    {
        int i = 0;
        foreach (Transform child in transform.children)
        {
            if (!child.gameObject.activeSelf)
                continue;
            int x = maxPerLine > 0 ? i % maxPerLine : i;
            int y = maxPerLine > 0 ? i / maxPerLine : 0;
            child.localPosition = new Vector3(x * cellWidth, -y * cellHeight, 0f);
            i++;
        }
    }
}
