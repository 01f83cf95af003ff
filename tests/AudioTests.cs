/*
 * Checks that AudioHelper's first frame turns the stored music and sound settings into MusicPlayer
 * mute flags, writes "True" for settings that are missing, and passes volume on to MusicPlayer.
 */
using UnityEngine;
using Xunit;

public class AudioTests : GameTest
{
    /// <summary>On start AudioHelper stores "True" for missing settings and mutes whatever is stored as anything but "True".</summary>
    [Theory]
    [InlineData(null, null, false, false)]
    [InlineData("False", "True", true, false)]
    [InlineData("True", "true", false, true)]
    public void StartAppliesStoredSettings(string music, string sound, bool musicMute, bool soundMute)
    {
        // Clears stored prefs so the null row really starts with no saved settings. In that row
        // both stored values end up as "True".
        ClearSandbox();
        if (music != null)
        {
            PlayerPrefs.SetString("Audio_Music_Value", music);
            PlayerPrefs.SetString("Audio_Sound_Effect_Value", sound);
        }
        // The flags are set to the opposite of the expected result, so the asserts prove Start
        // wrote them. The third row stores "true" in lower case, which must still mute, so only
        // the exact string "True" means on.
        MusicPlayer.SetMusicMute(!musicMute);
        MusicPlayer.SetSoundEffectMute(!soundMute);
        AudioHelper helper = AudioHelper.Instance;
        Frames(1);
        Assert.Equal(musicMute, MusicPlayer.MusicMute);
        Assert.Equal(soundMute, MusicPlayer.SoundEffectMute);
        Assert.Equal(music ?? "True", PlayerPrefs.GetString("Audio_Music_Value", null));
        Assert.Equal(sound ?? "True", PlayerPrefs.GetString("Audio_Sound_Effect_Value", null));
        helper.SetMusicVolume(0.25f);
        Assert.Equal(0.25f, MusicPlayer.MusicVolume);
    }
}
