using UnityEngine;

// Plays the game's sounds; there is no sound art here, so a played sound is logged.
public static class SOUND
{
    public static void PlaySound(string path)
    {
        Debug.Log("Sound " + path);
    }
}
