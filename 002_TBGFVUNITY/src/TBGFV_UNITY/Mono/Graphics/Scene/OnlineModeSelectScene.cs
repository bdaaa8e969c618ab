/*
 * Online mode menu. Back input, OnBackClick and OnReturnToMenu all load the main menu.
 * RequestPrivateMatch clicks, clears MenuActive and subscribes privateMatchPlay to TransitionHook.
 * MenuTransitionOut runs that hook, then hides and clears mMenu. privateMatchPlay unsubscribes
 * itself and loads the private match invite scene, while GoOnline starts the story instead.
 */
using TBGFV.GameOverlays;
using TBGFV.DataModel;
using TBGFV_UNITY.Mono.MainMenu;
using TBGFV_UNITY.Mono.Serialized.InputWrapper;
using UnityEngine;
using AnimationEngine;
using Audio;

namespace TBGFV_UNITY.Mono.Graphics.Scene
{
	public partial class OnlineModeSelectScene : GameScene
	{
        private GameObject mMenu;
		private const float kRankDisplayTimeout = 15f;
		private GameObject mFirstSelected;

		private Animator mModeSelectMenu;
	
		private int mMenuActiveId, mMenuInId, mMenuOutId;

		private System.Action TransitionQueue;
		private System.Action TransitionHook;
		private float mTransitionCounter;

		private uint mMessageTaskID;

		private bool isFinished = false;

        private double mLadderRefreshTimer;
        private const double mLadderRefreshMinSeconds = 60, mLadderRefreshMaxSeconds = mLadderRefreshMinSeconds * 2;

        private GameObject mBackground;

        public OnlineModeSelectScene()
        {
           
        }

		void Awake()
		{
			mMenuActiveId = Animator.StringToHash("MenuActive");
			mMenuInId = Animator.StringToHash("MenuIn");
			// Unlike the main menu, the out state uses the "OnlineModeSelectMenuOut" animator
			// parameter.
			mMenuOutId = Animator.StringToHash("OnlineModeSelectMenuOut");

            // The first refresh delay is randomized between 60 and 120 seconds.
            mLadderRefreshTimer = mLadderRefreshMinSeconds + UnityEngine.Random.value * mLadderRefreshMinSeconds;
        }

		private void OnReturnToMenu()
        {
            LoadingScene.LoadScene(GameSceneManager, true, new GameScene[] { GetScene<MainMenuScene>() });
			SoundManager.Instance.PlaySound(
                Sounds.ButtonClick.ToString());
        }

		/// <summary>
		/// Deactivating only clears the animator bool; activating also shows the menu object if it
		/// is hidden.
		/// </summary>
		private void ButtonState(bool active)
		{
            if (active && !mMenu.activeSelf)
            {
                mMenu.SetActive(active);
            }

            mModeSelectMenu.SetBool(mMenuActiveId, active);
		}

		#region game state IO
		override public void HandleInput()
		{
			// Button 3 for either player, or system button 10, returns to the main menu.
			if ( InputManager.CheckButtonDown ( 3, PlayerNum.One )
				|| InputManager.CheckButtonDown ( 3, PlayerNum.Two )
                || InputManager.IsSystemButtonDown ( 10 ))
            {
				OnReturnToMenu();
				return;
			}
		}
		#endregion

		override public void Exit()
		{
            Destroy(mMenu);
            Destroy(mBackground);
            mBackground = null;
		}

		private void MenuTransitionIn()
		{
			if (TransitionQueue != null)
			{
				TransitionQueue();
			}
			mMenu.SetActive(true);
		}


		private void MenuTransitionOut()
		{
			if (TransitionHook != null)
			{
				TransitionHook();
			}
			mMenu.SetActive(false);
            // After the out transition, mMenu no longer refers to the menu object.
            mMenu = null;
        }

        private void GoOnline()
        {
            TransitionHook -= GoOnline;
            // The loading indicator is turned on before the story starts.
            GameSceneManager.SetLoadingIndicator = true;

            StoryController.GetInstance().StartStory();
       
        }

        private void publicMatchPlay()
        {
            // Only unsubscribes itself.
            TransitionHook -= publicMatchPlay;
        }

		public void RequestPrivateMatch()
		{
            SoundManager.Instance.PlaySound(
                Sounds.ButtonClick.ToString());
            this.ButtonState(false);
			TransitionHook += privateMatchPlay;
            
        }

         private void privateMatchPlay()
         {
            TransitionHook -= privateMatchPlay;
            LoadingScene.LoadScene(GameSceneManager, true, new GameScene[] { GetScene<PrivateMatchInviteScene>() });
            

        }

		private void OnBackClick()
        {
            LoadingScene.LoadScene(GameSceneManager, true, new GameScene[] { GetScene<MainMenuScene>().SetVisible(true) });
        }
    }
}
