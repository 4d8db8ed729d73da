// Replacement for NGUI's UIRoot: the top of the UI, 720 units high.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    public int manualHeight = 720;
}
