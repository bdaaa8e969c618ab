using System;
using System.Collections.Generic;
using AnimationEngine;
using TBGFV.DataModel;
using TBGFV.GameEngine.Input;

namespace TBGFV_UNITY.Mono
{
    /// <summary>
    /// The attract-mode demo: AI-vs-AI games queued from the demo settings, played one session at
    /// a time by the piece controller's computer players. Every game has the same two characters
    /// and pieces dealt from a new seed.
    /// </summary>
    public class DemoGamePlayData
    {
        private DemoSettings mSettings = new DemoSettings();
        private DemoPlayer[] mPlayers;
        private readonly RandomPieceController mController;
        private readonly PlayerInputState[] mInputs = { new PlayerInputState(), new PlayerInputState() };
        private MatchSession mSession;
        private Gameboards mBoards;
        private GameConfig mConfig;
        private int mNumGames;
        private int mGame;
        private float mPendingTime;
        private bool mQuitting;
        private bool mPaused;

        public DemoGamePlayData(RandomPieceController controller, string[] characters)
        {
            mController = controller;
            mPlayers = new DemoPlayer[characters.Length];
            for (int i = 0; i < characters.Length; i++)
            {
                mPlayers[i] = new DemoPlayer(new GameCharacter(characters[i]));
            }
        }

        public DemoSettings Settings()
        {
            return mSettings;
        }

        public void AddRandomGame(RandomGame game)
        {
            mSettings.RandomGames.Add(game);
        }

        /// <summary>
        /// Takes the next queued game: a new session with a random seed, shown on new boards.
        /// Nothing happens once the queue is empty.
        /// </summary>
        public void PrepareNextRandomGameSession(int numGames, GameConfig config)
        {
            mNumGames = numGames;
            mConfig = config;
            if (mSettings.RandomGames.Count == 0)
            {
                return;
            }
            mSettings.RandomGames.RemoveAt(0);

            string[] characters = new string[mPlayers.Length];
            for (int i = 0; i < characters.Length; i++)
            {
                characters[i] = mPlayers[i].GetCharacter().GetName();
            }
            int seed = (int)(UnityEngine.Random.value * int.MaxValue);
            mSession = new MatchSession(characters, config.Shapes, seed);
            mGame++;
            UnityEngine.Debug.Log("Demo game " + mGame + " of " + numGames + ": " + string.Join(" vs ", characters) + ", seed " + seed);

            ReleaseBoards();
            mBoards = new Gameboards(UiHelpers.ActiveParent.transform);
            mBoards.Create(new PlayerAttributes(mSession.GetPlayers()), true);
            mPendingTime = 0f;
        }

        public DemoPlayer[] GetPlayers()
        {
            return mPlayers;
        }

        public MatchSession CurrentSession()
        {
            return mSession;
        }

        /// <summary>
        /// Quitting stops the games and takes their boards away.
        /// </summary>
        public void Quit(bool quit)
        {
            mQuitting = quit;
            if (quit)
            {
                ReleaseBoards();
            }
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
        /// Advances the session by dt seconds, one step per 1/60 s as a match runs. A session
        /// that has not begun is a next game, which the piece controller has been attached to by
        /// now; once a game is over, the next one is prepared.
        /// </summary>
        public void Update(float dt)
        {
            if (mSession == null || mQuitting || mPaused)
            {
                return;
            }
            if (!mSession.IsRunning())
            {
                EngineManager.GetInstance().Begin(mSession, false);
            }
            mPendingTime += dt;
            while (mPendingTime > SceneOperator.StepSeconds / 2f && !mSession.IsOver())
            {
                mPendingTime -= SceneOperator.StepSeconds;
                mController.Fill(mInputs);
                mSession.Step(mInputs);
            }
            mBoards.Sync(new PlayerAttributes(mSession.GetPlayers()));
            if (mSession.IsOver())
            {
                PrepareNextRandomGameSession(mNumGames, mConfig);
            }
        }

        private void ReleaseBoards()
        {
            if (mBoards != null)
            {
                mBoards.Release();
            }
        }

        public override string ToString()
        {
            return "Demo: game " + mGame + ", " + mSettings.GetRandomGameCount() + " games queued" + (mQuitting ? ", quitting" : "");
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

    /// <summary>
    /// A character and its theme, the song named as the character.
    /// </summary>
    public class GameCharacter
    {
        private string mName;

        public GameCharacter(string name)
        {
            mName = name;
        }

        public string GetName()
        {
            return mName;
        }

        public Songs GetThemeSong()
        {
            return (Songs)Enum.Parse(typeof(Songs), mName, true);
        }
    }
}
