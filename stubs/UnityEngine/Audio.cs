// Stand-in for the Unity engine (UnityEngine): AudioSource and AudioClip, silent; the source keeps what it last played.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public AudioClip() { }
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;

        // Not Unity API: the clip last given to Play or PlayOneShot.
        public AudioClip lastPlayed { get; private set; }

        public void Play() { lastPlayed = clip; }
        public void PlayOneShot(AudioClip clip) { lastPlayed = clip; }
    }
}
