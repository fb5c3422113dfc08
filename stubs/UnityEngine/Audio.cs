// Stand-in for the Unity engine (UnityEngine): AudioSource and AudioClip, silent.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;

        public void Play() { }
        public void PlayOneShot(AudioClip clip) { }
    }
}
