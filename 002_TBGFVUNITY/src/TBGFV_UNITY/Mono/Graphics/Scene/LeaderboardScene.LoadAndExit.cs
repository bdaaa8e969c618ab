using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TBGFV_UNITY.Mono.Graphics.Scene
{
    public partial class LeaderboardScene
    {
        /// <summary>
        /// Clones "LeaderboardUI" under the main canvas with this board's title, wires its retry and
        /// back-navigation buttons, shows the return hint and starts waiting for the board.
        /// </summary>
        public override void Load()
        {
            mLadderWindow = GameSceneManager.Loading.ClonePrefab(null, "LeaderboardUI");
            mLadderWindow.transform.SetParent(GameSceneManager.MainCanvas.transform, false);
            Transform ui = mLadderWindow.transform;

            ui.Find("Title").GetComponent<Text>().text = GetTitle();
            mDefaultText = ui.Find("DefaultText").gameObject;
            mBackNavText = ui.Find("BackNavText").gameObject;
            mBackNav = ui.Find("BackNav").gameObject;
            mBackNav.GetComponent<BButton>().onClick.AddListener(OnBackClicked);
            mRetryButton = ui.Find("Retry").gameObject;
            mRetryButton.GetComponent<BButton>().onClick.AddListener(OnRetry);
            mRetryButton.SetActive(false);
            EventSystem.current.SetSelectedGameObject(mBackNav);

            GameSceneManager.HintOverlay.SetText(ReturnHint);
            GameSceneManager.HintOverlay.SetVisible(true);
            mState = states.LOADING;
        }

        /// <summary>
        /// Back to STARTUP, which shows nothing: the scene is removed within its last MyUpdate, and
        /// Exit destroys what the other states show.
        /// </summary>
        public override void OnExit()
        {
            mState = states.STARTUP;
        }
    }
}
