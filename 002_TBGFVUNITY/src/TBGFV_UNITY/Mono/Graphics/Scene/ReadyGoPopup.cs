/*
 * Builds the "ready" and then "go" intro animation as one effect group of ten ReadyGoSprite
 * pieces, each active over its own frame window. Each word plays in three stages. First, two
 * clipped halves slide in from offsetR on either side and meet. Next, a whole copy grows and then
 * squashes flat. Last, two squashed halves slide back out. Each stage's frame window is taken from
 * the StartFrame or EndFrame of the stage before it, so changing one stage's length shifts
 * everything after it. Show sets the background transition and Preserve, Load builds the group,
 * and Unload releases it.
 */
using AnimationEngine;
using App.TextLabels;
using WelteLor.GraphicsLib.ImageEffects;
using WelteLor.MathHelper;
using WelteLor.MathHelper.Tween;
using WelteLor.TBGFV;
using System.Linq;
using TBGFV.DataModel;
using TBGFV.GameEngine;
using UnityEngine;
using TBGFV_UNITY.Mono.Graphics.Scene;

namespace TBGFV_UNITY.Mono.Graphics.Scene
{
    public partial class ReadyGoPopup : GameScene
    {
        #region Properties
        Vector2 readyGoR = ScreenLayout.Origin + new Vector2( 0, -200); // where the "ready" text settles

        /// <summary>
        /// Each half starts this far to one side and its move-by tween covers exactly this
        /// distance, so the halves meet at the word's settle point. For example, the left half
        /// starts at readyGoR - offsetR and moves by +offsetR, ending at readyGoR.
        /// </summary>
        Vector2 offsetR = new Vector2(1600, 0);
        Vector2 goR = ScreenLayout.Origin + new Vector2(0, -100);

        #endregion

        public ReadyGoPopup()
        {
            
        }
        #region Constructor
        /// <summary>
        /// Sets a nearly opaque background (alpha 0.9, speed 0.1) and Preserve, then returns this
        /// so the call can be chained.
        /// </summary>
        public ReadyGoPopup Show( )
        {
            BaseBackgroundTransitionOnAlpha = .9f;
            BgTransitionSpeed = .1f;
            Preserve = true;
            return (this);
        }

        #endregion

