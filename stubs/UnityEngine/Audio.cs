// Stand-in for Unity's audio components: AudioSource and AudioListener hold what is set; nothing is heard.
namespace UnityEngine
{
    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }

    public class AudioSource : Behaviour
    {
        bool m_Playing;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float time { get; set; }

        /// <summary>
        /// Playing from Play until Stop (a looping source) or at once done (a clip of no length).
        /// </summary>
        public bool isPlaying
        {
            get { return m_Playing && clip != null && (loop || clip.length > 0f); }
        }

        public void Play()
        {
            m_Playing = true;
            time = 0f;
        }

        public void Stop()
        {
            m_Playing = false;
        }

        public void Pause()
        {
            m_Playing = false;
        }

        public void UnPause()
        {
            m_Playing = true;
        }

        public void PlayOneShot(AudioClip clip)
        {
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
        }
    }
}
