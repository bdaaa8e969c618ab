using TBGFV.DataModel;
using TBGFV.GameEngine.Input;

namespace TBGFV_UNITY.Mono
{
    /// <summary>
    /// Runs the match a gameplay scene shows: the players' inputs, songs and attributes, and any
    /// story cut-scene.
    /// </summary>
    public class SceneOperator
    {
        private int mP1ID;
        private PlayerInputState[] mPlayerInputs = { new PlayerInputState(), new PlayerInputState() };
        private PlayerSong[] mSongs = { new PlayerSong(new MusicData(Songs.NONE)), new PlayerSong(new MusicData(Songs.NONE)) };
        private PlayerAttributes mPlayerAttributes = new PlayerAttributes();
        private bool mCutScene;
        private MatchState mState = MatchState.Starting;

        /// <summary>
        /// The input index, 0 or 1, of player one.
        /// </summary>
        public int GetP1ID()
        {
            return mP1ID;
        }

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

        public MatchState GetState()
        {
            return mState;
        }

        /// <summary>
        /// Advances the match by dt seconds.
        /// </summary>
        public void Update(float dt)
        {
        }

        public override string ToString()
        {
            return "SceneOperator: " + mState + (mCutScene ? " (cut-scene)" : "");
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
