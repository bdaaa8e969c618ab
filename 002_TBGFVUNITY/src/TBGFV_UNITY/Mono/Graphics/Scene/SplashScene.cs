using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using AnimationEngine;

namespace TBGFV_UNITY.Mono.Graphics.Scene {
    /// <summary>
    /// A timed splash that calls onDismissed instead of removing itself.
    /// </summary>
    public class SplashScene:BackgroundScene {

        [SerializeField]
        protected float splashDuration;

        [SerializeField]
        protected bool dismissable;

        protected List<SpriteRenderer> splashRenderers;
        protected bool canDismiss = true;
        protected float elapsed = 0.0f;
        protected System.Action onDismissed;


        public bool Dismissable {
            get {
                return dismissable;
            }
        }

        protected override void Awake() {
            base.Awake();
        }

        /// <summary>
        /// Left empty so the base Start, and its SkipTransition(true) call, does not run.
        /// </summary>
        protected override void Start() {

        }

        public void SetOnDismissed(System.Action action) {
            onDismissed = action;
        }

        /// <summary>
        /// Every child renderer starts fully transparent. From then on MyUpdate sets their alpha to
        /// GetTransitionAlpha() each frame.
        /// </summary>
        public override void Build() {
            base.Build();
            splashRenderers = new List<SpriteRenderer>(5);
            GetComponentsInChildren<SpriteRenderer>(splashRenderers);

            for(var i = 0;i<splashRenderers.Count;i++) {
                SpriteFader.SetAlpha(splashRenderers[i],0.0f);
            }
        }

        /// <summary>
        /// Build must have run first, because splashRenderers is null until then.
        /// </summary>
        public override void MyUpdate(bool otherScreenHasFocus,bool coveredByOtherScreen) {
            base.MyUpdate(otherScreenHasFocus,coveredByOtherScreen);
            for(var i = 0;i<splashRenderers.Count;i++) {
                SpriteFader.SetAlpha(splashRenderers[i],GetTransitionAlpha());
            }

            if(IsActive()) {
                elapsed += Time.deltaTime;

                // The duration counts only while IsActive() holds. After ExitAndDismiss() is called it may be called
                // again on later frames, because canDismiss is never cleared here.
                if(canDismiss&&elapsed>=splashDuration) {
                    ExitAndDismiss();
                }
            }
        }

        public void ReenableDismiss() {
            canDismiss = true;
        }


        /// <summary>
        /// Without onDismissed this does nothing.
        /// </summary>
        public override void Dismiss() {
            if(onDismissed!=null) {
                onDismissed();
            }
        }
    }
}
