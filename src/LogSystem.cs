/*
 * Sends each game message on to Unity's Debug.Log.
 */
using UnityEngine;

public static class LogSystem {
    public static void Log(string message) {
        Debug.Log(message);
    }
}
