using System;
using Audio;
using TBGFV_UNITY.Mono.Serialized.DataModel;
using UnityEngine;

namespace TBGFV_UNITY
{
    /// <summary>
    /// File locations and build settings, and the step that applies the stored volumes to the
    /// audio output.
    /// </summary>
    public class PathConfig
    {
        public static readonly string ASSET_BUNDLE_DIRECTORY = Application.streamingAssetsPath + "/AssetBundles/";

        /// <summary>
        /// Asset-path prefix inside every bundle; bundle asset paths are lower-case.
        /// </summary>
        public static readonly string ASSET_BUNDLE_METADATA_DIRECTORY = "assets/";

        public static readonly string OPTIONS_FILE_PATH = Application.persistentDataPath + "/options.json";

        /// <summary>
        /// Every match played is saved here as a replay.
        /// </summary>
        public static readonly string REPLAY_DIRECTORY = Application.persistentDataPath + "/Replays";

        /// <summary>
        /// Kiosk builds: idle screens start the attract demo. On when TBGFV_DEMO_MODE is 1.
        /// </summary>
        public static bool DemoModeEnabled = Environment.GetEnvironmentVariable("TBGFV_DEMO_MODE") == "1";

        private static PathConfig _instance;

        public static PathConfig GetInstance()
        {
            if (_instance == null)
            {
                _instance = new PathConfig();
            }
            return _instance;
        }

        /// <summary>
        /// Music and sound effects each play at the master volume times their own volume.
        /// </summary>
        public void RefreshAudioMixer()
        {
            GameOptions options = GameOptions.Current;
            MusicManager.Instance.Volume = options.MasterVolume * options.MusicVolume;
            SoundManager.Instance.SetVolume = options.MasterVolume * options.SFXVolume;
        }
    }
}
