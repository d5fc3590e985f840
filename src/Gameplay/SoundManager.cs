using UnityEngine;

// Plays and stops the game's sound effects, as long as sound is on in the settings.
public static class SoundManager
{
    public static void PlaySound(AudioSource source)
    {
        if (source != null && GameSettingManager.isSoundOn) source.Play();
    }

    public static void StopSound(AudioSource source)
    {
        if (source != null) source.Stop();
    }
}
