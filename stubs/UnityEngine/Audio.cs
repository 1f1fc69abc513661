// Stand-in for Unity's audio (UnityEngine, UnityEngine.Audio): the device plays nothing, but a
// source keeps its state: it plays for its clip's length in real time, or for ever when looping,
// and pauses and resumes; a mixer keeps the values set on it.
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        public AudioMixerGroup outputAudioMixerGroup;
        bool playing, paused;
        float startTime, pauseTime;

        public bool isPlaying
        {
            get { return playing && !paused && (loop || (clip != null && Time.unscaledTime - startTime < clip.length)); }
        }

        public void Play() { playing = true; paused = false; startTime = Time.unscaledTime; }
        public void Stop() { playing = false; paused = false; }

        public void Pause()
        {
            if (!playing || paused) return;
            paused = true;
            pauseTime = Time.unscaledTime;
        }

        public void UnPause()
        {
            if (!paused) return;
            paused = false;
            startTime += Time.unscaledTime - pauseTime;
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();
        public bool SetFloat(string name, float value) { values[name] = value; return true; }
        public bool GetFloat(string name, out float value) { return values.TryGetValue(name, out value); }
    }

    public class AudioMixerGroup : Object
    {
        public AudioMixer audioMixer;
    }
}
