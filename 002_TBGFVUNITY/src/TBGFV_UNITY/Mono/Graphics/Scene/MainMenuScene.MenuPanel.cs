using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace TBGFV_UNITY.Mono.Graphics.Scene
{
    public partial class MainMenuScene
    {
        /// <summary>
        /// Clones "MainMenuUI" under the main canvas: the clone is the background and its "Menu"
        /// child the animated button panel, whose buttons are wired by name.
        /// </summary>
        public override void Load()
        {
            mBackground = GameSceneManager.Loading.ClonePrefab(null, "MainMenuUI");
            mBackground.transform.SetParent(GameSceneManager.MainCanvas.transform, false);
            mMenu = mBackground.transform.Find("Menu").gameObject;
            mFader = mMenu.GetComponent<Animator>();
            mControls = new List<BButton>(mMenu.GetComponentsInChildren<BButton>());
            mFirstSelected = mControls[0].gameObject;

            Wire("Story", RequestStory);
            Wire("Versus", RequestVersus);
            Wire("Online", () => QueueMenuIn(OpenOnline));
            Wire("Ladder", OnLadderClick);
            Wire("Options", RequestOptions);
            Wire("Feedback", OpenFeedbackForm);
            Wire("Discord", OpenDiscord);
            Wire("Dismiss", RequestDismiss);
            Wire("Quit", Quit);
        }

        private void Wire(string button, UnityAction onClick)
        {
            mMenu.transform.Find(button).GetComponent<BButton>().onClick.AddListener(onClick);
        }

        /// <summary>
        /// The menu's animations take no time here: the menu comes in once the scene is on, and goes
        /// out, running the queued actions, on the update after a button turned it off.
        /// </summary>
        public override void MyUpdate(bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            bool wasEntering = GetState() == SceneState.TransitionOn;
            base.MyUpdate(otherScreenHasFocus, coveredByOtherScreen);

            if (wasEntering && IsIdle())
            {
                ButtonState(true);
                MenuTransitionIn();
                SetSelection();
            }
            else if (TransitionHook != null && !mFader.GetBool(mMenuActiveId))
            {
                MenuTransitionOut();
            }
        }
    }
}
