using System.Collections.Generic;
using UnityEngine;

namespace TBGFV_UNITY.Mono.Graphics.Scene
{
    public enum SceneState
    {
        TransitionOn,
        Active,
        TransitionOff,
        Hidden,
        /// <summary>
        /// Told to exit: transitioning off until the manager removes it.
        /// </summary>
        TERMINATING
    }

    /// <summary>
    /// Entering lasts from the start until ExitScene, covered or not; Exiting from then on.
    /// </summary>
    public enum TransitionState
    {
        Entering,
        Exiting
    }

    /// <summary>
    /// A scene on SceneManager's stack, after XNA's GameScreen. The transition position runs from 0
    /// (fully on) to 1 (fully off) and the alpha is 1 - position, both reaching their ends exactly.
    /// SceneManager calls MyUpdate on every scene each frame and HandleInput on the top-most one
    /// that is transitioning on or active.
    /// </summary>
    public abstract class GameScene : MonoBehaviour
    {
        private const float DefaultTransitionTime = 0.5f;

        private float transitionOnTime = DefaultTransitionTime;
        private float transitionOffTime = DefaultTransitionTime;
        private float transitionPosition = 1f;
        private SceneState state = SceneState.TransitionOn;
        private bool isExiting;
        private bool otherScreenHasFocus;
        private bool coveredByOtherScreen;
        private bool doneLoading;

        /// <summary>
        /// Alpha of the backdrop behind this popup when fully on, and the speed of its fade.
        /// </summary>
        protected float BaseBackgroundTransitionOnAlpha;
        protected float BgTransitionSpeed;
        /// <summary>
        /// Keeps its state between uses.
        /// </summary>
        protected bool Preserve;

        protected SceneOperator mSceneOperator;
        protected Gameboards mActiveGameboards;
        /// <summary>
        /// Names of the asset bundles the scene needs.
        /// </summary>
        protected List<string> mBundleNames = new List<string>();

        public SceneManager GameSceneManager { get; private set; }

        /// <summary>
        /// True from LoadAndEnter() until the first MyUpdate has run.
        /// </summary>
        public bool FirstUpdate { get; private set; }

        /// <summary>
        /// Message, rank-up and ready-go scenes sit over the scene below without covering it. The
        /// pause screen covers the match below it, which freezes the match (GameplayScene).
        /// </summary>
        public bool IsPopup
        {
            get { return this is MessageScene || this is RankUpScene || this is ReadyGoPopup; }
        }

        protected TransitionState transitionState
        {
            get { return isExiting ? TransitionState.Exiting : TransitionState.Entering; }
        }

        /// <summary>
        /// A new scene on an inactive object; SceneManager.AddScene activates it.
        /// </summary>
        public static T GetScene<T>() where T : GameScene
        {
            GameObject sceneGO = new GameObject(typeof(T).Name);
            sceneGO.SetActive(false);
            return sceneGO.AddComponent<T>();
        }

        public void SetSceneManager(SceneManager manager)
        {
            GameSceneManager = manager;
        }

        /// <summary>
        /// Starts the scene from fully off and runs the build hooks.
        /// </summary>
        public void LoadAndEnter()
        {
            transitionPosition = 1f;
            state = SceneState.TransitionOn;
            isExiting = false;
            FirstUpdate = true;

            Load();
            Build();
            BuildScreen();
            Enter();
            OnEnter();
        }

        /// <summary>
        /// Runs the teardown hooks, in the reverse order of LoadAndEnter().
        /// </summary>
        public void ExitAndUnload()
        {
            OnExit();
            Exit();
            Teardown();
            Unload();
        }

        /// <summary>
        /// Jumps to the end of the transition: fully shown, or fully hidden.
        /// </summary>
        public void SkipTransition(bool shown)
        {
            transitionPosition = shown ? 0f : 1f;
            state = shown ? SceneState.Active : SceneState.Hidden;
        }

        /// <summary>
        /// 0 makes the transition instant.
        /// </summary>
        public void SetTransitionOnTime(float seconds)
        {
            transitionOnTime = seconds;
        }

