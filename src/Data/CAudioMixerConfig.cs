using UnityEngine;
using UnityEngine.Audio;

public enum eMixerSnapshot
{
    normal,
}

// MainEnter..SMS play on the sounds group, MainMenu..HallBGM on the bgm group (see AudioMgr).
public enum ActorAudioType
{
    MainEnter,
    ButtonClick,
    SMS,
    MainMenu,
    MainBGM,
    HallBGM,
}

/// <summary>
/// The audio mixer with its two groups, loaded as a bundle asset.
/// </summary>
public class CAudioMixerConfig : ScriptableObject
{
    public const string s_path = "assets/bundle/audio/AudioMixerConfig.asset";
    public AudioMixer mixer;
    public AudioMixerGroup sounds;
    public AudioMixerGroup bgm;

    public void SwitchSnapshot(eMixerSnapshot snapshot)
    {
        mixer.FindSnapshot(snapshot.ToString()).TransitionTo(0);
    }

    public void SetBgmMute(bool mute)
    {
        mixer.SetFloat("BgmVolume", mute ? -80f : 0f);
    }

    public void SetSoundsMute(bool mute)
    {
        mixer.SetFloat("SoundsVolume", mute ? -80f : 0f);
    }
}
