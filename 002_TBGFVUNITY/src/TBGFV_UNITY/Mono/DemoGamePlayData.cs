using System.Collections.Generic;
using TBGFV.DataModel;

namespace TBGFV_UNITY.Mono
{
    /// <summary>
    /// The attract-mode demo: AI-vs-AI games queued from the demo settings, played one session at
    /// a time.
    /// </summary>
    public class DemoGamePlayData
    {
        private DemoSettings mSettings = new DemoSettings();
        private DemoPlayer[] mPlayers = { new DemoPlayer(new GameCharacter(Songs.NONE)), new DemoPlayer(new GameCharacter(Songs.NONE)) };
        private MatchSession mSession;
        private bool mQuitting;
        private bool mPaused;

        public DemoSettings Settings()
        {
            return mSettings;
        }

        public void AddRandomGame(RandomGame game)
        {
            mSettings.RandomGames.Add(game);
        }

        /// <summary>
        /// Builds the next session from the queued games.
        /// </summary>
        public void PrepareNextRandomGameSession(int numGames, GameConfig config)
        {
            mSession = new MatchSession();
        }

        public DemoPlayer[] GetPlayers()
        {
            return mPlayers;
        }

        public MatchSession CurrentSession()
        {
            return mSession;
        }

        public void Quit(bool quit)
        {
            mQuitting = quit;
        }

        public bool IsQuitting()
        {
            return mQuitting;
        }

        public bool IsPaused()
        {
            return mPaused;
        }

        /// <summary>
        /// Advances the session by dt seconds.
        /// </summary>
        public void Update(float dt)
        {
        }

        public override string ToString()
        {
            return "Demo: " + mSettings.GetRandomGameCount() + " games queued" + (mQuitting ? ", quitting" : "");
        }
    }

    public class DemoSettings
    {
        /// <summary>
        /// The template every queued demo game is made from.
        /// </summary>
        public RandomGame RandomGame = new RandomGame();
        internal List<RandomGame> RandomGames = new List<RandomGame>();

        public int GetRandomGameCount()
        {
            return RandomGames.Count;
        }
    }

    public class RandomGame
    {
    }

    public class DemoPlayer
    {
        private GameCharacter mCharacter;

        public DemoPlayer(GameCharacter character)
        {
            mCharacter = character;
        }

        public GameCharacter GetCharacter()
        {
            return mCharacter;
        }
    }

    public class GameCharacter
    {
        private Songs mThemeSong;

        public GameCharacter(Songs themeSong)
        {
            mThemeSong = themeSong;
        }

        public Songs GetThemeSong()
        {
            return mThemeSong;
        }
    }
}
