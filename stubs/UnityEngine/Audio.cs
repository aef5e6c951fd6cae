// Stand-in for the Unity engine: audio. Nothing is heard; each Play prints `sound: CLIP`.
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; }
        public AudioClip(string name, float length) { this.name = name; this.length = length; }

        // The length of a PCM WAV file: its data bytes over its bytes per second.
        internal static AudioClip FromWav(string name, byte[] wav)
        {
            float length = 0f;
            if (wav.Length >= 44)
            {
                int rate = BitConverter.ToInt32(wav, 28);
                for (int i = 12; i + 8 <= wav.Length; i += 8 + BitConverter.ToInt32(wav, i + 4))
                    if (wav[i] == 'd' && wav[i + 1] == 'a' && wav[i + 2] == 't' && wav[i + 3] == 'a' && rate > 0)
                    { length = BitConverter.ToInt32(wav, i + 4) / (float)rate; break; }
            }
            return new AudioClip(name, length);
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        [NonSerialized] bool playing;
        [NonSerialized] float startedAt, from;

        // Plays from the time set before it (SoundGen sets the start time first), else from the start.
        public void Play()
        {
            playing = true;
            startedAt = Engine.Now - from / Mathf.Max(Mathf.Abs(pitch), 0.0001f);
            from = 0f;
            Engine.Print("sound: " + (clip ? clip.name : "(none)"));
        }
        public void Stop() => playing = false;
        public float time
        {
            get => playing ? (Engine.Now - startedAt) * Mathf.Abs(pitch) : from;
            set { if (playing) startedAt = Engine.Now - value / Mathf.Max(Mathf.Abs(pitch), 0.0001f); else from = value; }
        }
        public bool isPlaying => playing && clip && (loop || time < clip.length);
    }
}
