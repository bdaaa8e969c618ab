/*
 * Runs a match. Enter reorders the scene operator's player inputs so player one comes first,
 * starts the music, turns on the UI and scene roots, and has the engine sync players and create
 * the gameboards. Each frame, HandleInput writes held buttons into the per-player input states.
 * MyUpdate then advances the operator and syncs the gameboards again, but only while no other
 * screen covers this one. Pause can come from a pause button, a system button or the Steam overlay
 * callback registered in OnEnable. Exit tears down the HUD, music, session and UI roots, then
 * fades and resets the engine.
 */
using TBGFV_UNITY.Mono;
using System.Text;
using TBGFV.GameOverlays;
using TBGFV.GameEngine.Input;
using TBGFV.GameCharacters.Objects;
using TBGFV_UNITY.Mono.Animation;
using UnityEngine.UI;
using UnityEngine;
using TBGFV.GameObjects.Input;
using UnityEngine.EventSystems;
using TBGFV.GameObjects.Player;
using TBGFV.DataModel;
using TBGFV_UNITY.Mono.Serialized.InputWrapper;
using TBGFV_UNITY.Mono.GameOverlays;
using TBGFV_UNITY.Mono.Graphics.Notification;
using TBGFV_UNITY.Mono.GameObjects.GameBoard;
using TBGFV_UNITY.Mono.GameObjects;
using Steamworks;
using AnimationEngine;
using Audio;

namespace TBGFV_UNITY.Mono.Graphics.Scene
{
	public partial class GameplayScene : GameScene
	{

		/// <summary>
		/// Input IDs passed to InputManager. Shift and drop are read in both directions: the
		/// negative side of shift is left and the positive side is right, and the negative side of
		/// drop is shift down while the positive side confirms the drop.
		/// </summary>
		readonly int mIDShift = 5;
		readonly int mIDDrop = 6;
		readonly int mIDTurnLeft = 8;
		readonly int mIDTurnRight = 7;
		readonly int mIDUseMagic = 9;

		protected InputManager inputManager;

		/// <summary>
		/// Index 0 always holds player one's input, whichever slot the operator gave player one;
		/// see Enter.
		/// </summary>
		protected PlayerInputState[] playerInputStates;
		protected PlayerNum[] playerNums;

		private bool multiPlayer;
		/// <summary>
		/// HandleInput reads input only for the first playerCount players, and Enter sizes
		/// playerNums from it. It is 1 unless changed, so multiPlayer stays false.
		/// </summary>
		protected int playerCount = 1;
		Callback<GameOverlayActivated_t> k_Callback_GameOverlayActivated;


		public GameplayScene ()
		{
			inputManager = InputManager.Instance;
		}


		private void OnEnable()
		{
			// Kept in a field so the Steam callback registration stays referenced while the scene
			// lives.
			k_Callback_GameOverlayActivated = Callback<GameOverlayActivated_t>.Create(OnGameOverlayActivated);
       
		}

		void OnGameOverlayActivated(GameOverlayActivated_t pCallback) {
			
			// A non-zero flag means the overlay has just opened. Closing it triggers nothing, so
			// the pause screen stays up until the player resumes.
			if (pCallback.m_bActive != 0) {
				Pause ();
			}
		}


		override public void Enter()
		{
			Cursor.visible = false;

			int lP1ID = mSceneOperator.GetP1ID ();
			PlayerInputState[] lpInputs = mSceneOperator.GetPlayerInputs ();
			playerInputStates = new PlayerInputState[lpInputs.Length];
			// lP1ID must be 0 or 1, and the operator must supply at least two inputs. For example,
			// lP1ID = 1 puts inputs[1] in slot 0 and inputs[0] in slot 1.
			playerInputStates [0] = lpInputs [lP1ID];
			playerInputStates [1] = lpInputs [1 - lP1ID];

			playerNums = new PlayerNum[playerCount];
			for (int i = 0; i < playerCount; i++) {
				playerNums [i] = (PlayerNum)i;
			}

            MusicManager.Instance.Play(mSceneOperator.GetSongForPlayer()[1].GetMusicData().GetSong(),
                false, 1.0f);

            MusicManager.Instance.ClearCrossfade(1.0f);

            UiHelpers.ActiveParent.SetActive ( true );
			
			GameSceneManager.SceneRoot.SetActive ( true );



            // The players are synced to the active gameboards before the gameboards are created
            // from the same attributes.
            EngineManager.GetInstance().SyncPlayers(mActiveGameboards, mSceneOperator.GetPlayerAttributes());
            EngineManager.GetInstance().CreateGameboards(mSceneOperator.GetPlayerAttributes(), true);


            // A cutscene operator is stopped on entry.
            if (mSceneOperator.IsCutScene()) {
				mSceneOperator.Stop ();
			}

			multiPlayer = playerCount > 1;
        }

