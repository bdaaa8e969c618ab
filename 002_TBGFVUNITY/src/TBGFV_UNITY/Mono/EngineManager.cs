using System.Collections.Generic;
using TBGFV.DataModel;
using TBGFV_UNITY.Mono.Graphics.Scene;
using UnityEngine;

namespace TBGFV_UNITY.Mono
{
    /// <summary>
    /// Front end of the match engine: sets up, runs and draws the boards of a match or replay.
    /// </summary>
    public class EngineManager
    {
        private static EngineManager _instance;

        /// <summary>
        /// The piece set: the tetrad prefabs LoadingManager registers.
        /// </summary>
        private static readonly string[] ShapeNames =
        {
            "Shape_Cr", "Shape_IL", "Shape_IS", "Shape_LS", "Shape_LSM", "Shape_P", "Shape_Q", "Shape_Tee",
            "Shape_U", "Shape_V", "Shape_W", "Shape_Zee", "Shape_SL", "Shape_R", "Shape_RM", "Shape_LL",
            "Shape_FL", "Shape_N", "Shape_NM", "Shape_Y", "Shape_YM"
        };

        private Gameboards mGameboards;
        private ReplayMap mDrawnMap;

        public static EngineManager GetInstance()
        {
            if (_instance == null)
            {
                _instance = new EngineManager();
            }
            return _instance;
        }

        /// <summary>
        /// Attaches the demo's computer players to the session; attaching the same pair again changes
        /// nothing.
        /// </summary>
        public void Attach(RandomPieceController controller, MatchSession session)
        {
            controller.Attach(session);
        }

        /// <summary>
        /// Lets the session's steps run.
        /// </summary>
        public void Begin(MatchSession session, bool networked)
        {
            session.Begin();
        }

        /// <summary>
        /// Copies the players' attributes onto the boards.
        /// </summary>
        public void SyncPlayers(Gameboards boards, PlayerAttributes attributes)
        {
            boards.Sync(attributes);
        }

        /// <summary>
        /// Builds the boards of the match InitVersusMode set up.
        /// </summary>
        public void CreateGameboards(PlayerAttributes attributes, bool visible)
        {
            mGameboards.Create(attributes, visible);
        }

        /// <summary>
        /// Resets the engine after a match or replay.
        /// </summary>
        public void Setup()
        {
            if (mGameboards != null)
            {
                mGameboards.Release();
            }
            mGameboards = null;
            mDrawnMap = null;
        }

        /// <summary>
        /// Draws the replayed board state, on boards made for the map the first time.
        /// </summary>
        public void UpdateMap(ReplayMap map, ReplayStage stage)
        {
            PlayerAttributes attributes = new PlayerAttributes(map.Session().GetPlayers());
            if (mDrawnMap != map)
            {
                Setup();
                mDrawnMap = map;
                mGameboards = new Gameboards(AnimationEngine.UiHelpers.ActiveParent.transform);
                mGameboards.Create(attributes, true);
            }
            mGameboards.Sync(attributes);
        }

        public void ScaleMap(ReplayStage stage, bool animate)
        {
        }

        /// <summary>
        /// Sets up a versus match; live objects go under activeParent and pointers under
        /// scenePointers.
        /// </summary>
        public void InitVersusMode(GameClientType clientType, MatchEntry[] entries, TransitionBackground background,
            LoadingManager loadingManager, Transform activeParent, Transform scenePointers)
        {
            string[] characters = new string[entries.Length];
            for (int i = 0; i < entries.Length; i++)
            {
                characters[i] = entries[i].GetInfo().GetName();
            }
            int seed = (int)(UnityEngine.Random.value * int.MaxValue);
            Debug.Log("Versus: " + string.Join(" vs ", characters) + ", seed " + seed);

            mGameboards = new Gameboards(activeParent);
            MatchSession session = new MatchSession(characters, LoadShapes(loadingManager), seed);
            GameSession.GetInstance().BeginMatch(new Match(GameMode.Versus, session, mGameboards));
        }

        /// <summary>
        /// Reads each shape's cells from its prefab: one child per cell, at the cell's offset.
        /// </summary>
        internal static List<PieceShape> LoadShapes(LoadingManager loadingManager)
        {
            List<PieceShape> shapes = new List<PieceShape>();
            for (int i = 0; i < ShapeNames.Length; i++)
            {
                GameObject prefab = loadingManager.ClonePrefab(null, ShapeNames[i]);
                Transform cells = prefab.transform;
                int[] x = new int[cells.childCount];
                int[] y = new int[cells.childCount];
                for (int c = 0; c < cells.childCount; c++)
                {
                    Vector3 position = cells.GetChild(c).localPosition;
                    x[c] = (int)System.Math.Round(position.x);
                    y[c] = (int)System.Math.Round(position.y);
                }
                shapes.Add(new PieceShape(ShapeNames[i], x, y));
                Object.Destroy(prefab);
            }
            return shapes;
        }
    }
}
