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

        public static EngineManager GetInstance()
        {
            if (_instance == null)
            {
                _instance = new EngineManager();
            }
            return _instance;
        }

        /// <summary>
        /// Attaches a random piece feed to the session; attaching the same pair again changes
        /// nothing.
        /// </summary>
        public void Attach(RandomPieceController controller, MatchSession session)
        {
        }

        public void Begin(MatchSession session, bool networked)
        {
        }

        /// <summary>
        /// Copies the players' attributes onto the boards.
        /// </summary>
        public void SyncPlayers(Gameboards boards, PlayerAttributes attributes)
        {
        }

        public void CreateGameboards(PlayerAttributes attributes, bool visible)
        {
        }

        /// <summary>
        /// Resets the engine after a match or replay.
        /// </summary>
        public void Setup()
        {
        }

        /// <summary>
        /// Draws the replayed board state.
        /// </summary>
        public void UpdateMap(ReplayMap map, ReplayStage stage)
        {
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
        }
    }
}
