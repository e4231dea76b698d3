// A stand-in for the Unity engine: sound, particles, UI text and the image effect that the scripts fetch.
// Nothing is heard or drawn: a sound that starts prints its clip's name, as the speakers' stand-in.
using System;
using UnityEngine;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        // Every clip here lasts a second.
        public float length = 1f;
    }

    public class AudioSource : Component
    {
        private AudioClip m_clip;
        private bool m_playing;
        private float m_started;
        public float volume = 1f;
        public bool loop;

        // A clip plays for its length in real time, looped until it is stopped, and ends when another clip is set.
        public AudioClip clip
        {
            get { return m_clip; }
            set { if (value != m_clip) m_playing = false; m_clip = value; }
        }

        public bool isPlaying { get { return m_playing && (loop || Time.realtimeSinceStartup - m_started < m_clip.length); } }

        public void Play()
        {
            m_playing = m_clip != null;
            m_started = Time.realtimeSinceStartup;
            Sound(m_clip);
        }

        public void Stop()
        {
            m_playing = false;
        }

        public void PlayOneShot(AudioClip clip)
        {
            Sound(clip);
        }

        private static void Sound(AudioClip clip)
        {
            if (clip != null) Console.WriteLine("sound: " + clip.name);
        }
    }

    public class ParticleSystem : Component
    {
        private bool m_playing;
        private int m_count;

        public bool isPlaying { get { return m_playing; } }
        public int particleCount { get { return m_count; } }

        public void Play() { m_playing = true; }
        public void Stop() { m_playing = false; }
        public void Emit(int count) { m_count += count; }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
        public Material material = new Material();
    }
}

namespace UnityStandardAssets.ImageEffects
{
    // An image effect: the scripts only fetch it, and there is no image here to change.
    public class ColorCorrectionCurves : MonoBehaviour { }
}
