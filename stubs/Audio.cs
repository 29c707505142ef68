// Stand-in for Unity's audio (UnityEngine): AudioClip and AudioSource stand for the sound device.
// A source keeps its clip, loop and mute settings and prints what starts playing; a muted source
// prints nothing.
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public AudioClip(string name, float length = 1f)
        {
            this.name = name;
            this.length = length;
        }

        public float length { get; private set; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool mute;
        float playingUntil = -1f;

        public bool isPlaying { get { return Time.unscaledTime < playingUntil; } }

        public void Play()
        {
            playingUntil = loop ? float.MaxValue : Time.unscaledTime + (clip == null ? 0 : clip.length);
            Print(clip, loop ? "music" : "sound");
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            if (oneShot != null)
            {
                playingUntil = Math.Max(playingUntil, Time.unscaledTime + oneShot.length);
                Print(oneShot, "sound");
            }
        }

        public void Stop() { playingUntil = -1f; }

        void Print(AudioClip played, string kind)
        {
            if (!mute && played != null)
            {
                Console.WriteLine("[{0}] {1}", kind, played.name);
            }
        }
    }
}