		override public void Exit()
        {
            if (HudPanel.GetInstance().IsVisible())
            {
                HudPanel.GetInstance().Hide();
            }

            Cursor.visible = true;
			MusicManager.Instance.Unload ();

            GameSession.GetInstance().Cleanup();

            // The UI parents are detached from their transforms before both are deactivated.
            UiHelpers.ActiveParent.transform.parent = null;
            UiHelpers.InactiveParent.transform.parent = null;
			UiHelpers.ActiveParent.SetActive ( false );
			GameSceneManager.SceneRoot.SetActive ( false );



            // Unity delays object destruction to the end of the frame, so the teardown lines below
            // still run.
            UnityEngine.Object.Destroy(this);

			GameSceneManager.GetFader ().TransitionAlpha (1f, 0f, 0.8f);
			GameSceneManager.GetFader ().TransitionColor (0f, 1f, 1f);
			EngineManager.GetInstance ().Setup ();
        }

		override public void HandleInput()
		{
			for(int i=0;i<playerCount;i++)
			{
				PlayerNum lNum = playerNums[i];
				PlayerInputState lState = playerInputStates[i];

				lState.shiftLeft = inputManager.IsNegativeButtonHeld(mIDShift, lNum);
				lState.shiftRight = inputManager.IsButtonHeld(mIDShift, lNum);
				lState.shiftDown = inputManager.IsNegativeButtonHeld(mIDDrop, lNum);
				lState.turnLeft = inputManager.IsButtonHeld(mIDTurnLeft, lNum);
				lState.turnRight = inputManager.IsButtonHeld(mIDTurnRight, lNum);
				lState.useMagic = inputManager.IsButtonHeld(mIDUseMagic, lNum);

				lState.confirmDrop = inputManager.IsButtonHeld(mIDDrop, lNum);
			}

			// Button 4 pauses for player one, and for player two only in multiplayer; system
			// button 12 pauses for anyone.
			if (InputManager.CheckButtonDown ( 4, PlayerNum.One )
				|| this.multiPlayer && InputManager.CheckButtonDown ( 4, PlayerNum.Two )
                || InputManager.IsSystemButtonDown ( 12 ))
            {
                Pause();
            }
		}

        private void Pause()
        {
            // Pausing is refused during cutscenes and while the scene is still transitioning, that
            // is, not idle.
            if(mSceneOperator.IsCutScene())
            {
                return;
            }

			if(!this.IsIdle())
			{
				return;
			}

			GamePauseScreen lPauseScreen = GetScene<GamePauseScreen> ();
			GameSceneManager.AddScene ( lPauseScreen );
        }

		public override void MyUpdate(bool otherScreenHasFocus, bool coveredByOtherScreen)
		{
			base.MyUpdate(otherScreenHasFocus, coveredByOtherScreen);

            // The operator's state is pushed to the scene manager every frame, even when the scene
            // is covered.
            GameSceneManager.UpdateState (mSceneOperator.GetState ());

			// When covered, for example by the pause screen, the operator is not updated, so the
			// match is frozen.
			if (coveredByOtherScreen)
			{
				return;
			}

			mSceneOperator.Update(Time.deltaTime);

			// A terminating scene skips the board sync, since Exit is about to tear the boards
			// down.
			if (GetState() == SceneState.TERMINATING)
			{
				return;
			}
            EngineManager.GetInstance().SyncPlayers(mActiveGameboards, mSceneOperator.GetPlayerAttributes());
        }

		public override string ToString()
		{
			// Debug dump: the type name, the fader state, a separator, then the operator's own
			// text.
			StringBuilder lBuilder = new StringBuilder (20);
			lBuilder.AppendLine (GetType ().Name);
			lBuilder.AppendLine ("Transition: "+GetFader().GetState());
			lBuilder.AppendLine ("------------");
			lBuilder.AppendLine (mSceneOperator.ToString());
			
			return lBuilder.ToString ();
		}
	}
}
