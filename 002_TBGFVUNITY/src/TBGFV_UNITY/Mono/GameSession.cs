using System.IO;
using TBGFV.DataModel;
using TBGFV_UNITY.Mono.Graphics.Scene;
using WelteLor.Serialization;

namespace TBGFV_UNITY.Mono
{
    /// <summary>
    /// The session that owns the current match and the flow between matches.
    /// </summary>
    public class GameSession
    {
        private static GameSession _instance;

        private bool mRunning;
        private Match mCurrentMatch = new Match();
        private ConnectionManager mConnectionManager = new ConnectionManager();
        private string mMenuBackground = "background";
        /// <summary>
        /// Each local player's rank; every win raises the winner's by one.
        /// </summary>
        private int[] mRanks = { 1, 1 };

        public static GameSession GetInstance()
        {
            if (_instance == null)
            {
                _instance = new GameSession();
            }
            return _instance;
        }

        /// <summary>
        /// True while a match or demo is loaded and running.
        /// </summary>
        public bool IsReady()
        {
            return mRunning;
        }

        public void Stop()
        {
            mRunning = false;
        }

        /// <summary>
        /// Starts the attract-mode demo: the versus screen loads its two computer players'
        /// characters, then the demo plays.
        /// </summary>
        public void StartDemo(bool fromIdle)
        {
            DemoGameplayScene demo = GameScene.GetScene<DemoGameplayScene>().Setup(new GameConfig(Manager().Loading));
            LoadThroughVersus(demo.GetCharacters(), demo);
        }

        /// <summary>
        /// Releases the match's resources when the gameplay scene exits.
        /// </summary>
        public void Cleanup()
        {
            if (mCurrentMatch.Boards() != null)
            {
                mCurrentMatch.Boards().Release();
            }
            mCurrentMatch = new Match();
            mRunning = false;
        }

        /// <summary>
        /// Makes the match the current one, loaded and running.
        /// </summary>
        public void BeginMatch(Match match)
        {
            mCurrentMatch = match;
            mRunning = true;
        }

        public int GetRank(int player)
        {
            return mRanks[player];
        }

        public void RaiseRank(int player)
        {
            mRanks[player]++;
        }

        /// <summary>
        /// The main menu's dismiss (its button or F11): ends the session and returns to the title.
        /// </summary>
        public void Dismiss()
        {
            UnityEngine.Debug.Log("Session dismissed");
            Stop();
            Manager().RestartTitle();
        }

        public ConnectionManager GetConnectionManager()
        {
            return mConnectionManager;
        }

        public Match CurrentMatch()
        {
            return mCurrentMatch;
        }

        /// <summary>
        /// Sprite name of the menu background, under "Backgrounds/".
        /// </summary>
        public string MenuBackground()
        {
            return mMenuBackground;
        }

        /// <summary>
        /// Plays the replay file at path.
        /// </summary>
        public void PlayReplay(string path)
        {
            Replay replay = JsonIO.Deserialize<Replay>(File.ReadAllText(path));
            LoadThroughVersus(replay.Characters, GameScene.GetScene<ReplayScene>().SetReplay(replay));
        }

        /// <summary>
        /// The versus screen loads the characters' bundles and then hands over to the scene.
        /// </summary>
        private static void LoadThroughVersus(string[] characters, GameScene scene)
        {
            MatchEntry[] entries = new MatchEntry[characters.Length];
            for (int i = 0; i < characters.Length; i++)
            {
                entries[i] = new MatchEntry(new MatchEntryInfo(characters[i]));
            }
            VersusScene versusScene = GameScene.GetScene<VersusScene>().Setup(entries, scene);
            versusScene.ReadyToProceed = true;
            LoadingScene.LoadScene(Manager(), true, versusScene);
        }

        /// <summary>
        /// The scene manager on the boot object.
        /// </summary>
        private static SceneManager Manager()
        {
            return UnityEngine.GameObject.FindGameObjectWithTag("GameController").GetComponent<SceneManager>();
        }
    }
}
