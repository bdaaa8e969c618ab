// Stand-in for the Unity editor/player host: the calls a start program or a test uses to drive the engine stand-in (never called by the game).
using System;
using System.Collections.Generic;
using Steamworks;
using UnityEngine;
using UnityEngine.UI;

namespace UnityHost {
    /// <summary>Drives the engine stand-in: boot objects, frames, held keys, the Steam overlay and what the game reports.</summary>
    public static class Host {
        /// <summary>Runs one frame (1/60 s of game time).</summary>
        public static void Frame() {
            Engine.Frame();
        }

        /// <summary>Runs up to that many frames, stopping once the game asked to quit; returns the frames run.</summary>
        public static int Run(int frames) {
            int run = 0;
            for (; run < frames && !Engine.QuitRequested; run++) Engine.Frame();
            return run;
        }

        /// <summary>The keys held from the next frame on (mouse buttons are KeyCode.Mouse0..Mouse6).</summary>
        public static void SetKeys(IEnumerable<KeyCode> keys) {
            Input.SetKeys(keys);
        }

        /// <summary>Raised when an AudioSource starts a clip (Play, PlayScheduled, PlayOneShot): the clip's name and the volume.</summary>
        public static event Action<string, float> AudioPlayed;

        internal static void OnAudioPlayed(AudioClip clip, float volume) {
            if (clip != null && AudioPlayed != null) AudioPlayed(clip.name, volume);
        }

        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested {
            get { return Engine.QuitRequested; }
        }

        /// <summary>Exceptions thrown by Unity messages, coroutines and prefab fields (also printed as "[Exception] ...").</summary>
        public static IReadOnlyList<Exception> Exceptions {
            get { return Engine.Exceptions; }
        }

        /// <summary>Application.persistentDataPath; set it before the game first reads it.</summary>
        public static string PersistentDataPath {
            get { return Assets.PersistentDataPath; }
            set { Assets.PersistentDataPath = value; }
        }

        /// <summary>Builds scene objects from a prefab-form JSON file, then sends Awake and OnEnable in tree order, as a scene load does.</summary>
        public static GameObject LoadObject(string prefabJsonPath) {
            return Assets.LoadSceneObject(prefabJsonPath);
        }

        /// <summary>The text of every active Text (enabled) and TextMesh, in hierarchy order.</summary>
        public static IEnumerable<string> ActiveTexts() {
            var texts = new List<string>();
            foreach (var go in Engine.Objects(null, true)) {
                foreach (var c in go.m_components) {
                    if (c is Text text && text.m_enabled) texts.Add(text.text);
                    else if (c is TextMesh mesh) texts.Add(mesh.text);
                }
            }
            return texts;
        }

        /// <summary>Raises Steam's GameOverlayActivated_t callback (the overlay opened or closed).</summary>
        public static void RaiseSteamOverlay(bool active) {
            Callback<GameOverlayActivated_t>.Dispatch(new GameOverlayActivated_t { m_bActive = (byte)(active ? 1 : 0) });
        }
    }
}
