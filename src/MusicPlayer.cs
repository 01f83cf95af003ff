/// <summary>
/// Audio settings of the game: background music mute and volume, sound-effect mute.
/// </summary>
public static class MusicPlayer
{
    public static bool MusicMute { get; private set; }

    public static bool SoundEffectMute { get; private set; }

    public static float MusicVolume { get; private set; } = 1f;

    public static void SetMusicMute(bool mute)
    {
        MusicMute = mute;
    }

    public static void SetSoundEffectMute(bool mute)
    {
        SoundEffectMute = mute;
    }

    /// <summary>
    /// Kept within 0..1.
    /// </summary>
    public static void SetMusicVolume(float value)
    {
        MusicVolume = value < 0f ? 0f : (value > 1f ? 1f : value);
    }
}
