using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using FullSerializer;
using TBGFV.GameEngine.Input;
using TBGFV_UNITY.Mono;
using TBGFV_UNITY.Mono.Serialized.InputWrapper;
using UnityEngine;
using WelteLor.Serialization;

namespace TBGFV.DataModel
{
    /// <summary>
    /// A recorded match: the characters, seed and piece set it was dealt, and each player's input
    /// and HP at every step. Playback runs the match again from the recorded inputs, one step per
    /// Play, on the session of the map CreateMap made.
    /// </summary>
    public class Replay
    {
        /// <summary>
        /// Player one's and player two's state at each step; a step may be null.
        /// </summary>
        public List<PlayerState> _playerStates1 = new List<PlayerState>();
        public List<PlayerState> _playerStates2 = new List<PlayerState>();

        public string[] Characters;
        public int Seed;
        public List<PieceShape> Shapes;

        [fsProperty]
        private List<ReplayMusic> mSongs = new List<ReplayMusic>();
        private ReplayStage mStage = new ReplayStage();

        private ReplayMap mMap;
        private int mStep;
        private float mTime;

        public Replay()
        {
        }

        public Replay(string[] characters, IList<PieceShape> shapes, int seed)
        {
            Characters = characters;
            Shapes = new List<PieceShape>(shapes);
            Seed = seed;
        }

        /// <summary>
        /// A new session of the recorded match, begun, which Play steps from the first step.
        /// </summary>
        public ReplayMap CreateMap()
        {
            MatchSession session = new MatchSession(Characters, Shapes, Seed);
            session.Begin();
            mMap = new ReplayMap(session);
            mStep = 0;
            return mMap;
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

        /// <summary>
        /// Playback time in seconds.
        /// </summary>
        public void Tick(float dt)
        {
            mTime += dt;
        }

        /// <summary>
        /// True once every recorded step has been played.
        /// </summary>
        public bool IsOver()
        {
            return mStep >= _playerStates1.Count;
        }

        /// <summary>
        /// Runs the next recorded step; with enableInput, the players' controls are read instead
        /// of the recorded inputs.
        /// </summary>
        public void Play(bool enableInput)
        {
            if (IsOver())
            {
                return;
            }
            PlayerInputState[] inputs = enableInput
                ? new[] { LiveInput(PlayerNum.One), LiveInput(PlayerNum.Two) }
                : new[] { _playerStates1[mStep].Input, _playerStates2[mStep].Input };
            mMap.Session().Step(inputs);
            mStep++;
        }

        /// <summary>
        /// The controls as GameplayScene reads them.
        /// </summary>
        private static PlayerInputState LiveInput(PlayerNum player)
        {
            InputManager input = InputManager.Instance;
            PlayerInputState state = new PlayerInputState();
            state.shiftLeft = input.IsNegativeButtonHeld(5, player);
            state.shiftRight = input.IsButtonHeld(5, player);
            state.shiftDown = input.IsNegativeButtonHeld(6, player);
            state.confirmDrop = input.IsButtonHeld(6, player);
            state.turnLeft = input.IsButtonHeld(8, player);
            state.turnRight = input.IsButtonHeld(7, player);
            state.useMagic = input.IsButtonHeld(9, player);
            return state;
        }

        /// <summary>
        /// The step played and that player's HP as played and as recorded.
        /// </summary>
        public void AppendStates(int playerIndex, StringBuilder sb)
        {
            List<PlayerState> states = playerIndex == 0 ? _playerStates1 : _playerStates2;
            sb.Append("Step ").Append(mStep).Append('/').Append(states.Count);
            sb.Append("  HP ").Append(mMap.Session().GetPlayers()[playerIndex].GetHp());
            if (mStep > 0 && states[mStep - 1] != null)
            {
                sb.Append(" (recorded ").Append(states[mStep - 1].Hp).Append(')');
            }
        }

        /// <summary>
        /// Keeps each player's input of the step just run and their HP after it.
        /// </summary>
        internal void Record(PlayerInputState[] inputs, MatchPlayer[] players)
        {
            for (int i = 0; i < players.Length; i++)
            {
                (i == 0 ? _playerStates1 : _playerStates2).Add(new PlayerState(players[i].GetHp(), inputs[i]));
            }
        }

        /// <summary>
        /// Writes the replay, with the players' songs, to a new file in the folder.
        /// </summary>
        public void Save(string folder, PlayerSong[] songs)
        {
            for (int i = 0; i < songs.Length; i++)
            {
                mSongs.Add(new ReplayMusic(new MusicLoop(songs[i].GetMusicData().GetSong())));
            }
            Directory.CreateDirectory(folder);
            string path = Path.Combine(folder, DateTime.Now.ToString("yyyyMMdd-HHmmss-fff") + ".json");
            File.WriteAllText(path, JsonIO.Serialize(this, false));
            Debug.Log("Replay saved: " + path);
        }

        public override string ToString()
        {
            return "Replay: " + string.Join(" vs ", Characters) + ", step " + mStep + " of " + _playerStates1.Count + ", " + mTime.ToString("0.0") + " s";
        }
    }

    public class PlayerState
    {
        public int Hp;
        /// <summary>
        /// The input of the step.
        /// </summary>
        public PlayerInputState Input;

        public PlayerState()
        {
        }

        public PlayerState(int hp, PlayerInputState input)
        {
            Hp = hp;
            Input = new PlayerInputState();
            Input.CopyFrom(input);
        }
    }

    /// <summary>
    /// The drawable board state of a replay: the session playback runs.
    /// </summary>
    public class ReplayMap
    {
        private MatchSession mSession;

        public ReplayMap(MatchSession session)
        {
            mSession = session;
        }

        public MatchSession Session()
        {
            return mSession;
        }

        /// <summary>
        /// Blends the drawing between the last two steps; t runs 0..1. The boards show whole
        /// cells, so there is nothing between two steps to draw.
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
        [fsProperty]
        private MusicLoop mLoop;

        public ReplayMusic()
        {
        }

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
        [fsProperty]
        private Songs mSong;

        public MusicLoop()
        {
        }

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
