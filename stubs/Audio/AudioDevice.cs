// Stands in for the phone's audio output that the game's SoundManager plays through.
using UnityEngine;

public static class AudioDevice
{
    public static void PlaySound(string name)
    {
        Debug.Log("[Audio] PlaySound " + name);
    }

    public static void PlayMusic(string name, bool loop)
    {
        Debug.Log("[Audio] PlayMusic " + name + (loop ? " (loop)" : ""));
    }

    public static void StopMusic(string name)
    {
        Debug.Log("[Audio] StopMusic " + name);
    }
}
