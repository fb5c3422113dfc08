// Stand-in for the Unity engine (UnityEngine): AudioSource and AudioClip, silent; the source keeps what it last played.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length;
        public AudioClip() { }
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        public bool mute;
        public bool playOnAwake = true;
        bool playing;

        // Not Unity API: the clip last given to Play or PlayOneShot.
        public AudioClip lastPlayed { get; private set; }
        public bool isPlaying { get { return playing; } }

        public void Play() { playing = true; lastPlayed = clip; }
        public void PlayOneShot(AudioClip clip) { lastPlayed = clip; }
        public void PlayOneShot(AudioClip clip, float volumeScale) { lastPlayed = clip; }
        public void Stop() { playing = false; }
        public void Pause() { playing = false; }
    }
}
