// Stand-in for the Unity engine: Application, Screen, Cursor, Time, Debug and SerializeField.
using System;
using System.IO;
using UnityHost;

namespace UnityEngine {
    public static class Application {
        /// <summary>Ends the frame loop: the host sees Host.QuitRequested.</summary>
        public static void Quit() {
            Engine.QuitRequested = true;
        }

        /// <summary>Prints "OpenURL: address".</summary>
        public static void OpenURL(string url) {
            Console.WriteLine("OpenURL: " + url);
        }

        public static string streamingAssetsPath {
            get { return Assets.StreamingAssetsPath; }
        }

        /// <summary>An existing writable folder (created on first use), set by the host; see Host.PersistentDataPath.</summary>
        public static string persistentDataPath {
            get {
                Directory.CreateDirectory(Assets.PersistentDataPath);
                return Assets.PersistentDataPath;
            }
        }
    }

    /// <summary>1920x1080, full screen, until SetResolution.</summary>
    public static class Screen {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen { get; set; } = true;

        public static Resolution[] resolutions {
            get {
                return new[] {
                    new Resolution { width = 1280, height = 720, refreshRate = 60 },
                    new Resolution { width = 1600, height = 900, refreshRate = 60 },
                    new Resolution { width = 1920, height = 1080, refreshRate = 60 }
                };
            }
        }

        public static void SetResolution(int width, int height, bool fullscreen) {
            SetResolution(width, height, fullscreen, 60);
        }

        /// <summary>Every enabled UIBehaviour hears OnRectTransformDimensionsChange.</summary>
        public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate) {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
            Engine.ScreenResized();
        }
    }

    public static class Cursor {
        public static bool visible { get; set; } = true;
    }

    /// <summary>Each frame lasts exactly 1/60 s of game time.</summary>
    public static class Time {
        public static float deltaTime {
            get { return 1f / 60f; }
        }

        public static float time {
            get { return (float)Engine.Now; }
        }

        public static float realtimeSinceStartup {
            get { return (float)Engine.Now; }
        }
    }

    /// <summary>Writes to standard output; warnings and errors start with "[Warning] " and "[Error] ".</summary>
    public static class Debug {
        public static void Log(object message) {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message) {
            Console.WriteLine("[Warning] " + message);
        }

        public static void LogError(object message) {
            Console.WriteLine("[Error] " + message);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute {
    }
}
