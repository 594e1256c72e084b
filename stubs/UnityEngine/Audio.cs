// Stand-in for the Unity engine (UnityEngine): AudioSource and AudioClip keep their state (clip, loop,
// volume, pitch, playing or paused) and make no sound. Not the real engine.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        // Seconds.
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            AudioClip clip = new AudioClip();
            clip.name = name;
            clip.length = frequency > 0 ? (float)lengthSamples / frequency : 0f;
            return clip;
        }
    }

    public class AudioSource : Behaviour
    {
        private float sourceVolume = 1f;
        private bool playing;
        private bool paused;

        public AudioClip clip { get; set; }

        public bool loop { get; set; }

        public float pitch { get; set; } = 1f;

        // Kept in [0, 1].
        public float volume
        {
            get { return sourceVolume; }
            set { sourceVolume = Mathf.Clamp01(value); }
        }

        // Playing and not paused. A source with no clip does not play. Nothing stops by itself.
        public bool isPlaying
        {
            get { return playing && !paused; }
        }

        // Plays the clip from the start.
        public void Play()
        {
            paused = false;
            playing = clip != null;
        }

        public void Stop()
        {
            playing = false;
            paused = false;
        }

        public void Pause()
        {
            if (playing)
            {
                paused = true;
            }
        }

        public void UnPause()
        {
            paused = false;
        }
    }
}
