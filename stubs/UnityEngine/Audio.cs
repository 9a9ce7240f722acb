// Stand-in for Unity's audio classes and TextAsset: nothing is heard; AudioSource prints what it plays.
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        private int samples;
        private int frequency;

        /// <summary>Length in seconds.</summary>
        public float length { get { return frequency > 0 ? (float)samples / frequency : 0f; } }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, samples = lengthSamples, frequency = frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool mute;
        public bool playOnAwake = true;

        [NonSerialized] private bool playing;
        [NonSerialized] private float startTime;

        /// <summary>
        /// True from Play until the clip's length has passed in real time (divided by the pitch) or Stop;
        /// a looping clip plays until Stop.
        /// </summary>
        public bool isPlaying
        {
            get
            {
                if (!playing || clip == null) return false;
                return loop || Time.realtimeSinceStartup - startTime < clip.length / Math.Abs(pitch);
            }
        }

        public void Play() { PlayDelayed(0f); }

        /// <summary>Plays the clip after delay seconds; it is printed when asked for.</summary>
        public void PlayDelayed(float delay)
        {
            if (clip == null || !isActiveAndEnabled) return;
            playing = true;
            startTime = Time.realtimeSinceStartup + delay;
            if (!mute && volume > 0f) EngineHost.Print("Sound " + clip.name);
        }

        public void Stop() { playing = false; }

        // As Unity: a source with playOnAwake plays its clip each time it is enabled, and stops when disabled.
        private void OnEnable() { if (playOnAwake) Play(); }

        private void OnDisable() { Stop(); }
    }

    public class AudioLowPassFilter : Behaviour
    {
        public float cutoffFrequency = 5000f;
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }

        public string text { get; private set; }
    }
}
