using AnimationEngine;
using Audio;
using TBGFV_UNITY.Mono.Serialized.InputWrapper;
using UnityEngine;

namespace TBGFV_UNITY.Mono.Graphics.Scene {
    public partial class SceneManager {
        private Canvas _behindCanvas;
        private Canvas _protagonistCanvas;
        private Canvas _deutagonistCanvas;
        private ScreenFader _fader;
        private TitleBar _titleBar;
        private DisplayController _display = new DisplayController();
        private MenuInput _menuInput = new MenuInput();
        private TransitionBackground _transitionBackground = new TransitionBackground();
        private GameObject _scenePointers;
        private bool _gamePaused;
        private MatchState _matchState;

        /// <summary>
        /// LoadingManager and LetterboxManager sit on this object; everything else the fields hold is
        /// made here. The LoadingManager is then handed to the audio and effect singletons, and the
        /// controllers are bound to this manager.
        /// </summary>
        private void Awake() {
            _loadingManager = GetComponent<LoadingManager>();
            _letterboxManager = GetComponent<LetterboxManager>();

            _canvas = CreateCanvas("MainCanvas");
            _debugCanvas = CreateCanvas("OverlayCanvas");
            _notificationCanvas = CreateCanvas("NotificationCanvas");
            _behindCanvas = CreateCanvas("BehindCanvas");
            _protagonistCanvas = CreateCanvas("ProtagonistCanvas");
            _deutagonistCanvas = CreateCanvas("DeutagonistCanvas");

            _cameraManager = new GameObject("Main Camera").AddComponent<CameraManager>();
            _loadingIndicator = new GameObject("LoadingIndicator").AddComponent<LoadingIndicator>();
            _loadingIndicator.transform.SetParent(_debugCanvas.transform,false);
            _loadingIndicator.SetVisible(false);
            _fader = new GameObject("ScreenFader").AddComponent<ScreenFader>();
            _titleBar = new TitleBar(_canvas.transform);
            _inputManager = InputManager.Instance;
            _hudPanel = HudPanel.GetInstance();
            _sceneBuilder = new SceneBuilder();
            _dataStore = new DataStore();
            _scenePointers = new GameObject("ScenePointers");
            // The in-match HUD root, switched on only while a match, demo or replay runs.
            _debugGUI = new GameObject("SceneRoot");
            _debugGUI.SetActive(false);

            MusicManager.Instance.SetLoadingManager(_loadingManager);
            SoundManager.Instance.Initialize(_loadingManager,transform);
            _loadingManager.SetSpawnRoot(transform);
            // The permanent bundle with the title song and the menu sounds.
            StartCoroutine(_loadingManager.LoadBundleAsync("menu-bundle"));
            EffectFactory.Instance().Initialize(_loadingManager);
            PathConfig.GetInstance().RefreshAudioMixer();

            StatsController.GetInstance().SetSceneManager(this);
            StoryController.GetInstance().SetSceneManager(this);
            MultiplayerSelectController.GetInstance().SetSceneManager(this);
            SceneController.GetInstance().AttachSceneManager(this);
        }

        private static Canvas CreateCanvas(string name) {
            var canvasGO = new GameObject(name);
            canvasGO.AddComponent<RectTransform>();
            return canvasGO.AddComponent<Canvas>();
        }

        /// <summary>
        /// Drives the stack the XNA way, from the top down: every scene gets MyUpdate, the top-most
        /// scene that is transitioning on or active gets HandleInput, and each such scene that is
        /// not a popup covers the scenes below it. Scenes removed during the walk are skipped.
        /// </summary>
        private void Update() {
            var scenes = GetScenes();
            var otherSceneHasFocus = false;
            var coveredByOtherScene = false;

            for(var i = scenes.Length-1;i>=0;i--) {
                var scene = scenes[i];
                if(!_transitionStack.Contains(scene)) {
                    continue;
                }

                scene.MyUpdate(otherSceneHasFocus,coveredByOtherScene);

                var state = scene.GetState();
                if(state==SceneState.TransitionOn||state==SceneState.Active) {
                    if(!otherSceneHasFocus) {
                        scene.HandleInput();
                        otherSceneHasFocus = true;
                    }

                    if(!scene.IsPopup) {
                        coveredByOtherScene = true;
                    }
                }
            }

            UpdateInput();
        }

        /// <summary>
        /// Back to the session's start: every scene exits and the title comes in over the menu
        /// background, as it does when the splash is dismissed.
        /// </summary>
        public void RestartTitle() {
            foreach(var scene in GetScenes()) {
                scene.ExitScene();
            }
            BootstrapTitle();
        }

        public ScreenFader GetFader() {
            return _fader;
        }

        public Canvas GetBehindCanvas() {
            return _behindCanvas;
        }

        /// <summary>
        /// The front dialogue canvas, for the speaker's window.
        /// </summary>
        public Canvas GetProtagonistCanvas() {
            return _protagonistCanvas;
        }

        /// <summary>
        /// The back dialogue canvas, for the listener's window.
        /// </summary>
        public Canvas GetDeutagonistCanvas() {
            return _deutagonistCanvas;
        }

        public DisplayController GetDisplay() {
            return _display;
        }

        public TitleBar TitleBar() {
            return _titleBar;
        }

        public MenuInput GetMenuInput() {
            return _menuInput;
        }

        /// <summary>
        /// Marks the manager busy, as the versus screen does while it loads a match.
        /// </summary>
        public void SetActive(bool active) {
            _isTransitioning = active;
        }

        /// <summary>
        /// Pauses or resumes the music when the session's pause flag changes; called every frame.
        /// </summary>
        public void ChangePauseGameState(bool paused) {
            if(paused==_gamePaused) {
                return;
            }

            _gamePaused = paused;
            if(paused) {
                MusicManager.Instance.Pause();
            } else {
                MusicManager.Instance.Resume();
            }
        }

        public void UpdateState(MatchState state) {
            _matchState = state;
        }

        public TransitionBackground GetTransitionBackground() {
            return _transitionBackground;
        }

        public GameObject GetScenePointers() {
            return _scenePointers;
        }
    }
}