        #region methods
        public override void Load()
        {
            EffectFactory effects = EffectFactory.Instance();
            // Every sprite below is added to this group's children, so Unload can release the
            // whole animation with one call.
            sequence = effects.CreateGroup(0, Vector2.zero);
            Transform parent = UiHelpers.ActiveParent.transform;

            // "ready" halves slide in from both sides
            ReadyGoSprite readyLeft = effects.CreateReadyGo("readyGo", false, 0, 10, readyGoR - offsetR, Vector2.zero, false, false, 1f);
            // The right half copies the left half's frame window, so the two halves move in step.
            ReadyGoSprite readyRight = effects.CreateReadyGo("readyGo", false, readyLeft.StartFrame(), readyLeft.EndFrame(), readyGoR + offsetR, Vector2.zero, false, false, 1f);
            readyLeft.GetRenderer().SetSortingLayer(1);
            readyLeft.GetRenderer().SetParent(parent);
            readyLeft.GetRenderer().SetSortingOrder(5);
            readyRight.GetRenderer().SetSortingLayer(1);
            readyRight.GetRenderer().SetParent(parent);
            readyRight.GetRenderer().SetSortingOrder(5);
            // The "ready" sound is tied to the left half at offset 0.
            effects.PlaySound(readyLeft, 0d, Sounds.ready);
            // The tween runs from frame 0 to FrameCount()-1, so each half reaches the centre one
            // frame before its window ends.
            effects.AddMoveBy(readyLeft, readyLeft.PositionPx(), offsetR, false, 0d, readyLeft.FrameCount() - 1, TweenType.Linear, TweenType.Linear, Sounds.None);
            effects.AddMoveBy(readyRight, readyRight.PositionPx(), -offsetR, false, 0d, readyRight.FrameCount() - 1, TweenType.Linear, TweenType.Linear, Sounds.None);
            // The two copies are clipped at 50 from opposite sides, so each shows a different half
            // and together they form the whole word.
            readyLeft.SetClipLeft(50f);
            readyRight.SetClipRight(50f);
            // Both halves enter at scale (1, 0.6). The whole word below scales up from that same
            // value.
            readyLeft.SetScale(new Vector2(1f, 0.6f));
            readyRight.SetScale(new Vector2(1f, 0.6f));

            // whole "ready" grows, then squashes flat
            Vector2 readySquashed = new Vector2(1.2f, 0.3f);
            // Picks up at the frame where the entering halves end and lasts 32 frames. For
            // example, if EndFrame returns the end frame it was given, the halves run 0–10 and the
            // whole word runs 10–42.
            ReadyGoSprite readyWhole = effects.CreateReadyGo("readyGo", false, readyLeft.EndFrame(), readyLeft.EndFrame() + 32, readyGoR, Vector2.zero, false, false, 1f);
            // Two scale tweens: the first grows from the halves' (1, 0.6) to full size over frames
            // 0–2. The second squashes to (1.2, 0.3) over the last four frames; with 32 frames,
            // that is frames 28–32.
            effects.AddScale(readyWhole, readyLeft.Scale(), Vector2.one, 0d, 2d, TweenType.Linear, TweenType.Linear, Sounds.None);
            effects.AddScale(readyWhole, Vector2.one, readySquashed, readyWhole.FrameCount() - 4, readyWhole.FrameCount(), TweenType.Linear, TweenType.Linear, Sounds.None);
            readyWhole.GetRenderer().SetParent(parent);
            readyWhole.GetRenderer().SetSortingOrder(5);

            // "ready" splits again and leaves to both sides
            ReadyGoSprite readyOutLeft = effects.CreateReadyGo("readyGo", false, readyWhole.EndFrame(), readyWhole.EndFrame() + 9, readyGoR, Vector2.zero, false, false, 1f);
            ReadyGoSprite readyOutRight = effects.CreateReadyGo("readyGo", false, readyOutLeft.StartFrame(), readyOutLeft.EndFrame(), readyGoR, Vector2.zero, false, false, 1f);
            readyOutLeft.GetRenderer().SetSortingLayer(1);
            readyOutLeft.GetRenderer().SetParent(parent);
            readyOutLeft.GetRenderer().SetSortingOrder(5);
            readyOutRight.GetRenderer().SetSortingLayer(1);
            readyOutRight.GetRenderer().SetParent(parent);
            readyOutRight.GetRenderer().SetSortingOrder(5);
            // The leaving halves move outward by offsetR, the reverse of the way they came in.
            effects.AddMoveBy(readyOutLeft, readyOutLeft.PositionPx(), offsetR, false, -1d, readyOutLeft.FrameCount(), TweenType.Linear, TweenType.Linear, Sounds.None);
            effects.AddMoveBy(readyOutRight, readyOutRight.PositionPx(), -offsetR, false, -1d, readyOutRight.FrameCount(), TweenType.Linear, TweenType.Linear, Sounds.None);
            readyOutLeft.SetClipLeft(50f);
            readyOutRight.SetClipRight(50f);
            // The leaving halves start at the squashed scale the whole word ended on, so the
            // handoff shows no jump.
            readyOutLeft.SetScale(readySquashed);
            readyOutRight.SetScale(readySquashed);

            sequence.GetChildren().Add(readyLeft);
            sequence.GetChildren().Add(readyRight);
            sequence.GetChildren().Add(readyWhole);
            sequence.GetChildren().Add(readyOutLeft);
            sequence.GetChildren().Add(readyOutRight);

            // "go" halves slide in from both sides
            ReadyGoSprite goLeft = effects.CreateReadyGo("readyGo", false, readyOutLeft.StartFrame() - 2, readyOutLeft.StartFrame() + 9, goR - offsetR, Vector2.zero, false, false, 1f);
            ReadyGoSprite goRight = effects.CreateReadyGo("readyGo", false, goLeft.StartFrame(), goLeft.EndFrame(), goR + offsetR, Vector2.zero, false, false, 1f);
            // The "go" halves use sorting layer 3, while the "ready" pieces use layer 1.
            goLeft.GetRenderer().SetSortingLayer(3);
            goLeft.GetRenderer().SetParent(parent);
            goLeft.GetRenderer().SetSortingOrder(5);
            goRight.GetRenderer().SetSortingLayer(3);
            goRight.GetRenderer().SetParent(parent);
            goRight.GetRenderer().SetSortingOrder(5);
            // The "go" sound is tied to the left "go" half at offset 0.
            effects.PlaySound(goLeft, 0d, Sounds.go);
            effects.AddMoveBy(goLeft, goLeft.PositionPx(), offsetR, false, 0d, goLeft.FrameCount() - 1, TweenType.Linear, TweenType.Linear, Sounds.None);
            effects.AddMoveBy(goRight, goRight.PositionPx(), -offsetR, false, 0d, goRight.FrameCount() - 1, TweenType.Linear, TweenType.Linear, Sounds.None);
            goLeft.SetClipLeft(50f);
            goRight.SetClipRight(50f);
            goLeft.SetScale(new Vector2(1f, 0.6f));
            goRight.SetScale(new Vector2(1f, 0.6f));

            // whole "go" grows, then squashes flat
            Vector2 goSquashed = new Vector2(1.2f, 0.3f);
            // Same grow-then-squash pattern as "ready": 32 frames that start where the "go" halves
            // end.
            ReadyGoSprite goWhole = effects.CreateReadyGo("readyGo", false, goLeft.EndFrame(), goLeft.EndFrame() + 32, goR, Vector2.zero, false, false, 1f);
            effects.AddScale(goWhole, goLeft.Scale(), Vector2.one, 0d, 2d, TweenType.Linear, TweenType.Linear, Sounds.None);
            effects.AddScale(goWhole, Vector2.one, goSquashed, goWhole.FrameCount() - 4, goWhole.FrameCount(), TweenType.Linear, TweenType.Linear, Sounds.None);
            // The whole "go" sits on layer 2, between the "ready" layer and the layer of the "go"
            // halves.
            goWhole.GetRenderer().SetSortingLayer(2);
            goWhole.GetRenderer().SetParent(parent);
            goWhole.GetRenderer().SetSortingOrder(5);

            // "go" splits again and leaves to both sides
            ReadyGoSprite goOutLeft = effects.CreateReadyGo("readyGo", false, goWhole.EndFrame(), goWhole.EndFrame() + 9, goR, Vector2.zero, false, false, 1f);
            ReadyGoSprite goOutRight = effects.CreateReadyGo("readyGo", false, goOutLeft.StartFrame(), goOutLeft.EndFrame(), goR, Vector2.zero, false, false, 1f);
            goOutLeft.GetRenderer().SetParent(parent);
            goOutLeft.GetRenderer().SetSortingOrder(5);
            goOutLeft.GetRenderer().SetSortingLayer(3);
            goOutRight.GetRenderer().SetParent(parent);
            goOutRight.GetRenderer().SetSortingOrder(5);
            goOutRight.GetRenderer().SetSortingLayer(3);
            // The impact sound plays as "go" splits apart and leaves.
            effects.PlaySound(goOutLeft, 0d, Sounds.impact);
            effects.AddMoveBy(goOutLeft, goOutLeft.PositionPx(), offsetR, false, -1d, goOutLeft.FrameCount(), TweenType.Linear, TweenType.Linear, Sounds.None);
            effects.AddMoveBy(goOutRight, goOutRight.PositionPx(), -offsetR, false, -1d, goOutRight.FrameCount(), TweenType.Linear, TweenType.Linear, Sounds.None);
            goOutLeft.SetClipLeft(50f);
            goOutRight.SetClipRight(50f);
            goOutLeft.SetScale(goSquashed);
            goOutRight.SetScale(goSquashed);

            sequence.GetChildren().Add(goLeft);
            sequence.GetChildren().Add(goRight);
            sequence.GetChildren().Add(goWhole);
            sequence.GetChildren().Add(goOutLeft);
            sequence.GetChildren().Add(goOutRight);
        }

        public override void Unload()
        {
            // Releases the group back to the EffectFactory and then clears the reference, so the
            // released group isn't used again.
            EffectFactory.Instance().Release(sequence);
            sequence = null;
        }

        public override string ToString()
        {
            // Reports the match clock and that value divided by 0.5. For example, 3 seconds
            // elapsed shows frame 6.
            float time = GameSession.GetInstance().CurrentMatch().Clock().Elapsed();
            float frame = time / 0.5f;
            string s = "ReadyGoTimer: " + time + "\nFrame: " + frame;
            return s;
        }

#endregion
    }
}
