using System.Collections.Generic;
using System.Text;

namespace TBGFV.DataModel
{
    /// <summary>
    /// A recorded match: the state of each player at every step, the songs and the stage.
    /// </summary>
    public class Replay
    {
        /// <summary>
        /// Player one's and player two's state at each step; a step may be null.
        /// </summary>
        public List<PlayerState> _playerStates1 = new List<PlayerState>();
        public List<PlayerState> _playerStates2 = new List<PlayerState>();

        private List<ReplayMusic> mSongs = new List<ReplayMusic>();
        private ReplayStage mStage = new ReplayStage();

        public ReplayMap CreateMap()
        {
            return new ReplayMap();
        }

        /// <summary>
        /// One entry per player.
        /// </summary>
        public List<ReplayMusic> Songs()
        {
            return mSongs;
        }

        public ReplayStage Stage()
        {
            return mStage;
        }

        public void Tick(float dt)
        {
        }

        /// <summary>
        /// Runs one replay step; with enableInput, live input is fed through it.
        /// </summary>
        public void Play(bool enableInput)
        {
        }

        public void AppendStates(int playerIndex, StringBuilder sb)
        {
        }

        public override string ToString()
        {
            return "Replay: " + _playerStates1.Count + " steps";
        }
    }

    public class PlayerState
    {
        public int Hp;
    }

    /// <summary>
    /// The drawable board state of a replay.
    /// </summary>
    public class ReplayMap
    {
        /// <summary>
        /// Blends the drawing between the last two steps; t runs 0..1.
        /// </summary>
        public void Interpolate(float t)
        {
        }
    }

    public class ReplayStage
    {
    }

    public class ReplayMusic
    {
        private MusicLoop mLoop;

        public ReplayMusic(MusicLoop loop)
        {
            mLoop = loop;
        }

        public MusicLoop Loop()
        {
            return mLoop;
        }
    }

    public class MusicLoop
    {
        private Songs mSong;

        public MusicLoop(Songs song)
        {
            mSong = song;
        }

        public Songs Song()
        {
            return mSong;
        }
    }
}
