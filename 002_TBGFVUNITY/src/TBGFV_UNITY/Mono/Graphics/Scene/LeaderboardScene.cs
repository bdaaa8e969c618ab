/*
 * Shows a leaderboard as a small state machine driven by MyUpdate. Awake asks for a refresh
 * through callStatUpdate. In LOADING, each frame polls GetLeaderboardResponse; once it returns
 * non-null, SetStats fills the scroll window with one prefab row per entry and the state moves to
 * DISPLAY. If no response arrives within 10 seconds, the state moves to FAILURE, which shows the
 * retry button. Subclasses swap in their own title, refresh call and board source. Input is
 * ignored while loading; afterwards back returns to the main menu, and left or right switches
 * boards.
 */
using TBGFV.GameOverlays;
using UnityEngine;
using Audio;
using AnimationEngine;
using UnityEngine.UI;
using System;
using TBGFV.GameObjects.Player;
using TBGFV.DataModel;
using TBGFV_UNITY.Mono;
using TBGFV_UNITY.Mono.Serialized.InputWrapper;


namespace TBGFV_UNITY.Mono.Graphics.Scene {

    public partial class LeaderboardScene : GameScene
    {

        private const float kRankDisplayTimeout = 15f;
        private GameObject mLadderWindow, mRetryButton, mBackNav;
        private float mRankDisplayCounter;
        private states mState;
        private const int mQueryStartIndex = 10;

        public const string ReturnHint = "Press 'Esc' or 'Back' Button to Return to the Main Menu";

		private readonly Vector2 mLadderProfilePosition = new Vector2 (360, -350);

        private double mLadderRefreshTimer;
        /// <summary>
        /// The max refresh interval is twice the min: 60 and 120 seconds.
        /// </summary>
        private const double mLadderRefreshMinSeconds = 60, mLadderRefreshMaxSeconds = mLadderRefreshMinSeconds * 2;

        protected StatsController leaderboardManager;
        private GameObject mBackNavText, mDefaultText;

        public LeaderboardScene() { }

        virtual protected string GetTitle() { return "Top Players"; }

        void Awake()
        {
            // The first refresh delay is randomized between 60 and 120 seconds; a random value of
            // 0.5 gives 90.
            mLadderRefreshTimer = mLadderRefreshMinSeconds + UnityEngine.Random.value * mLadderRefreshMinSeconds;

            // The instance is cached before callStatUpdate, so GetLeaderboardResponse can read
            // from it on later frames.
            leaderboardManager = StatsController.GetInstance();
            callStatUpdate();
        }

        virtual protected void callStatUpdate()
        {
            StatsController.GetInstance().RefreshLeaderboards();
        }

        private void OnBackClicked()
        {
            // Menu input is disabled before navigating away so a second press can't fire during
            // the transition.
            GameSceneManager.GetMenuInput().AllowInput(false);
            SoundManager.Instance.PlaySound(
                Sounds.ButtonClick.ToString());
            StatsController.GetInstance().PreviousScreen();
        }

        private void OnRetry()
        {
            GameSceneManager.GetMenuInput().AllowInput(false);
            SoundManager.Instance.PlaySound(
                Sounds.ButtonClick.ToString());
            StatsController.GetInstance().ShowCurrentScreen();
        }

        /// <summary>
        /// true shows the back navigation, its text and the default text, enables menu input and
        /// hides the loading indicator; false does the reverse.
        /// </summary>
        private void showFailply(bool show)
        {
            mBackNav.SetActive(show);
            mBackNavText.SetActive(show);
            mDefaultText.SetActive(show);
            GameSceneManager.GetMenuInput().AllowInput(show);
            GameSceneManager.SetLoadingIndicator = !show;
        }

