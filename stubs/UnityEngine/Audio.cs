// Stand-in for Unity's AudioSource/AudioListener: state only; a played clip counts as playing for its length (unscaled time).
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        bool playing, paused;
        float startedAt, pausedAt;
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool mute;
        public bool playOnAwake = true;
        public float spatialBlend;
        public int priority = 128;

        void OnEnable() { if (playOnAwake && clip != null) Play(); }
        float Elapsed { get { return (paused ? pausedAt : Time.unscaledTime) - startedAt; } }
        public bool isPlaying { get { return playing && !paused && clip != null && (loop || Elapsed < clip.length); } }
        public float time
        {
            get { return !playing || clip == null ? 0f : loop && clip.length > 0 ? Elapsed % clip.length : Mathf.Min(Elapsed, clip.length); }
            set { startedAt = (paused ? pausedAt : Time.unscaledTime) - value; }
        }

        public void Play() { playing = true; paused = false; startedAt = Time.unscaledTime; }
        public void Play(ulong delay) { Play(); }
        public void PlayDelayed(float delay) { Play(); startedAt += delay; }
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
        public void Stop() { playing = false; paused = false; }
        public void Pause() { if (playing && !paused) { paused = true; pausedAt = Time.unscaledTime; } }
        public void UnPause() { if (paused) { paused = false; startedAt += Time.unscaledTime - pausedAt; } }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
        public static bool pause;
    }
}
