/*
 * Plays sound effects and music through one surviving instance that every static method reaches
 * via Instance, so calls do nothing until an instance has run Awake. Effects go to a pool of
 * AudioSources, using the first idle one, while music always uses the single music source. Mute
 * flags are read from PlayerPrefs on Awake and written back whenever they are set.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : MonoBehaviour
{

    public AudioSource[] SoundSourceList;
    public AudioSource MusicSource;
    public List<AudioClip> clips = new List<AudioClip>();

    /// <summary>
    /// Set by the first instance to wake; later copies destroy themselves, so the static members
    /// keep referring to that first object.
    /// </summary>
    static AudioManager Instance { get; set; }
    public static bool SoundMute { get; private set; }
    public static bool MusicMute { get; private set; }

    /// <summary>
    /// When every source is busy the loop never breaks and index 0 is reused, so a new sound can
    /// cut into or layer over whatever source 0 was playing.
    /// </summary>
    static AudioSource UnusedSoundSource
    {
        get
        {
            if (Instance == null)
            {
                return null;
            }

            int unusedSource = 0;
            for (int i = 0; i < Instance.SoundSourceList.Length; i++)
            {
                if (!Instance.SoundSourceList[i].isPlaying)
                {
                    unusedSource = i;
                    break;
                }
            }
            return Instance.SoundSourceList[unusedSource];
        }

    }

    public static AudioSource DefaultMusicSource
    {
        get
        {
            if (Instance == null)
            {
                return null;
            }
            return Instance.MusicSource;
        }
    }

    void Awake()
    {

        if (Instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            Instance = this;
            // Missing keys default to 0, so both start unmuted on a first run.
            SoundMute = PlayerPrefs.GetInt("SoundMute", 0) == 1;
            MusicMute = PlayerPrefs.GetInt("MusicMute", 0) == 1;

            DontDestroyOnLoad(gameObject);
        }
    }

    public static void PlaySound(string clipName, bool loop = false)
    {
        if (Instance == null)
        {
            return;
        }
        // Matches by clip asset name; the first clip in the list with that name wins.
        AudioClip clip = Instance.clips.Find(p => p.name == clipName);
        PlaySound(clip, loop);
    }

    public static void PlaySound(AudioClip clip, bool loop = false)
    {

        if (SoundMute)
        {
            return;
        }
        AudioSource source = UnusedSoundSource;
        if (source)
        {
            // Looping sounds are assigned to source.clip, which is what StopSound(name) compares
            // against; one-shots leave source.clip unchanged and cannot be stopped by name.
            if (loop)
            {
                source.clip = clip;
                source.loop = true;
                source.Play();
            }
            else
            {
                source.PlayOneShot(clip);
            }
        }
    }

    public static void StopSound(string clipName = null)
    {

        if (Instance == null)
        {
            return;
        }
        // A null or empty name stops every effect source; the music source is never touched here.
        if (string.IsNullOrEmpty(clipName))
        {
            for (int i = 0, max = Instance.SoundSourceList.Length; i < max; i++)
            {
                AudioSource source = Instance.SoundSourceList[i];
                source.Stop();
            }
        }
        else
        {

            for (int i = 0, max = Instance.SoundSourceList.Length; i < max; i++)
            {
                AudioSource source = Instance.SoundSourceList[i];
                if (source.clip != null && source.clip.name == clipName)
                {
                    source.Stop();
                }
            }
        }
    }

    public static void PlayMusic(string clipName, bool loop = true)
    {
        if (Instance == null)
        {
            return;
        }
        AudioClip clip = Instance.clips.Find(p => p.name == clipName);
        PlayMusic(clip, loop);
    }

    public static void PlayMusic(AudioClip clip, bool loop = true)
    {
        AudioSource source = DefaultMusicSource;
        if (source)
        {
            source.clip = clip;
            source.loop = loop;
            source.Play();
        }
    }

    public static void SetSoundMute(bool b)
    {
        SoundMute = b;
        PlayerPrefs.SetInt("SoundMute", b ? 1 : 0);
    }

    public static void SetMusicMute(bool b)
    {
        MusicMute = b;
        PlayerPrefs.SetInt("MusicMute", b ? 1 : 0);

        // Unlike sound muting, which only blocks new effects, this also mutes the music that is
        // already playing.
        AudioSource source = AudioManager.DefaultMusicSource;
        if (source)
        {
            source.mute = b;
        }
    }
}