        private void SetStats(LeaderboardResponse obj)
        {
            Debug.Log("Setting Leaderboard");
            GameSceneManager.SetLoadingIndicator = false;
			// Each entry's row is parented under the scroll window's content.
			Transform lStats = mLadderWindow.GetComponent<ScrollWindowController>().GetWindow ().transform;
			LoadingManager lManager = GameSceneManager.Loading;

            var list = obj.List;
            if (list != null && list.Count > 0)
            {
                Debug.Log("Populating players");
                mRetryButton.SetActive(false);
                for (int i = 0; i < list.Count; i++)
                {
                    LeaderboardData ld = list[i];

					// The row is cloned without a parent, then attached with worldPositionStays
					// false so it keeps its prefab-local layout.
					GameObject profile = lManager.ClonePrefab(null, "LadderProfileUI");
					profile.transform.SetParent ( lStats, false);

                    Text txt = profile.transform.Find("Rank").GetComponent<Text>();
                    // Placement is zero-based, so placement 0 is shown as "1".
                    txt.text = (ld.Placement + 1).ToString();

                    txt = profile.transform.Find("Username").GetComponent<Text>();
                    txt.text = ld.Username;

                     txt = profile.transform.Find("Win").GetComponent<Text>();
                    // With no games played this divides 0 by 0, so "--" is shown instead.
                    int winPercent = (int)((float)ld.Wins / ((float)ld.Wins + (float)ld.Losses) * 100);
                    if (ld.Wins + ld.Losses > 0)
                        txt.text = winPercent.ToString() + "%";
                    else
                        txt.text = "--";

                    txt = profile.transform.Find("Points").GetComponent<Text>();
                    txt.text = ld.LadderPoints.ToString();
                }
            }
            else
            {
                // A null or empty list shows only the retry button; MyUpdate still moves the state
                // to DISPLAY.
                mRetryButton.SetActive(true);
            }
        }

        private void OnContinue()
        {
            SoundManager.Instance.PlaySound(
                Sounds.ButtonClick.ToString());
            StatsController.GetInstance().OpenMainMenu();
        }

        override public void MyUpdate(bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.MyUpdate(otherScreenHasFocus, coveredByOtherScreen);
            // Seconds accumulated across all states; the LOADING timeout compares it against 10.
            mRankDisplayCounter += Time.deltaTime;

            switch (mState)
            {
                case states.LOADING:
                    {
                        // While waiting, the navigation is hidden, menu input is off and the
                        // loading indicator is on.
                        showFailply(false);
                        LeaderboardResponse response = GetLeaderboardResponse();

                        if (response == null)
                        {
                            if (mRankDisplayCounter >= 10f)
                            {
                                mState = states.FAILURE;
                            }
                        }
                        else
                        {
                            try
                            {
                                SetStats(response);
                                showFailply(true);
                                mState = states.DISPLAY;
                            }
                            catch (Exception e)
                            {
                                // FAILURE is set before the exception propagates, so the next
                                // frame shows the retry button.
                                mState = states.FAILURE;
                                throw e;
                            }
                        }
                        break;
                    }
                case states.FAILURE:
                    {
                        mRetryButton.SetActive(true);
                        showFailply(true);
                        break;
                    }
                case states.EXIT:
                    {
                        // EXIT returns to the main menu and hides the navigation.
                        OnContinue();
                        showFailply(false);
                        break;
                    }
                case states.DISPLAY:
                    {
                        showFailply(true);
                        break;
                    }
            }
        }

        virtual protected LeaderboardResponse GetLeaderboardResponse()
        {
            return leaderboardManager.GlobalBoard;
        }

        override public void Exit()
        { 

            Destroy(mLadderWindow);
            Destroy(mBackNav);
            mBackNav = null;
            mLadderWindow = null;
        }

        override public void HandleInput()
        {
            // All input, back included, is ignored until loading has finished or failed.
            if (mState == states.LOADING)
            {
                return;
            }
            else if (InputManager.CheckButtonDown(3, PlayerNum.One)
                || InputManager.CheckButtonDown(3, PlayerNum.Two)
                || InputManager.IsSystemButtonDown(10))
            {
                OnContinue();
                return;
            }
            // Left and right page between the global and the personal board.
            else if (InputManager.IsSystemNegativeButtonDown(0))
            {
                StatsController.GetInstance().PreviousScreen();
            }
            else if (InputManager.IsSystemButtonDown(0))
            {
                StatsController.GetInstance().NextScreen();
            }
        }

        private enum states
        {
            /// <summary>
            /// STARTUP is the default value of mState.
            /// </summary>
            STARTUP, FAILURE, LOADING, DISPLAY, EXIT
        };
    }
}
