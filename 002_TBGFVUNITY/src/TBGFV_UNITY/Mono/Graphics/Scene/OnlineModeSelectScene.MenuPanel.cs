using UnityEngine;
using UnityEngine.EventSystems;

namespace TBGFV_UNITY.Mono.Graphics.Scene
{
    public partial class OnlineModeSelectScene
    {
        /// <summary>
        /// Clones "OnlineModeSelectionUI" under the main canvas: the clone is the background and its
        /// "Menu" child the animated button panel.
        /// </summary>
        public override void Load()
        {
            mBackground = GameSceneManager.Loading.ClonePrefab(null, "OnlineModeSelectionUI");
            mBackground.transform.SetParent(GameSceneManager.MainCanvas.transform, false);
            mMenu = mBackground.transform.Find("Menu").gameObject;
            mModeSelectMenu = mMenu.GetComponent<Animator>();
            mFirstSelected = mMenu.transform.Find("PrivateMatch").gameObject;

            mFirstSelected.GetComponent<BButton>().onClick.AddListener(RequestPrivateMatch);
            mMenu.transform.Find("Back").GetComponent<BButton>().onClick.AddListener(OnBackClick);
        }

        /// <summary>
        /// As the main menu: the menu comes in once the scene is on, and goes out, running the queued
        /// action, on the update after a button turned it off.
        /// </summary>
        public override void MyUpdate(bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            bool wasEntering = GetState() == SceneState.TransitionOn;
            base.MyUpdate(otherScreenHasFocus, coveredByOtherScreen);

            if (wasEntering && IsIdle())
            {
                ButtonState(true);
                MenuTransitionIn();
                EventSystem.current.SetSelectedGameObject(mFirstSelected);
            }
            else if (TransitionHook != null && mMenu != null && !mModeSelectMenu.GetBool(mMenuActiveId))
            {
                MenuTransitionOut();
            }
        }
    }
}
