using System.IO;
using WelteLor.Serialization;

namespace TBGFV_UNITY.Mono.Serialized.DataModel
{
    /// <summary>
    /// The player's options, stored as JSON in the file PathConfig.OPTIONS_FILE_PATH names.
    /// Volumes run 0..1.
    /// </summary>
    public class GameOptions
    {
        private static GameOptions _current;

        public float MasterVolume = 1f;
        public float MusicVolume = 1f;
        public float SFXVolume = 1f;
        public bool DisablePieceShadow;
        public bool UseFullScreen;

        /// <summary>
        /// The options in use, loaded from the file on first read.
        /// </summary>
        public static GameOptions Current
        {
            get
            {
                if (_current == null)
                {
                    _current = Load();
                }
                return _current;
            }
        }

        /// <summary>
        /// A missing or unreadable file gives the default options.
        /// </summary>
        public static GameOptions Load()
        {
            GameOptions options = null;
            if (File.Exists(PathConfig.OPTIONS_FILE_PATH))
            {
                options = JsonIO.Deserialize<GameOptions>(File.ReadAllText(PathConfig.OPTIONS_FILE_PATH));
            }
            return options ?? new GameOptions();
        }

        public void Save()
        {
            File.WriteAllText(PathConfig.OPTIONS_FILE_PATH, JsonIO.Serialize(this, true));
        }
    }
}
