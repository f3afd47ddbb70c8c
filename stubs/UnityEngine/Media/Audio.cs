// Stand-in for the Unity engine: AudioClip and AudioSource; nothing is heard, the source keeps its state.
namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        bool m_Playing;
        float m_Volume = 1f;
        bool m_PlayOnAwake = true;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool playOnAwake { get { return m_PlayOnAwake; } set { m_PlayOnAwake = value; } }
        public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }

        // True from Play (with a clip) until Stop.
        public bool isPlaying { get { return m_Playing; } }

        public void Play()
        {
            m_Playing = clip != null;
        }

        public void Stop()
        {
            m_Playing = false;
        }

        // A one-shot sound plays over the source without changing its clip.
        public void PlayOneShot(AudioClip clip) { }
    }
}
