// Stand-in for Unity's AudioSource/AudioListener: state only; a played clip counts as playing for its length (unscaled time).
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        bool playing, paused;
        float startedAt;
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool playOnAwake = true;

        void OnEnable() { if (playOnAwake && clip != null) Play(); }

        public void Play() { playing = true; paused = false; startedAt = Time.unscaledTime; }
        public void Stop() { playing = false; paused = false; }
    }

    public class AudioListener : Behaviour
    {
    }
}
