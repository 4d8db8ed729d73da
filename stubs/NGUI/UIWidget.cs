// Replacement for NGUI's UIWidget: a drawn rectangle with its pivot at the centre.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public int width = 100;
    public int height = 100;
    public Color color = Color.white;

    public void SetDimensions(int w, int h)
    {
        width = w;
        height = h;
    }
}
