using UnityEngine;

// The game's colours.
public static class COLOR
{
    public static Color PaleRedColor = new Color(1f, 0.45f, 0.45f);
}
