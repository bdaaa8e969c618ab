using App.WrappedText;

namespace TBGFV_UNITY.Mono.Graphics.Scene
{
    public partial class PrivateMatchWaitingScene
    {
        private LabelElement pressAnyKeyToContinue;
    }
}
