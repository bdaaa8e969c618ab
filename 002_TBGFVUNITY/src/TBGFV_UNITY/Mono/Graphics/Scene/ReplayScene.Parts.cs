using TBGFV.DataModel;

namespace TBGFV_UNITY.Mono.Graphics.Scene
{
    public partial class ReplayScene
    {
        private Replay replay;
        private ReplayMap combatMap;
    }
}
