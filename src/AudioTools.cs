using UnityEngine;

/// <summary>
/// Music and sound effects, sound packages (names ending in _soundpkg) loaded through
/// ResourceManager. The on/off switches are PlayerPrefs "Music" and "Sound": "0" is off, anything
/// else (or nothing) on.
/// </summary>
public static class AudioTools
{
    private static AudioSource m_Music;
    private static AudioSource m_Sound;
    private static string m_MusicName;

    public static bool BSoundOpen
    {
        get { return PlayerPrefs.GetString("Sound").CompareTo("0") != 0; }
        set { PlayerPrefs.SetString("Sound", value ? "1" : "0"); }
    }

    /// <summary>
    /// Replaces the music; it loops unless loop is false. With music off it is kept for SetMusic.
    /// </summary>
    public static void PlayMusic(string name, float volume, bool loop = true)
    {
        m_MusicName = name;
        Singleton<ResourceManager>.Instance.CreateResource(name, (id, param) =>
        {
            // A later PlayMusic wins over a load still on its way.
            if (m_MusicName != name)
            {
                return;
            }
            AudioSource source = GetSource(ref m_Music);
            source.Stop();
            source.clip = Singleton<ResourceManager>.Instance.GetResource(name) as AudioClip;
            source.volume = volume;
            source.loop = loop;
            if (source.clip != null && PlayerPrefs.GetString("Music").CompareTo("0") != 0)
            {
                source.Play();
            }
        });
    }

    public static void PlaySound(string name, float volume = 1f, float pitch = 1f)
    {
        if (!BSoundOpen)
        {
            return;
        }
        Singleton<ResourceManager>.Instance.CreateResource(name, (id, param) =>
        {
            AudioClip clip = Singleton<ResourceManager>.Instance.GetResource(name) as AudioClip;
            if (clip != null)
            {
                AudioSource source = GetSource(ref m_Sound);
                source.pitch = pitch;
                source.PlayOneShot(clip, volume);
            }
        });
    }

    /// <summary>
    /// Turns the music on or off (GameSetUI keeps the switch in PlayerPrefs "Music").
    /// </summary>
    public static void SetMusic(bool on)
    {
        AudioSource source = GetSource(ref m_Music);
        if (!on)
        {
            source.Stop();
        }
        else if (source.clip != null)
        {
            source.Play();
        }
    }

    private static AudioSource GetSource(ref AudioSource source)
    {
        if (source == null)
        {
            GameObject go = new GameObject("AudioTools");
            Object.DontDestroyOnLoad(go);
            source = go.AddComponent<AudioSource>();
        }
        return source;
    }
}
