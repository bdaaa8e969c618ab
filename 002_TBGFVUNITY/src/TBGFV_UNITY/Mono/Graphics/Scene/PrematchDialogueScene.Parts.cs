using AnimationEngine;

namespace TBGFV_UNITY.Mono.Graphics.Scene
{
    public partial class PrematchDialogueScene
    {
        private PortraitController mProtagFace;
        private PortraitController mDeutFace;
    }
}
