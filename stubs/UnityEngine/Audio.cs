// Stand-in for Unity's AudioSource: settings only; nothing is heard.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;

        public void Play() { }
        public void Stop() { }
    }
}
