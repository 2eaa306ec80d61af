// Plain stand-in for Eazy Sound Manager (EazyTools.SoundManager): prints and logs each play; no audio.
using System.Collections.Generic;
using UnityEngine;

namespace EazyTools.SoundManager
{
    public class Audio
    {
        public int id;
        public AudioClip clip;
        public float volume;
        public bool loop;
        public bool isMusic;
        public float startTime;
        public bool stopped;

        /// <summary>A looped audio plays until stopped; any other until its clip's length has passed.</summary>
        public bool playing
        {
            // Unlike the library, which asks its AudioSource, this stub works out playing from
            // simulated time and the clip's length; a null clip counts as zero length, so a
            // non-looping audio without a clip is never playing.
            get
            {
                if (stopped) return false;
                if (loop) return true;
                float length = clip != null ? clip.length : 0f;
                return Time.time - startTime < length;
            }
        }

        public void Stop()
        {
            stopped = true;
        }
    }

    public static class SoundManager
    {
        private static readonly Dictionary<int, Audio> _audios = new Dictionary<int, Audio>();
        private static readonly List<string> _played = new List<string>();
        private static int _nextId = 1;

        /// <summary>What was played, in order: "music NAME (loop)", "music NAME", "sound NAME".</summary>
        public static IReadOnlyList<string> Played
        {
            get { return _played; }
        }

        /// <summary>Fades and persistence are ignored.</summary>
        public static int PlayMusic(AudioClip clip, float volume, bool loop, bool persist, float fadeInSeconds, float fadeOutSeconds)
        {
            return Play(clip, volume, loop, true);
        }

        public static int PlaySound(AudioClip clip, float volume)
        {
            return Play(clip, volume, false, false);
        }

        public static Audio GetAudio(int id)
        {
            Audio audio;
            return _audios.TryGetValue(id, out audio) ? audio : null;
        }

        public static void StopAll()
        {
            foreach (Audio audio in _audios.Values) audio.Stop();
        }

        public static void StopAllMusic()
        {
            foreach (Audio audio in _audios.Values)
            {
                if (audio.isMusic) audio.Stop();
            }
        }

        /// <summary>Forgets every audio and the log of what played.</summary>
        public static void Reset()
        {
            _audios.Clear();
            _played.Clear();
            _nextId = 1;
        }

        private static int Play(AudioClip clip, float volume, bool loop, bool isMusic)
        {
            var done = new List<int>();
            foreach (Audio old in _audios.Values) if (!old.playing) done.Add(old.id);
            foreach (int id in done) _audios.Remove(id);
            var audio = new Audio { id = _nextId++, clip = clip, volume = volume, loop = loop, isMusic = isMusic, startTime = Time.time };
            _audios[audio.id] = audio;
            string entry = (isMusic ? "music " : "sound ") + (clip != null ? clip.name : "(none)") + (loop ? " (loop)" : "");
            _played.Add(entry);
            Debug.Log("[Sound] " + entry);
            return audio.id;
        }
    }
}
