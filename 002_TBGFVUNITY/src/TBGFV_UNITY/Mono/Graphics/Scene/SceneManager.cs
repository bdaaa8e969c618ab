/*
 * A MonoBehaviour that owns the stack of active GameScenes and the full-screen overlay used for
 * fades. On Start it gathers its active child scenes and hands them to LoadingScene. It then
 * builds a white screen-sized rect that stays hidden until a fade runs, and creates the hint and
 * invite overlays. The Add and Remove methods bind each scene to this manager, parent it, and keep
 * the stack in insertion order. The fade methods start a coroutine that polls a delegate every
 * frame and scales the overlay's alpha by it. The boot path runs from a dismissable splash, to the
 * background and title scenes, to the main menu.
 */
using TBGFV.DataModel;
using TBGFV_UNITY.Mono.Serialized;
using TBGFV_UNITY.Mono.Serialized.InputWrapper;
using TBGFV_UNITY.PreGame;
using UnityEngine;
using UnityEngine.UI;
using TBGFV_UNITY.Mono.Serialized.Tutorial.HintText;
using AnimationEngine;
using Audio;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace TBGFV_UNITY.Mono.Graphics.Scene {
    public partial class SceneManager:MonoBehaviour {
        /// <summary>
        /// This holds the scenes in the order they were added. SceneCount reports its size and
        /// GetScenes copies it.
        /// </summary>
        private List<GameScene> _transitionStack = new List<GameScene>(5);
        private List<GameScene> _fadeInStack = new List<GameScene>(5);
        private List<GameScene> _fadeOutStack = new List<GameScene>(5);
        public ProfileService profileService = ProfileService.LOCAL;
        private SceneBuilder _sceneBuilder;
        private CameraManager _cameraManager;
        private LoadingManager _loadingManager;

        private HudPanel _hudPanel;


        private LoadingIndicator _loadingIndicator;
        private LetterboxManager _letterboxManager;

        private GameObject _ui;
        private Canvas _canvas;
        private Canvas _debugCanvas;
        private Canvas _notificationCanvas;
        private DataStore _dataStore;

        private InviteOverlay _inviteOverlay;

        private InputManager _inputManager;

        private GameObject _overlays;

        private GameObject _screenOverlay;

        private GameObject _debugGUI;
        private SpriteRenderer _screenOverlayRenderer;
        private HintTextOverlay _hintTextOverlay;
        /// <summary>
        /// EndTransition sets this back to false.
        /// </summary>
        private bool _isTransitioning = false;
        private bool _focused;
        private bool _exitingApplication = false;

        private StringBuilder _sb = new StringBuilder(50);


        public CameraManager Cameras => _cameraManager;
        public LoadingManager Loading => _loadingManager;



        public Canvas MainCanvas => _canvas;
        public GameObject SceneRoot => _debugGUI;
        public Canvas OverlayCanvas => _debugCanvas;
        public Canvas NotificationCanvas => _notificationCanvas;

        public SceneBuilder SceneBuilder => _sceneBuilder;

        public LetterboxManager Letterbox => _letterboxManager;

        public HintTextOverlay HintOverlay => _hintTextOverlay;
        public InviteOverlay InviteOverlayView {
            get { return _inviteOverlay; }
        }

        /// <summary>
        /// This mirrors _focused. Start sets it to true and SetExiting overwrites it.
        /// </summary>
        public bool IsReady => _focused;

        public bool IndicatorVisible {
            // This reads activeSelf, so it reports the indicator's own flag even when a parent
            // object is inactive.
            get { return _loadingIndicator.gameObject.activeSelf; }
        }

        public bool SetLoadingIndicator {
            set { _loadingIndicator.SetVisible(value); }
        }

        public int SceneCount => _transitionStack.Count;

        /// <summary>
        /// Passing false to SetParent keeps the prefab's local layout relative to the notification
        /// canvas, instead of preserving its world position.
        /// </summary>
        private NotificationController CreateNotificationController() {
            var notificationObject = _loadingManager.ClonePrefab(null,"NotificationUI");
            var controller = notificationObject.GetComponent<NotificationController>();
            notificationObject.transform.SetParent(_notificationCanvas.transform,false);

            return controller;
        }


        /// <summary>
        /// Only active children are scanned. A child without a GameScene component is still added
        /// as null, so LoadingScene.LoadScene can receive null entries.
        /// </summary>
        private void Start() {
            _focused = true;

            // The capacity is the full child count, but inactive children are skipped. The list
            // can therefore be shorter than the capacity.
            var gsList = new List<GameScene>(transform.childCount);
            for(var i = 0;i<transform.childCount;i++) {
                var childGO = transform.GetChild(i).gameObject;
                if(!childGO.activeSelf) {
                    continue;
                }

                var childGS = childGO.GetComponent<GameScene>();
                if(childGS!=null) {
                    var splashScene = childGS as SplashScene;
                    if(splashScene!=null) {
                        // Only a dismissable splash gets BootstrapTitle as its callback, so only
                        // dismissing such a splash leads on to the title.
                        if(splashScene.Dismissable) {
                            splashScene.SetOnDismissed(BootstrapTitle);
                        }
                    }
                }

                gsList.Add(childGS);
            }

            // LoadScene is skipped entirely when no child is active.
            if(gsList.Count>0) {
                LoadingScene.LoadScene(this,false,gsList.ToArray());
            }

            _ui = new GameObject("Overlays");

            _screenOverlay = new GameObject("ScreenOverlay");
            _screenOverlay.transform.parent = _ui.transform;
            // The rect is 1920 by 1920 on the "CameraUI" layer, drawn at sorting order 4 so it
            // covers the scene content beneath it.
            _screenOverlayRenderer = SpriteFactory.CreateRect(_screenOverlay,Color.white,new Vector3(1920,1920,1),"ScreenOverlayPixel","CameraUI");

            _screenOverlayRenderer.sortingOrder = 4;

            // It stays hidden until one of the fade methods activates it.
            _screenOverlay.SetActive(false);
            // These overlays use _loadingManager and _debugCanvas, which Awake sets.
            _hintTextOverlay = new HintTextOverlay(_ui.transform,_loadingManager,7,4);
            _inviteOverlay = new InviteOverlay(_debugCanvas.transform,_loadingManager,7,4);

        }


        private void SetExiting(bool exiting) {
            // IsReady ends up with the same value as exiting, because _focused is assigned that
            // value too.
            _exitingApplication = exiting;

            _focused = exiting;
        }

        private void BootstrapTitle() {

            UnityEngine.Debug.Log("Boot Strapping Spaera...");

            // The background is added before the title, so it sits below the title in the stack.
            var background = GameScene.GetScene<BackgroundScene>();
            background.SetSpriteBackground("background",1920,1920);


            var titleScreen = GameScene.GetScene<TitleScene>();
            titleScreen.SetOnStart(NavigateToMainMenuScene);

            AddScene(background);
            AddScene(titleScreen);

            // The title's FadeAlpha method is passed as a delegate, so the letterbox borders
            // follow the title's transition alpha. 1f is passed as the second argument.
            _letterboxManager.FadeActiveBorders(titleScreen.FadeAlpha,1f);
        }

        /// <summary>
        /// These are held-key camera controls, scaled by Time.deltaTime so they do not depend on
        /// frame rate. At 60 fps, holding Y moves the camera up 5/60 ≈ 0.083 units per frame, which
        /// is 5 units per second. Holding 6 resets the camera and leaves fullscreen.
        /// </summary>
        public void UpdateInput() {
            if(Input.GetKey(KeyCode.T)) {
                _cameraManager.Zoom(10.0f*Time.deltaTime);
            }

            if(Input.GetKey(KeyCode.U)) {
                _cameraManager.Zoom(-10.0f*Time.deltaTime);
            }

            if(Input.GetKey(KeyCode.Alpha6)) {
                _cameraManager.Reset();
                Screen.fullScreen = false;
            }

            if(Input.GetKey(KeyCode.Y)) {
                _cameraManager.Move(new Vector3(0.0f,5.0f*Time.deltaTime,0.0f));
            }

            if(Input.GetKey(KeyCode.H)) {
                _cameraManager.Move(new Vector3(0.0f,-5.0f*Time.deltaTime,0.0f));
            }

            if(Input.GetKey(KeyCode.G)) {
                _cameraManager.Move(new Vector3(-5.0f*Time.deltaTime,0.0f,0.0f));
            }

            if(Input.GetKey(KeyCode.J)) {
                _cameraManager.Move(new Vector3(5.0f*Time.deltaTime,0.0f,0.0f));
            }
        }




        /// <summary>
        /// The scene is parented, bound to this manager and started with LoadAndEnter() before it goes on the
        /// stack.
        /// </summary>
        public void AddScene(GameScene newGameScene) {
            var gameSceneGO = newGameScene.gameObject;
            gameSceneGO.SetActive(true);
            gameSceneGO.transform.SetParent(transform);

            newGameScene.SetSceneManager(this);
            newGameScene.LoadAndEnter();
            _transitionStack.Add(newGameScene);
        }

        /// <summary>
        /// Same as AddScene, but LoadAndEnter() is not called.
        /// </summary>
        public void AddSceneImmediate(GameScene newGameScene) {

            var gameSceneGO = newGameScene.gameObject;
            gameSceneGO.SetActive(true);
            gameSceneGO.transform.SetParent(transform);

            newGameScene.SetSceneManager(this);
            _transitionStack.Add(newGameScene);
        }

        /// <summary>
        /// The scene is entered at once but joins the stack only after timer has elapsed, so
        /// SceneCount and GetScenes leave it out until then. This only waits when it is run through
        /// StartCoroutine.
        /// </summary>
        public IEnumerator AddSceneDelayed(GameScene newGameScene,WaitForSeconds timer) {
            var gameSceneGO = newGameScene.gameObject;
            gameSceneGO.SetActive(true);
            gameSceneGO.transform.SetParent(transform);

            newGameScene.SetSceneManager(this);
            newGameScene.LoadAndEnter();
            yield return timer;
            _transitionStack.Add(newGameScene);
        }

        /// <summary>
        /// The scene is removed from the stack and the fade-in list, but not from the fade-out
        /// list, before ExitAndUnload() is called and the object is destroyed.
        /// </summary>
        public void RemoveScene(GameScene newGameScene) {
            _transitionStack.Remove(newGameScene);
            _fadeInStack.Remove(newGameScene);

            newGameScene.ExitAndUnload();
            Destroy(newGameScene.gameObject);
        }

        public GameScene[] GetScenes() {
            // The copy returned here is a snapshot, so adding or removing scenes afterwards does
            // not change it.
            return _transitionStack.ToArray();
        }

        private void LogSceneStack() {
            var stackList = new List<string>();
            foreach(var gameScene in _transitionStack) {
                stackList.Add(gameScene.GetType().Name);
            }

            UnityEngine.Debug.Log(string.Join(", ",stackList.ToArray()));
        }


        /// <summary>
        /// The "With Color" variants set the full start color. FadeIn and FadeOut keep the current
        /// RGB and force alpha to 1. An end value of 1 stops once the delegate reaches 1 or more,
        /// and 0 stops once it falls to 0 or below.
        /// </summary>
        internal void FadeInWithColor(TransitionPositionDelegate del,Color startColor) {
            _screenOverlay.SetActive(true);
            _screenOverlayRenderer.color = startColor;

            StartCoroutine(RunTransition(del,1));
        }

        internal void FadeOutWithColor(TransitionPositionDelegate del,Color startColor) {
            _screenOverlay.SetActive(true);
            _screenOverlayRenderer.color = startColor;

            StartCoroutine(RunTransition(del,0));
        }
        internal void FadeIn(TransitionPositionDelegate del) {
            _screenOverlay.SetActive(true);

            var col = _screenOverlayRenderer.color;
            _screenOverlayRenderer.color = new Color(col.r,col.g,col.b,1.0f);

            StartCoroutine(RunTransition(del,1));
        }

        internal void FadeOut(TransitionPositionDelegate del) {
            _screenOverlay.SetActive(true);

            var col = _screenOverlayRenderer.color;
            _screenOverlayRenderer.color = new Color(col.r,col.g,col.b,1.0f);

            StartCoroutine(RunTransition(del,0));
        }

        /// <summary>
        /// The starting color is captured once, and each frame the alpha becomes that starting
        /// alpha times the delegate's value. The value that ends the loop is not applied. For
        /// example, with values 0.2, 0.6 and then 1.0, the overlay shows 0.2 and then 0.6 before
        /// the loop stops. Only a fade toward 0 deactivates the overlay afterwards.
        /// </summary>
        private IEnumerator RunTransition(TransitionPositionDelegate del,float endTransitionPos) {
            var curCol = _screenOverlayRenderer.color;

            var transPos = 0.0f;

            while(true) {

                transPos = del.Invoke();
                var newCol = curCol;
                // && binds tighter than ||, so this reads as (end is 1 and pos >= 1) or (end is 0
                // and pos <= 0).
                if(endTransitionPos==1.0f&&transPos>=endTransitionPos||endTransitionPos==0.0f&&transPos<=endTransitionPos) {
                    break;
                }

                newCol.a *= transPos;
                _screenOverlayRenderer.color = newCol;

                yield return null;
            }
            if(endTransitionPos==0.0f) {
                _screenOverlay.SetActive(false);
            }
        }

        private static void HandleReportResponse(WWW www) {
            // Only a non-empty error causes anything to happen, and that is just a warning log.
            if(!(string.IsNullOrEmpty(www.error))) {
                UnityEngine.Debug.LogWarning("Save Error Report to File UNIMPLEMENTED!");
            }
        }

        private static void QuitApplication() {
            Application.Quit();
        }

        private void NavigateToMainMenuScene() {
            var mainMenuScene = GameScene.GetScene<MainMenuScene>();
            mainMenuScene.SetVisible(false);

            // The main menu starts hidden. LoadingScene.LoadScene receives .5f and .3f along with white as
            // the fade color.
            LoadingScene.LoadScene(this,true,.5f,.3f,Color.white,new GameScene[] { mainMenuScene });
        }

        /// <summary>
        /// This is the only place shown that clears _isTransitioning.
        /// </summary>
        private void EndTransition() {

            _isTransitioning = false;
        }
    }

}
