/*
 * Shows the result of a rank change, with a light background fade, and keeps its state between
 * uses through Preserve. Initialize stores a callback and a number and returns the scene so the
 * calls can be chained. HandleInput ignores keys until initialized is true; after that, any key
 * press calls OnProceed. MyUpdate refreshes the rank display every frame unless PreServe() returns
 * true.
 */
using WelteLor.TBGFV;
using System;
using System.Collections.Generic;
using Audio;
using UnityEngine;
using TBGFV_UNITY.Graphics.Sprites.Lib;
using WelteLor.MathHelper.Tween;
using WelteLor.GraphicsLib.ImageEffects;
using TBGFV_UNITY.Mono.Serialized.InputWrapper;

using UnityEngine.UI;
using TBGFV;
using TBGFV.DataModel;

namespace TBGFV_UNITY.Mono.Graphics.Scene
{
    public partial class RankUpScene:GameScene
    {
        #region constructor
        public RankUpScene()
        {
            // Background goes to alpha 0.1 at transition speed 0.3, and Preserve is set.
            BaseBackgroundTransitionOnAlpha = 0.1f;
            BgTransitionSpeed = 0.3f;
            Preserve = true;
        }

        #endregion


        #region fields
        private const float tweenSecTotal = 0.9f;

        private const string title = "Congratulations";
        private const string rankedUpText = "You have ranked up!";
        private const string WinDetails = "Rank Updated";
        private const string adjustedText1 = "Adjustments were";
        private const string adjustedText2 = "made to your rank.";

        private const int selectChangeOffset = 1;

        private const float darkCoverAlpha = 0.7f;
        private const float coverAlpha = 0.5f;
        private const float shortTweenSec = 0.3f;

        private const int windowOffsetX = -100;
        private const int windowOffsetY = 100;
        private const int textOffsetX = -400;
        private const int textOffsetY = -100;

        private bool initialized;

        private int numBeforeDebug;

        private Action action;

        private BlankWindowController window;

        private RankDisplay bigNumberText;

        private List<Vector2> rankPath;

        #endregion fields

        #region MyRegion

        private UnityEngine.Random MyRandomizer;
        #endregion

        #region methods

        /// <summary>
        /// Stores the callback and the number for later use, and returns this so the setup can be
        /// chained with adding the scene.
        /// </summary>
        public RankUpScene Initialize(Action action, int numBeforeDebug)
        {
            MyRandomizer = new UnityEngine.Random();
            this.action = action;
            this.numBeforeDebug = numBeforeDebug;

            return this;
        }

        /// <summary>
        /// Moves the window and the rank display by the same delta, so they stay lined up with each
        /// other.
        /// </summary>
        private void Move(Vector2 delta)
        {
            window.Move(delta);
            bigNumberText.Move(delta);
        }

        /// <summary>
        /// Always returns true, so any check that uses it treats the window as already in place.
        /// </summary>
        private bool IsWindowIn()
        {
            return true;
        }

        public override void Unload()
        {
            // Destroys only the window's GameObject.
            Destroy(window.gameObject);
        }

        /// <summary>
        /// Any key proceeds once the scene is initialized.
        /// </summary>
        public override void HandleInput()
        {
            // Input is ignored until initialized becomes true.
            if (!initialized)
            {
                return;
            }

            // Input.anyKeyDown fires only on the first frame of a press, so holding a key proceeds
            // once.
            if (Input.anyKeyDown)
            {
                OnProceed();
            }
        }

        public override void MyUpdate(bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.MyUpdate(otherScreenHasFocus,coveredByOtherScreen);
            // When PreServe() returns true, the rank display isn't updated this frame.
            if(PreServe())
            return;

            bigNumberText.UpdateDisplay();
        }
        #endregion

    }
}
