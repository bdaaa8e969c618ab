using AnimationEngine;
using TBGFV.DataModel;
using TBGFV.GameEngine.Input;
using TBGFV_UNITY.Mono.Graphics.Scene;

namespace TBGFV_UNITY.Mono
{
    /// <summary>
    /// Runs the match a gameplay scene shows: the players' inputs, songs and attributes, and any
    /// story cut-scene. Whatever drives a player writes its PlayerInputState (the scene polls the
    /// local players); Update runs the session in fixed steps while it plays and, when it is over,
    /// ranks the winner up and hands the result to the result screen.
    /// </summary>
    public class SceneOperator
    {
        /// <summary>
        /// The session always advances in steps of this much match time.
        /// </summary>
        public const float StepSeconds = 1f / 60f;

        private readonly MatchSession mSession;
        private readonly MatchClock mClock;
        private int mP1ID;
        private PlayerInputState[] mPlayerInputs = { new PlayerInputState(), new PlayerInputState() };
        /// <summary>
        /// Each player's character's theme: the song its bundle holds, named as the character.
        /// </summary>
        private PlayerSong[] mSongs;
        /// <summary>
        /// The computer playing each player, or null for one whose input is written elsewhere.
        /// </summary>
        private ComputerPlayer[] mComputers = new ComputerPlayer[2];
        private PlayerAttributes mPlayerAttributes;
        private bool mCutScene;
        private float mPendingTime;
        private bool mResultSent;

        public SceneOperator(MatchSession session, MatchClock clock)
        {
            mSession = session;
            mClock = clock;
            mPlayerAttributes = new PlayerAttributes(session.GetPlayers());
            mSongs = new PlayerSong[session.GetPlayers().Length];
            for (int i = 0; i < mSongs.Length; i++)
            {
                mSongs[i] = new PlayerSong(new MusicData((Songs)System.Enum.Parse(typeof(Songs), session.GetPlayers()[i].GetCharacter(), true)));
            }
        }

        /// <summary>
        /// Lets the computer play the player with that index from the next step on.
        /// </summary>
        public void SetComputer(int player, ComputerPlayer computer)
        {
            mComputers[player] = computer;
        }

        /// <summary>
        /// The input index, 0 or 1, of player one.
        /// </summary>
        public int GetP1ID()
        {
            return mP1ID;
        }

        /// <summary>
        /// One input state per player, indexed like the session's players.
        /// </summary>
        public PlayerInputState[] GetPlayerInputs()
        {
            return mPlayerInputs;
        }

        public PlayerSong[] GetSongForPlayer()
        {
            return mSongs;
        }

        public PlayerAttributes GetPlayerAttributes()
        {
            return mPlayerAttributes;
        }

        public bool IsCutScene()
        {
            return mCutScene;
        }

        /// <summary>
        /// Stops a running cut-scene.
        /// </summary>
        public void Stop()
        {
            mCutScene = false;
        }

        /// <summary>
        /// Starting until the session begins (after the READY ... GO intro), then Playing until it
        /// is over.
        /// </summary>
        public MatchState GetState()
        {
            if (!mSession.IsRunning())
            {
                return MatchState.Starting;
            }
            return mSession.IsOver() ? MatchState.Ended : MatchState.Playing;
        }

        /// <summary>
        /// Advances the match clock by dt seconds and runs the session steps that time holds, one
        /// step per 1/60 s.
        /// </summary>
        public void Update(float dt)
        {
            mClock.Advance(dt);
            if (GetState() == MatchState.Playing)
            {
                mPendingTime += dt;
                // Half a step of slack keeps one step per 1/60 s frame despite float rounding.
                while (mPendingTime > StepSeconds / 2f && !mSession.IsOver())
                {
                    mPendingTime -= StepSeconds;
                    for (int i = 0; i < mComputers.Length; i++)
                    {
                        if (mComputers[i] != null)
                        {
                            mComputers[i].Fill(mSession.GetPlayers()[i], mPlayerInputs[i]);
                        }
                    }
                    mSession.Step(mPlayerInputs);
                }
            }
            if (mSession.IsOver() && !mResultSent)
            {
                mResultSent = true;
                mSession.GetReplay().Save(PathConfig.REPLAY_DIRECTORY, mSongs);
                int winner = mSession.GetWinner();
                GameSession session = GameSession.GetInstance();
                ResultModel result = new ResultModel(winner, mSession.GetPlayers(), session.GetRank(winner));
                session.RaiseRank(winner);
                SceneController.GetInstance().EndMatch(result);
            }
        }

        public override string ToString()
        {
            return "SceneOperator: " + GetState() + ", step " + mSession.GetStep() + (mCutScene ? " (cut-scene)" : "");
        }
    }

    public enum MatchState
    {
        Starting,
        Playing,
        Ended
    }

    public class PlayerSong
    {
        private MusicData mMusicData;

        public PlayerSong(MusicData musicData)
        {
            mMusicData = musicData;
        }

        public MusicData GetMusicData()
        {
            return mMusicData;
        }
    }

    public class MusicData
    {
        private Songs mSong;

        public MusicData(Songs song)
        {
            mSong = song;
        }

        public Songs GetSong()
        {
            return mSong;
        }
    }
}
