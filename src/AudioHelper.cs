/*
 * Applies the saved music and sound-effect mute settings to MusicPlayer when the component starts,
 * and passes volume changes through. Each setting is kept in PlayerPrefs as a string. A missing
 * key is first written as "True", so audio defaults to unmuted, and any stored value other than
 * "True" mutes that channel.
 */
using UnityEngine;
using FenroLix.Common.Singleton;
using FenroLix.Common.Timer;


/// <summary>
/// 音频控制类
/// </summary>
public class AudioHelper : TSingletonMono<AudioHelper>
{

    void Start()
    {
        OnCheckAudioSetting();
    }

    /// <summary>
    /// 音频校正
    /// </summary>
    private void OnCheckAudioSetting ()
    {
        OnCheckMusic();
        OnCheckSound();
    }

    /// <summary>
    /// 检查背景音乐
    /// </summary>
    public void OnCheckMusic ()
    {
        if (!PlayerPrefs.HasKey("Audio_Music_Value"))
        {
            // Writing the default stores it, so later reads and any settings screen see the same
            // value.
            PlayerPrefs.SetString("Audio_Music_Value","True");
        }

        MusicPlayer.SetMusicMute(PlayerPrefs.GetString("Audio_Music_Value", "True") != "True");
    }

    /// <summary>
    /// 检查音效
    /// </summary>
    public void OnCheckSound ()
    {
        if (!PlayerPrefs.HasKey("Audio_Sound_Effect_Value"))
        {
            PlayerPrefs.SetString("Audio_Sound_Effect_Value", "True");
        }


        MusicPlayer.SetSoundEffectMute(PlayerPrefs.GetString("Audio_Sound_Effect_Value", "True") != "True");
    }

    /// <summary>
    /// 设置背景音乐音量
    /// </summary>
    public void SetMusicVolume(float value)
    {
        MusicPlayer.SetMusicVolume(value);
    }
}