        public void SetTransitionOffTime(float seconds)
        {
            transitionOffTime = seconds;
        }

        public float GetTransitionPosition()
        {
            return transitionPosition;
        }

        public float GetTransitionAlpha()
        {
            return 1f - transitionPosition;
        }

        public SceneState GetState()
        {
            return state;
        }

        /// <summary>
        /// Not covered by a focused scene, and transitioning on or active.
        /// </summary>
        public bool IsActive()
        {
            return !otherScreenHasFocus && (state == SceneState.TransitionOn || state == SceneState.Active);
        }

        public bool IsIdle()
        {
            return state == SceneState.Active;
        }

        public bool IsTransitioning()
        {
            return state == SceneState.TransitionOn || state == SceneState.TransitionOff || isExiting;
        }

        public bool IsCoveredByOtherScreen()
        {
            return coveredByOtherScreen;
        }

        /// <summary>
        /// A scene above this one has focus.
        /// </summary>
        public bool IsPopupActive()
        {
            return otherScreenHasFocus;
        }

        public bool HasFocus()
        {
            return !otherScreenHasFocus;
        }

        /// <summary>
        /// True while a preserved scene is parked hidden under others.
        /// </summary>
        public bool PreServe()
        {
            return Preserve && state == SceneState.Hidden;
        }

        public ScreenFader GetFader()
        {
            return GameSceneManager.GetFader();
        }

        public void SetDoneLoading(bool doneLoading)
        {
            this.doneLoading = doneLoading;
        }

        /// <summary>
        /// Leaves the scene and tells it it was dismissed.
        /// </summary>
        public void ExitAndDismiss()
        {
            ExitScene();
            Dismiss();
        }

        /// <summary>
        /// Transitions off, then leaves the stack; with an off-time of 0 it leaves at once. A second
        /// call does nothing.
        /// </summary>
        public void ExitScene()
        {
            if (isExiting)
            {
                return;
            }
            isExiting = true;
            state = SceneState.TERMINATING;
            if (transitionOffTime == 0f)
            {
                GameSceneManager.RemoveScene(this);
            }
        }

        public virtual void Dismiss()
        {
            ExitScene();
        }

        protected virtual void OnProceed()
        {
            ExitScene();
        }

        protected void OnBackControlMapperNotifCallBack()
        {
            ExitScene();
        }

        /// <summary>
        /// The transition state machine: an exiting scene runs off and is removed, a covered one
        /// runs off and hides, any other runs on.
        /// </summary>
        public virtual void MyUpdate(bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            this.otherScreenHasFocus = otherScreenHasFocus;
            this.coveredByOtherScreen = coveredByOtherScreen;

            if (isExiting)
            {
                if (!UpdateTransition(transitionOffTime, 1))
                {
                    GameSceneManager.RemoveScene(this);
                }
            }
            else if (coveredByOtherScreen)
            {
                if (UpdateTransition(transitionOffTime, 1))
                {
                    state = SceneState.TransitionOff;
                }
                else if (state != SceneState.Hidden)
                {
                    state = SceneState.Hidden;
                    OnHide();
                }
            }
            else
            {
                state = UpdateTransition(transitionOnTime, -1) ? SceneState.TransitionOn : SceneState.Active;
            }

            FirstUpdate = false;
        }

        /// <summary>
        /// Moves the position one frame toward the end the direction points at; false once it is
        /// there.
        /// </summary>
        private bool UpdateTransition(float time, int direction)
        {
            float delta = time == 0f ? 1f : Time.deltaTime / time;
            transitionPosition += delta * direction;
            if (direction < 0 ? transitionPosition <= 0f : transitionPosition >= 1f)
            {
                transitionPosition = Mathf.Clamp01(transitionPosition);
                return false;
            }
            return true;
        }

        public virtual void HandleInput() { }
        public virtual void Load() { }
        public virtual void Build() { }
        public virtual void BuildScreen() { }
        public virtual void Enter() { }
        public virtual void OnEnter() { }
        public virtual void OnHide() { }
        public virtual void OnExit() { }
        public virtual void Exit() { }
        public virtual void Teardown() { }
        public virtual void Unload() { }
    }
}
