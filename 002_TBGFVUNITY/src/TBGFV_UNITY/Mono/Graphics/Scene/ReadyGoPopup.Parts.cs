using AnimationEngine;
using UnityEngine;

namespace TBGFV_UNITY.Mono.Graphics.Scene
{
    public partial class ReadyGoPopup
    {
        private EffectGroup sequence;
        private float sequenceFrame;
        private bool sequenceDone;

        /// <summary>
        /// Plays the sequence at 60 frames per second and leaves the popup once its last frame
        /// has passed, so the match can begin.
        /// </summary>
        public override void MyUpdate(bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.MyUpdate(otherScreenHasFocus, coveredByOtherScreen);
            if (sequence == null || sequenceDone)
            {
                return;
            }
            sequenceFrame += Time.deltaTime * 60f;
            sequence.SetValue(sequenceFrame);
            sequence.M();
            if (sequenceFrame > sequence.EndFrame())
            {
                sequenceDone = true;
                ExitScene();
            }
        }
    }
}
