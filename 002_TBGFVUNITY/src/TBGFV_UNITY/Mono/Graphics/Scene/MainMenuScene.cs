/*
 * Main menu. Each choice goes through QueueMenuIn, which plays a click, makes every button
 * non-interactable, clears the MenuActive animator bool and subscribes an Open handler to
 * TransitionHook. When MenuTransitionOut runs, it invokes the hook and hides the menu. Each
 * handler first removes itself from TransitionHook so it runs once, then loads a scene or opens a
 * controller. MenuTransitionIn runs TransitionQueue before showing the menu again. The scene can
 * also build a news window from ServerNews, resets the idle timer on any key, and lets F11 request
 * the same dismiss as RequestDismiss.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TBGFV.GameObjects.Player;
using TBGFV_UNITY.Mono.MainMenu;
using System.Collections.Generic;
using TBGFV.DataModel;
using TBGFV_UNITY.Mono.Serialized.InputWrapper;
using System;
using AnimationEngine;
using Audio;

namespace TBGFV_UNITY.Mono.Graphics.Scene
{
	public partial class MainMenuScene : GameScene
	{
		private const float kScoreboardWaitTimeout = 15f;
		private GameObject mMenu;
        private GameObject mBackground;

        private ProfileController mProfileController;

        private GameObject mFirstSelected;
        private Animator mFader;
        private List<BButton> mControls;
        private int mMenuActiveId, mMenuInId, mMenuOutId;
        private Action TransitionQueue;
        private Action TransitionHook;
        private float mTransitionCounter;

		private uint mMessageTaskID;
		private bool isFinished = false;
        private double mIdleTimer;
        private bool systemsCheckStarted;
        private double mLadderRefreshTimer;
        private const double mLadderRefreshMinSeconds = 60, mLadderRefreshMaxSeconds = mLadderRefreshMinSeconds * 2;
        private bool mCheckModel = true;

        

        public MainMenuScene() { }

        void Awake()
        {
            // Animator parameter names are hashed once so later SetBool calls use the int IDs.
            mMenuActiveId = Animator.StringToHash("MenuActive");
            mMenuInId = Animator.StringToHash("MenuIn");
            mMenuOutId = Animator.StringToHash("MenuOut");
            mLadderRefreshTimer = 1d;
        }

		/// <summary>
		/// Returns this so the call can sit inline in a LoadScene scene array, as OnExitCutscene
		/// does.
		/// </summary>
		public MainMenuScene SetVisible ( bool isCheckingModel )
		{
			mCheckModel = isCheckingModel;
			return this;
		}


        /// <summary>
        /// true reactivates the menu object if it is hidden; false makes every control
        /// non-interactable. Both set the MenuActive animator bool, which drives the in and out
        /// animation.
        /// </summary>
        private void ButtonState(bool active)
        {
            if (active && !mMenu.activeSelf)
            {
                mMenu.SetActive(active);
            }
            else if (!active)
            {
                for (int i = 0; i < mControls.Count; i++)
                {
                    mControls[i].interactable = false;
                }
            }

            mFader.SetBool(mMenuActiveId, active);
        }

       

        #region game state IO
		override public void HandleInput()
		{
            if (InputManager.anyKey)
            {
                mIdleTimer = 0d;
            }

            // F11 takes the same path as RequestDismiss.
            if (Input.GetKeyDown(KeyCode.F11))
                QueueMenuIn(OnDismissConfirmed);
		}
        #endregion

        /// <summary>
        /// Builds a scroll window holding the news header and body as two auto-laid-out text
        /// objects; backing out returns focus to the first selected control.
        /// </summary>
        private void IntegrityCheck ( ServerNews serverNews ) {

            ScrollWindowController lpNewsController = UiHelpers.CreateScrollWindow(GameSceneManager.Loading, GameSceneManager.MainCanvas.transform);
            lpNewsController.OnBack = SetSelection;
            lpNewsController.GetWindow ().gameObject.AddComponent < VerticalLayoutGroup> ();
            lpNewsController.mAutoSize = true;
			lpNewsController.GetContent ().gameObject.SetActive ( true );

            // Unity's built-in Arial font.
            Font ArialFont = (Font)Resources.GetBuiltinResource(typeof(Font), "Arial.ttf");


            GameObject header = new GameObject("Title(MOTD)");
            Text Header = header.AddComponent<Text>();
            Header.font = ArialFont;
            Header.fontSize = 60;
            Header.color = Color.yellow;
            Header.resizeTextForBestFit = false;
            // The trailing newline leaves a blank line between the header and the body.
            Header.text = serverNews.Header + "\n";
            Header.alignment = TextAnchor.MiddleCenter;



            GameObject content = new GameObject("MOTD");
            Text Body = content.AddComponent<Text>();
            Body.font = ArialFont;
            Body.fontSize = 40;
            Body.color = ColorUtil.GetColor("#5ADBF2FF");
            Body.resizeTextForBestFit = false;
            Body.alignment = TextAnchor.MiddleCenter;
            Body.text = serverNews.Body;


            // worldPositionStays false keeps the texts' local layout inside the vertical layout
            // group.
            header.transform.SetParent(lpNewsController.GetWindow(), false);
            content.transform.SetParent(lpNewsController.GetWindow(), false);


        }

        override public void Exit()
        {
            Destroy(mMenu);
            // mBackground may be null, so it is destroyed only when present.
            if (mBackground != null)
            {
                Destroy(mBackground);
            }
        }

		private void MenuTransitionIn ()
		{
            // Queued work runs before the menu object is shown.
            if (TransitionQueue != null)
            {
                TransitionQueue();
            }
            mMenu.SetActive (true);
		}

        private void MenuTransitionOut()
        {
            if (TransitionHook != null)
            {
                TransitionHook();
            }
            mMenu.SetActive(false);
        }

        private void OpenOnline()
        {
            // Removing itself first keeps the handler from running again on the next transition
            // out.
            TransitionHook -= OpenOnline;
            GameSceneManager.SetLoadingIndicator = true;
            // Loads the online mode select scene with 0.1-second transitions, and the loading
            // indicator on.
            LoadingScene.LoadScene(GameSceneManager, true, 0.1f, 0.1f, new GameScene[] { GetScene<OnlineModeSelectScene>() });

        }

        private void QueueMenuIn(Action task)
        {
            SoundManager.Instance.PlaySound(
                Sounds.ButtonClick.ToString());
            // Disabling the buttons also clears MenuActive, which starts the out animation that
            // leads to MenuTransitionOut.
            ButtonState(false);

            // The task does not run now; it waits for MenuTransitionOut, queued once however often
            // it is asked for.
            TransitionHook -= task;
            TransitionHook += task;
        }

		public void RequestStory ()
		{
            QueueMenuIn(OpenStory);
		}

        void OpenStory()
        {
            // Unsubscribes first; the same pattern applies to the other Open handlers and to
            // OnDismissConfirmed.
            TransitionHook -= OpenStory;
            StoryController.GetInstance().StartStory();
        }

        public void RequestVersus()
        {
            QueueMenuIn(OpenVersus);

        }

        void OpenVersus()
        {
            TransitionHook -= OpenVersus;
            MultiplayerSelectController.GetInstance().Open();
        }

        




        private void OnLadderClick()
		{
            QueueMenuIn(OpenLeaderboard);
		}

        private void OpenLeaderboard()
        {
            TransitionHook -= OpenLeaderboard;
            LoadingScene.LoadScene(GameSceneManager, true, new GameScene[] { GetScene<LeaderboardScene>() });
        }

		public void RequestOptions()
        {
            QueueMenuIn(OpenOptions);

        }

        void OpenOptions()
        {
            TransitionHook -= OpenOptions;
            MainOptionsScene scene = GetScene<MainOptionsScene>();
            // The options scene is told to skip its intro when opened from here.
            scene.skipIntro = true;
            LoadingScene.LoadScene(GameSceneManager, true, new GameScene[] { scene });
        }

		public void OpenFeedbackForm ()
		{
			SoundManager.Instance.PlaySound (
				Sounds.ButtonClick.ToString());
			// Opens the feedback form in the system browser.
			Application.OpenURL ( "https://feedback.example/form" );
		}

        public void RequestDismiss()
        {
            QueueMenuIn(OnDismissConfirmed);
        }

        public void OnDismissConfirmed()
        {
            TransitionHook -= OnDismissConfirmed;
            GameSession.GetInstance().Dismiss();
        }

		public void Quit ()
		{
			SoundManager.Instance.PlaySound (
				Sounds.ButtonClick.ToString());
			Application.Quit ();
		}

		public void OpenDiscord ()
		{
			SoundManager.Instance.PlaySound (
				Sounds.ButtonClick.ToString());
			Application.OpenURL ( "https://chat.example/invite" );
		}

        void SetSelection() {
            // Puts controller focus back on the menu's first selectable control.
            EventSystem.current.SetSelectedGameObject(mFirstSelected);
        }

        void OnExitCutscene()
        {
            // Reloads the main menu, with SetVisible(true) setting mCheckModel.
            LoadingScene.LoadScene(GameSceneManager, true, new GameScene[] { GetScene<MainMenuScene>().SetVisible(true) });
        }
	}
}
