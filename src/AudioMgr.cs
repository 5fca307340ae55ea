/*
 * Owns the game's audio sources. InitAudioSource loads a mixer configuration asset and restores
 * the saved music and effects switches from PlayerPrefs. It then builds one AudioSource per
 * ActorAudioType in two enum ranges: effects under one child object and looping music under
 * another, all kept in one dictionary. The play, pause and volume methods look up a fixed source
 * there and, for play, load a clip by path first. InitAudioSource must run before anything else,
 * since the mute setters and every lookup depend on what it creates.
 */
using System.Collections.Generic;
using AB;
using Framework;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 音效管理器.
/// </summary>
public class AudioMgr :  Singleton<AudioMgr>
{
    GameObject manager;
    private Dictionary<ActorAudioType, AudioSource> m_audioSrcDict = new Dictionary<ActorAudioType, AudioSource>(new ActorAudioTypeCmp());

    public CAudioMixerConfig audioMixerConfig { get; private set; }

    bool m_isOnBGM = true;
    public bool isOnBGM
    {
        get
        {
            return m_isOnBGM;
        }
        set
        {
            m_isOnBGM = value;
            // Each assignment stores the switch as 1 or 0 and mutes the mixer's music group when
            // it is off; audioMixerConfig must already be loaded.
            PlayerPrefs.SetInt("Game_PlayMusic", value == true ? 1 : 0);
            audioMixerConfig.SetBgmMute(!m_isOnBGM);
        }
    }

    bool m_isOnSounds = true;
    public bool isOnSounds
    {
        get
        {
            return m_isOnSounds;
        }
        set
        {
            m_isOnSounds = value;
            PlayerPrefs.SetInt("Game_PlayAudio", value == true ? 1 : 0);
            audioMixerConfig.SetSoundsMute(!m_isOnSounds);
        }
    }

    private void ReadConfig()
    {
        // A missing key reads as 1, so both switches default to on. Going through the setters also
        // writes the values back and applies the mutes.
        isOnBGM = PlayerPrefs.GetInt("Game_PlayMusic", 1) == 1;
        isOnSounds = PlayerPrefs.GetInt("Game_PlayAudio", 1) == 1;
    }

    public void InitAudioSource()
    {
        manager = new GameObject("AudioManager");
        Transform rootTransform = MonoSingleton<GameFramework>.Instance.transform;
        manager.transform.SetParent(rootTransform, false);

        var asset = ABMgr.Instance.LoadImme(enResTag.res, enResType.Asset, CAudioMixerConfig.s_path);
        // Registers this manager as a holder of the mixer asset.
        asset.Retain(this);
        audioMixerConfig = asset.Get<CAudioMixerConfig>();
        audioMixerConfig.SwitchSnapshot(eMixerSnapshot.normal);
        ReadConfig();

        GameObject sounds = new GameObject("Soudns");
        sounds.transform.SetParent(manager.transform);
        // Every enum value from MainEnter through SMS gets its own effects source. Add throws if
        // this range overlaps the music range, since a key may appear only once.
        for (int i = (int)ActorAudioType.MainEnter; i <= (int)ActorAudioType.SMS; i++)
        {
            var type = (ActorAudioType)i;
            var source = sounds.AddComponent<AudioSource>();
            source.outputAudioMixerGroup = audioMixerConfig.sounds;
            source.playOnAwake = false;
            source.reverbZoneMix = 0;

            m_audioSrcDict.Add(type, source);
        }

        GameObject bgm = new GameObject("BGM");
        bgm.transform.SetParent(manager.transform);
        // These sources loop and route to the music group. PlayBGM, ResumeBGM and PauseBGM use
        // only MainBGM, so it must have an entry in the dictionary or those lookups throw.
        for (int i = (int)ActorAudioType.MainMenu; i <= (int)ActorAudioType.HallBGM; i++)
        {
            var type = (ActorAudioType)i;
            var source = bgm.AddComponent<AudioSource>();
            source.outputAudioMixerGroup = audioMixerConfig.bgm;
            source.playOnAwake = false;
            source.reverbZoneMix = 0;
            source.loop = true;
            m_audioSrcDict.Add(type, source);
        }
    }

    public void PlayBGM()
    {
        var asset = ABMgr.Instance.LoadImme(enResTag.res, enResType.Audio, "assets/bundle/audio/bgm/bgm.mp3");
        var source = m_audioSrcDict[ActorAudioType.MainBGM];
        var clip = asset.resAudioClip;
        // Stopping before the swap means a call restarts the music from the beginning even when it
        // is already playing.
        source.Stop();
        source.clip = clip;
        source.Play();
    }
    public void ResumeBGM()
    {
        var source = m_audioSrcDict[ActorAudioType.MainBGM];
        source.UnPause();
    }

    public void PauseBGM()
    {
        var source = m_audioSrcDict[ActorAudioType.MainBGM];
        source.Pause();
    }

    public void SetVolume(ActorAudioType type , float volume)
    {
        // A type with no source in the dictionary throws KeyNotFoundException.
        var source = m_audioSrcDict[type];
        source.volume = volume;
    }

    public void PlaySounds(string strSoundsName)
    {
        var asset = ABMgr.Instance.LoadImme(enResTag.res, enResType.Audio, "assets/bundle/audio/sounds/" + strSoundsName + ".mp3");
        // All effects share the MainEnter source, so a new effect cuts off the one still playing.
        var source = m_audioSrcDict[ActorAudioType.MainEnter];
        var clip = asset.resAudioClip;
        source.Stop();
        source.clip = clip;
        source.Play();
    }
}

/// <summary>
/// Compares and hashes ActorAudioType by its integer value for the source dictionary.
/// </summary>
public class ActorAudioTypeCmp : IEqualityComparer<ActorAudioType>
{
    public bool Equals(ActorAudioType x, ActorAudioType y)
    {
        return x == y;
    }
    public int GetHashCode(ActorAudioType obj)
    {
        return (int)obj;
    }
}
