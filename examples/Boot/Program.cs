// The start of the game: plays Unity's part. It builds the boot scene's objects from boot.json, then runs
// frames from the lines on standard input:
//   N [KEY...]   run N frames holding those keys (UnityEngine.KeyCode names)
//   show         print the scene stack ([show]) and the texts of the active Text and TextMesh objects ([text], line breaks as \n)
//   overlay on|off   the Steam overlay opens or closes (GameOverlayActivated_t)
//   replays      open the replay list on the saved replays folder (Return plays one, Back returns to the main menu)
//   wait N TEXT  open the wait screen with TEXT and an N-second timer; it prints [wait] timed out or [wait] returned
// The scene stack is printed ([stack]) whenever it changes, and every clip an audio source starts ([audio]
// name and volume), since nothing is heard.
using System;
using System.IO;
using System.Linq;
using AnimationEngine;
using TBGFV_UNITY;
using TBGFV_UNITY.Mono.Graphics.Scene;
using UnityEngine;
using UnityHost;

namespace Boot {
    public static class Program {
        public static int Main(string[] args) {
            var bootFile = args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "boot.json");
            Host.AudioPlayed += (clip, volume) => Console.WriteLine("[audio] " + clip + " " + volume.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture));
            Host.LoadObject(bootFile);
            var sceneManager = GameObject.FindGameObjectWithTag("GameController").GetComponent<SceneManager>();
            var lastStack = "";

            string line;
            while (!Host.QuitRequested && (line = Console.ReadLine()) != null) {
                var words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0) continue;
                if (words[0] == "show") {
                    Console.WriteLine("[show] " + Stack(sceneManager));
                    foreach (var text in Host.ActiveTexts()) Console.WriteLine("[text] " + text.Replace("\n", "\\n"));
                    continue;
                }
                if (words[0] == "overlay" && words.Length > 1) {
                    Host.RaiseSteamOverlay(words[1] == "on");
                    continue;
                }
                if (words[0] == "replays") {
                    LoadingScene.LoadScene(sceneManager, false, GameScene.GetScene<ReplaySelectScene>().SetFolder(PathConfig.REPLAY_DIRECTORY));
                    continue;
                }
                if (words[0] == "wait" && words.Length > 1) {
                    var timer = new Effect();
                    timer.Init(0, int.Parse(words[1]) * 60, Vector2.zero, Vector2.zero, false, false, 1f);
                    sceneManager.AddScene(GameScene.GetScene<GenericWaitScene>().Configure(timer, () => Console.WriteLine("[wait] timed out"),
                        () => Console.WriteLine("[wait] returned"), string.Join(" ", words.Skip(2))));
                    continue;
                }
                int frames;
                if (!int.TryParse(words[0], out frames)) {
                    Console.WriteLine("[boot] unknown command: " + line);
                    continue;
                }
                Host.SetKeys(words.Skip(1).Select(k => (KeyCode)Enum.Parse(typeof(KeyCode), k, true)));
                for (var i = 0; i < frames && !Host.QuitRequested; i++) {
                    Host.Frame();
                    var stack = Stack(sceneManager);
                    if (stack != lastStack) {
                        Console.WriteLine("[stack] " + stack);
                        lastStack = stack;
                    }
                }
            }
            Console.WriteLine(Host.QuitRequested ? "[boot] quit" : "[boot] end of input");
            return 0;
        }

        private static string Stack(SceneManager sceneManager) {
            return string.Join(", ", sceneManager.GetScenes().Select(s => s.GetType().Name));
        }
    }
}
