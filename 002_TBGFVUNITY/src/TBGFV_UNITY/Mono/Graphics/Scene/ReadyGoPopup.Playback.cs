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
        /// Plays the sequence at 60 frames per second; once its last frame has passed, the popup
        /// leaves and the current match begins.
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
            sequence.FitToChildren();
            if (sequenceFrame > sequence.EndFrame())
            {
                sequenceDone = true;
                ExitScene();
                EngineManager.GetInstance().Begin(GameSession.GetInstance().CurrentMatch().Session(), false);
            }
        }
    }
}
