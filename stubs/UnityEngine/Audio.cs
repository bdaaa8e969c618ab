// Stand-in for the Unity engine: AudioSource and AudioSettings (playback state on the game clock, nothing heard).
using System;
using UnityHost;

namespace UnityEngine {
    /// <summary>
    /// isPlaying is true from Play/PlayScheduled until Stop, Pause or the end of the clip (never ends with loop);
    /// a scheduled source counts as playing before its start, as in Unity. Pitch is kept, not applied to time.
    /// </summary>
    public class AudioSource : Behaviour {
        internal bool m_playing;
        internal bool m_paused;
        internal double m_start;
        internal float m_pausedAt;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float pitch { get; set; } = 1f;
        public float volume { get; set; } = 1f;

        double Length {
            get { return clip == null ? 0 : clip.m_length; }
        }

        public bool isPlaying {
            get { return m_playing && !m_paused && clip != null && (loop || Engine.Now < m_start + Length); }
        }

        /// <summary>Seconds into the clip (0 before a scheduled start).</summary>
        public float time {
            get {
                if (!m_playing || clip == null) return 0f;
                if (m_paused) return m_pausedAt;
                double t = Math.Max(0, Engine.Now - m_start);
                return (float)(loop && Length > 0 ? t % Length : Math.Min(t, Length));
            }
        }

        public void Play() {
            PlayScheduled(Engine.Now);
        }

        /// <summary>Starts at that AudioSettings.dspTime.</summary>
        public void PlayScheduled(double time) {
            m_playing = true;
            m_paused = false;
            m_start = time;
            Host.OnAudioPlayed(clip, volume);
        }

        public void Stop() {
            m_playing = false;
            m_paused = false;
        }

        public void Pause() {
            if (!isPlaying) return;
            m_pausedAt = time;
            m_paused = true;
        }

        public void UnPause() {
            if (!m_paused) return;
            m_paused = false;
            m_start = Engine.Now - m_pausedAt;
        }

        /// <summary>Fire and forget; a null clip is ignored.</summary>
        public void PlayOneShot(AudioClip clip, float volumeScale) {
            Host.OnAudioPlayed(clip, volume * volumeScale);
        }
    }

    public static class AudioSettings {
        /// <summary>The game clock (Time.time) in double precision.</summary>
        public static double dspTime {
            get { return Engine.Now; }
        }
    }
}
