/*
 * Runs a character select screen laid out as a grid of 4 columns and 2 rows of buttons, for one or
 * two players. Configure sets the mode, turn order, menu flag and selection callback before the
 * scene runs, and Start then allocates every per-grid array and places the two cursors at opposite
 * corner cells. Each frame MyUpdate drives fades and panel slides from the base transition values,
 * counts down the menu time limit and can start demo mode. Mouse hovering, handled in
 * UpdateMouseCursorCoordinates, moves the cursor of whichever player has not yet chosen, and a
 * completed click presses that cell's button. The SelectName methods pass a character name and
 * mSelectingPlayer to the callback, and hide the root object when the callback accepts the choice.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TBGFV.DataModel;
using TBGFV.GameCharacters;
using TBGFV_UNITY.Mono.Serialized.InputWrapper;
using AnimationEngine;
using App.TextLabels;
using App.WrappedText;
using Audio;

namespace TBGFV_UNITY.Mono.Graphics.Scene
{
  public partial class CharacterSelectScene : GameScene
  {
    /// <summary>
    /// This CharacterSelectScene allows the player to select/change their character .
    /// </summary>

    private const float TIME_LIMIT = 31f;
    /// <summary>
    /// Panel slide constants: a slide timer drains from 1 to 0 in WINDOW_SLIDE_TIME seconds, and
    /// offsets scale WINDOW_SLIDE_DISTANCE by that timer over TRANSITION_HALF, so a full timer
    /// gives 1000 / 0.5 = 2000 units.
    /// </summary>
    private const float WINDOW_SLIDE_TIME = 0.2f;
    private const float WINDOW_SLIDE_DISTANCE = 1000f;
    private const float TRANSITION_HALF = 0.5f;
    //--All seconds
    private const float FADE_IN_TIME = 0.2f;
    /// <summary>
    /// Player windows fade in over 0.2 s and out over 0.4 s, because UpdatePlayerWindowFades steps
    /// their 0..1 timers by deltaTime divided by these values.
    /// </summary>
    private const float FADE_OUT_TIME = 0.4f;
    public readonly int StartIndex;
    public readonly int EndIndex;
    /// <summary>
    /// Set to 4 and 2 by the constructor; the per-grid arrays built in Start are indexed
    /// [row][column] with these sizes.
    /// </summary>
    public readonly int Columns;
    public readonly int Rows;
    private GameObject mGameObject;
    private GameObject mPlayerWindows;
    private CanvasGroup mCanvasGroup;
    private CanvasGroup mPlayersWindowsCanvasGroup;
    /// <summary>
    /// Index 0 is player one and 1 is player two; Unload destroys each entry and
    /// SetPlayerWindowAlpha reads the same index, so both slots must be filled by then.
    /// </summary>
    private readonly BlankWindowController[] mPlayerBlankWindows = new BlankWindowController[2];
    /// <summary>
    /// While true, UpdatePlayerWindowFades raises that player's window timer toward 1; while false
    /// it lowers it toward 0.
    /// </summary>
    private bool PlayerOneScreenHasFocus;
    private bool PlayerTwoScreenHasFocus;
    /// <summary>
    /// Per-player window fade level, clamped to 0..1 and applied as alpha to the window and its
    /// contents.
    /// </summary>
    private float PlayerOnewindowsizingtimer;
    private float PlayerTwowindowsizingtimer;
    // PlayerOne and PlayerTwo's window position and size //
    private readonly Vector2[] mWindowPosition =
    {
      new Vector2(450f, 500f), // TOP Left //
      new Vector2(1470f, 500f)
    }; // 2nd Player
    private Vector2 mWindowSize = new Vector2(-360f, -350f); // Window Size for both players
    private CharacterSelectDelegate func;

    private int mStage = 1; // mStage is player amount(1 or 2).
    /// <summary>
    /// 0 or 1: which player the timeout auto-select serves, and in single-player mode which panel
    /// slides in with the scene transition.
    /// </summary>
    private int TurnOrder;
    private bool IsInMenu;
    private InputManager inputManager;
    /// <summary>
    /// Grid buttons indexed [row][column]; both players' cursor points index this same grid.
    /// </summary>
    private BButton[][] mPlayer1Selection;
    /// <summary>
    /// Player index (0 or 1) passed to the select callback; it is set right before a button press
    /// so the SelectName methods know who chose.
    /// </summary>
    private int mSelectingPlayer;
    /// <summary>
    /// Seconds spent in menu mode, compared against TIME_LIMIT in MyUpdate.
    /// </summary>
    private float mElapsedTime;
    private Vector2 mPlayerOneStartPosition;
    private Vector2 mPlayerTwoStartPosition;
    /// <summary>
    /// Per-player slide progress, 1 at the start of a slide and drained to 0 by UpdatePanelSlide.
    /// </summary>
    private float mPlayerOneSlideTimer;
    private float mPlayerTwoSlideTimer;
    private SpriteRenderer mBackgroundSpinner;
    private readonly Vector2 IconWindowSize = new Vector2(0.25f, 0.25f);
    /// <summary>
    /// Four positions, each 30 less in x and 75 more in y than the one before.
    /// </summary>
    private Vector2[] FirstWindowIconPositions =
    {
      new Vector2(440f, 745f),
      new Vector2(410f, 820f),
      new Vector2(380f, 895f),
      new Vector2(350f, 970f)
    };
    private Image mPlayerOneCursor;
    /// <summary>
    /// Current cursor cell; Point is a struct, so assigning it copies the value.
    /// </summary>
    private Point mPlayer1Point;
    private bool mPlayerOneJoined;
    private bool mPlayerOneCancelled;
    private bool PlayerOneHasSelected;
    private PlayerNum mActivePlayerNum;
    private Image mPlayerTwoCursor;
    private Point mPlayer2Point;
    private bool mPlayerTwoJoined;
    private bool mPlayerTwoCancelled;
    private bool PlayerTwoHasSelected;
    /// <summary>
    /// Reused for every mouse raycast, so no new pointer data is allocated each frame.
    /// </summary>
    private PointerEventData mMouseCursorRaycaster;
    private List<RaycastResult> mMouseCursorRaycasterResults;
    /// <summary>
    /// (-1, -1) matches no grid cell, so a release counts as a click only after a press was
    /// recorded over a cell.
    /// </summary>
    private Point mPressedPoint = new CharacterSelectScene.Point(-1, -1);
    /// <summary>
    /// Seconds accumulated while demo mode is enabled.
    /// </summary>
    private double mIdleTimer;
    private bool mHasStartedDemo;
    /// <summary>
    /// Idle time before the demo starts, drawn once in Awake between GAME_RESULTS_MIN_TIME_CAP and
    /// GAME_RESULTS_MAX_TIME_CAP.
    /// </summary>
    private double mGameResultsRandomCapTime;
    private const double GAME_RESULTS_MIN_TIME_CAP = 180d;
    private const double GAME_RESULTS_MAX_TIME_CAP = 240d;


    /// <summary>
    /// Only the grid size is fixed here; everything else waits for Configure and Start.
    /// </summary>
    public CharacterSelectScene()
    {
      Columns = 4;
      Rows = 2;
    }

    /// <summary>
    /// Returns this for chaining and should run before the scene updates: aGameMode becomes mStage,
    /// which gates the system-button fallbacks and the panel slide; TurnOrder picks the timeout
    /// target; and without a delegate no selection reaches the caller.
    /// </summary>
    public CharacterSelectScene Configure(int aGameMode, int aTurnOrder, bool isInMenu, CharacterSelectDelegate aCharacterSelectDelegate)
    {
      mStage = aGameMode;
      TurnOrder = aTurnOrder;
      this.IsInMenu = isInMenu;
      this.func = aCharacterSelectDelegate;
      return this;
    }

    void Awake()
    {
      // Starts at the current mouse position, so the first UpdateMouseCursorCoordinates call sees
      // no movement unless a mouse button is in use.
      mMouseCursorRaycaster = new PointerEventData(EventSystem.current) { pointerId = -1, position = Input.mousePosition };
      mMouseCursorRaycasterResults = new List<RaycastResult>();
      // Random.value lies in 0..1, so the cap is 180 to 240 seconds; a value of 0.5 gives 180 +
      // 0.5 * 60 = 210.
      mGameResultsRandomCapTime = GAME_RESULTS_MIN_TIME_CAP + UnityEngine.Random.value * (GAME_RESULTS_MAX_TIME_CAP - GAME_RESULTS_MIN_TIME_CAP);
    }

    // Use this for initialization
    void Start()
    {
      // The scene fades in and out over one second each.
      base.SetTransitionOnTime(1f);
      base.SetTransitionOffTime(1f);

      // Every grid array below is 2 rows by 4 columns, matching Rows and Columns;
      // UpdateTransitions and SetPlayerWindowAlpha loop over these lengths.
      mPlayer1Selection = new BButton[2][];

      mPlayer1Selection[0] = new BButton[4];
      mPlayer1Selection[1] = new BButton[4];

      mCharIconShadows = new PortraitController[2][];

      mCharIconShadows[0] = new PortraitController[4];
      mCharIconShadows[1] = new PortraitController[4];

      mCharIcons = new PortraitController[2][];

      mCharIcons[0] = new PortraitController[4];
      mCharIcons[1] = new PortraitController[4];

      mCharIconHovers = new PortraitController[2][];

      mCharIconHovers[0] = new PortraitController[4];
      mCharIconHovers[1] = new PortraitController[4];

      mCharNameLabels = new TextLabel[2][];

      mCharNameLabels[0] = new TextLabel[4];
      mCharNameLabels[1] = new TextLabel[4];

      mPlayerCharNameLabels = new TextLabel[2][];

      mPlayerCharNameLabels[0] = new TextLabel[4];
      mPlayerCharNameLabels[1] = new TextLabel[4];

      mPlayerPortraits = new PortraitController[2][];

      mPlayerPortraits[0] = new PortraitController[4];
      mPlayerPortraits[1] = new PortraitController[4];

      mPlayerPortraitShadows = new PortraitController[2][];

      mPlayerPortraitShadows[0] = new PortraitController[4];
      mPlayerPortraitShadows[1] = new PortraitController[4];

      mPlayerCharDescriptions = new WrappedTextLabel[2][];

      mPlayerCharDescriptions[0] = new WrappedTextLabel[4];
      mPlayerCharDescriptions[1] = new WrappedTextLabel[4];
      inputManager = InputManager.Instance;
      // Point takes column first, so player one starts at column 0, row 0 and player two at the
      // opposite corner, column 3, row 1.
      mPlayer1Point = new CharacterSelectScene.Point(0, 0);
      mPlayer2Point = new CharacterSelectScene.Point(3, 1);
    }

    public override void Unload()
    {
      // Tears down every object this scene holds and hides the shared title bar that MyUpdate
      // keeps updating.
      Destroy(mGameObject);
      this.GameSceneManager.TitleBar().SetVisible(false);
      for (int i = 0; i < this.mPlayerBlankWindows.Length; i++)
      {
        Destroy(this.mPlayerBlankWindows[i].gameObject);
      }
      Destroy(mPlayerWindows);
    }

    private void BackCallback()
    {
      // Hides the HUD only if it is shown, then plays the cancel cue and loads the main menu
      // through the loading scene.
      if (HudPanel.GetInstance().IsVisible())
      {
        HudPanel.GetInstance().Hide();
      }
      SoundManager.Instance.PlaySound(TBGFV.DataModel.Sounds.Cancel.ToString());
      LoadingScene.LoadScene(this.GameSceneManager, true, new GameScene[]
						     { GameScene.GetScene<MainMenuScene>() });
    }

    private void OnButtonPressed(BButton btn)
    {
      SoundManager.Instance.PlaySound(TBGFV.DataModel.Sounds.Cancel.ToString());
      btn.Press();
    }

    /** 
     * Check whether the point is selectable
     * i.e. Not the disabled slot (column = 1, row = 0)
    */
    private bool IsValidPoint(Point candidate)
    {
      // Example: Point(1,0) returns false, while every other cell, such as (0,0) or (1,1), returns
      // true.
      return !(candidate.Column == 1 && candidate.Row == 0);
    }

    /**
     * Check whether its Player 1's button press indicated to the game that they wanted to select a character
     * mStage == 1 checks whether it is a single game mode: 1 Player Against CPU.
    */
    private bool IsSubmitSelectButtonPressed(int char_index)
    {
      // char_index goes unchanged to both checks; outside single-player mode only player one's
      // mapped button counts.
      return InputManager.CheckButtonHeld(char_index, PlayerNum.One) || (mStage == 1 && InputManager.IsSystemButtonHeld(char_index));
    }

    /**
     * Check whether its Player 1's button press indicated to the game that they wanted to cancel/go back 
     * mStage == 1 checks whether it is a single game mode: 1 Player Against CPU.
    */
    private bool IsSubmitCancelButtonPressed(int char_index)
    {
      return InputManager.CheckNegativeButtonHeld(char_index, PlayerNum.One) || (mStage == 1 && InputManager.IsSystemNegativeButtonHeld(char_index));
    }

    /// <summary>
    /// Does nothing when the pointer has not moved and the left button is neither held nor just
    /// released; a held or released button still re-runs the raycast, so HoverCharacter can finish
    /// a click.
    /// </summary>
    private void UpdateMouseCursorCoordinates()
    {
      // Update the MouseCursorRaycaster's coordinates with that of the mouse pointer.
      if (mMouseCursorRaycaster.position == (Vector2)Input.mousePosition &&
				  !Input.GetMouseButton(0) &&
				  !Input.GetMouseButtonUp(0))
			{
				return;
			}

      mMouseCursorRaycaster.position = Input.mousePosition;

      // Clears the UI selection so a keyboard or controller highlight does not linger once the
      // mouse is in use.
      EventSystem.current.SetSelectedGameObject(null);

      // 'Raycast' to figure out which UI element is under the mouse cursor.
      EventSystem.current.RaycastAll(mMouseCursorRaycaster, mMouseCursorRaycasterResults);

      // The scan stops at the first hit that is not a MainImage, so only portrait images at the
      // front of the results can set the hover.
      for (var i = 0; i < mMouseCursorRaycasterResults.Count; i++)
      {
        GameObject result = mMouseCursorRaycasterResults[i].gameObject;

        if (result.name != "MainImage")
        {
          break;
        }

				// When Hovering over any of the character names, hover the character at its row and column
				var foundCharacter = false;
				// The cell is identified by the image's parent object name, and names map to (row,
				// column) of the grid, e.g. "jack" to row 1, column 2.
				string characterName = result.transform.parent.gameObject.name;

				switch (characterName)
				{
					case "tsubaki":
						HoverCharacter(0, 0);
						foundCharacter = true;
						break;
					case "leon":
						foundCharacter = true;
						break;
					case "luna":
						HoverCharacter(0, 2);
						foundCharacter = true;
						break;
					case "peng":
						HoverCharacter(0, 3);
						foundCharacter = true;
						break;
					case "joseph":
						HoverCharacter(1, 0);
						foundCharacter = true;
						break;
					case "harland":
						HoverCharacter(1, 1);
						foundCharacter = true;
						break;
					case "jack":
						HoverCharacter(1, 2);
						foundCharacter = true;
						break;
					case "rafael":
						HoverCharacter(1, 3);
						foundCharacter = true;
						break;
				}
				// Stop after the first matched portrait so hits further down the list cannot
				// override it.
				if (foundCharacter)
				{
					break;
				}
      }

      // Do not retain the last known RaycastAll results.
      mMouseCursorRaycasterResults.Clear();
    }

		/**
     * Method to set the display for when a player is hovering over a character icon
     * Row and Column for character icons are parameters.
		*/
		private void HoverCharacter(int row, int column)
		{
			// Mouse input belongs to player one until they have chosen, then to player two.
			if (!PlayerOneHasSelected)
			{
				// If the player is hovering over a different character, change to the new character icon
				if (!mPlayer1Point.MatchesCoordinates(column, row))
				{
					mPlayer1Point.Column = column;
					mPlayer1Point.Row = row;
          // Called only when the cell changes, so resting the mouse on one cell does not replay
          // the animation every frame.
          AnimateCharacterSelect();
        }
				// While the mouse button is held down, the hovered point is stored
				// When the mouse button is released over the same point, that character is selected

				if (Input.GetMouseButton(0))
				{
					// Point is a struct, so this stores a copy; later cursor moves do not change
					// the recorded press.
					mPressedPoint = mPlayer1Point;
				}
				else if (Input.GetMouseButtonUp(0) && mPlayer1Point.MatchesPoint(mPressedPoint))
				{
          // Set before the press so the SelectName callback reports player one (0).
          mSelectingPlayer = 0;
          // Indexed [row][column]; e.g. row 1, column 2 is the third button of the second row.
          BButton charBtn = mPlayer1Selection[mPlayer1Point.Row][mPlayer1Point.Column];
          OnButtonPressed(charBtn);
        }
			}
			else if (!PlayerTwoHasSelected)
			{
				// Player two's cursor follows the same hover and press-release rules once player
				// one has chosen.
				if (!mPlayer2Point.MatchesCoordinates(column, row))
				{
					mPlayer2Point.Column = column;
					mPlayer2Point.Row = row;
					AnimatePlayer2CharacterSelect();
				}

				if (Input.GetMouseButton(0))
				{
					mPressedPoint = mPlayer2Point;
				}
				else if (Input.GetMouseButtonUp(0) && mPlayer2Point.MatchesPoint(mPressedPoint))
				{
          // Set before the press so the callback reports player two (1).
          mSelectingPlayer = 1;
          BButton charBtn = mPlayer1Selection[mPlayer2Point.Row][mPlayer2Point.Column];
          OnButtonPressed(charBtn);
        }
			}
		}

    public void SelectNameTwo()
    {
      // With no delegate set, nothing happens and neither flag changes.
      if (func != null)
      {
        string characterName = CharacterName.EvilEmperor.ToString();
        // The delegate receives the character name and the player index, and returns whether the
        // choice was accepted.
        bool characterSelected = func(characterName, mSelectingPlayer);
        // Both flags are rewritten from mSelectingPlayer, so exactly one is true afterwards,
        // whether or not the choice was accepted.
        PlayerOneHasSelected = mSelectingPlayer == 0;
        PlayerTwoHasSelected = mSelectingPlayer == 1;
        if (characterSelected)
        {
          // The root object is hidden only after an accepted choice.
          mGameObject.SetActive(false);
        }
      }

    }

    public void CheckDelegateAvailable()
    {
      if (func != null)
      {
        return;
      }
    }
		/// <summary>
		/// Same flow as SelectNameTwo, with the Doubt name.
		/// </summary>
		public void SelectNameFour()
		{
			if (func != null)
			{
				string characterName = CharacterName.Doubt.ToString();
				bool characterSelected = func(characterName, mSelectingPlayer);
				PlayerOneHasSelected = mSelectingPlayer == 0;
				PlayerTwoHasSelected = mSelectingPlayer == 1;
				if (characterSelected)
				{
					mGameObject.SetActive(false);
				}
			}
		}

		/// <summary>
		/// Same flow as SelectNameTwo, with the GeminiBlack name.
		/// </summary>
		public void SelectNameThree()
		{
			if (func != null)
			{
				string characterName = CharacterName.GeminiBlack.ToString();
        bool characterSelected = func(characterName, mSelectingPlayer);
				PlayerOneHasSelected = mSelectingPlayer == 0;
				PlayerTwoHasSelected = mSelectingPlayer == 1;
				if (characterSelected)
				{
					mGameObject.SetActive(false);
				}
			}
		}

		/// <summary>
		/// Same flow as SelectNameTwo, with the Bartley name.
		/// </summary>
		public void SelectNameEight()
		{
			if (func != null)
			{
				string characterName = CharacterName.Bartley.ToString();
				bool characterSelected = func(characterName, mSelectingPlayer);
				PlayerOneHasSelected = mSelectingPlayer == 0;
				PlayerTwoHasSelected = mSelectingPlayer == 1;
				if (characterSelected)
				{
					mGameObject.SetActive(false);
				}
			}
		}
		
    /// <summary>
    /// Same flow as SelectNameTwo, with the Roulette name.
    /// </summary>
    public void SelectNameSix()
		{
			if (func != null)
			{
				string characterName = CharacterName.Roulette.ToString();
				bool characterSelected = func(characterName, mSelectingPlayer);
				PlayerOneHasSelected = mSelectingPlayer == 0;
				PlayerTwoHasSelected = mSelectingPlayer == 1;
				if (characterSelected)
				{
					mGameObject.SetActive(false);
				}
			}
		}

    /// <summary>
    /// Same flow as SelectNameTwo, with the Masquerade name.
    /// </summary>
    public void SelectNameSeven()
		{
			if (func != null)
			{
				string characterName = CharacterName.Masquerade.ToString();
				bool characterSelected = func(characterName, mSelectingPlayer);
				PlayerOneHasSelected = mSelectingPlayer == 0;
				PlayerTwoHasSelected = mSelectingPlayer == 1;
				if (characterSelected)
				{
					mGameObject.SetActive(false);
				}
			}
		}

		/// <summary>
		/// Same flow as SelectNameTwo, with the Joaquin name.
		/// </summary>
		public void SelectNameNine()
		{
			if (func != null)
			{
        string characterName = CharacterName.Joaquin.ToString();
        bool characterSelected = func(characterName, mSelectingPlayer);
				PlayerOneHasSelected = mSelectingPlayer == 0;
				PlayerTwoHasSelected = mSelectingPlayer == 1;
				if (characterSelected)
				{
					mGameObject.SetActive(false);
				}
			}
		}

    /// <summary>
    /// Per-frame driver: the base update and title bar come first, then the demo idle check and
    /// transitions, and only when not covered the countdown and the spinner and cursor rotation.
    /// </summary>
    public override void MyUpdate(bool otherScreenHasFocus, bool coveredByOtherScreen)
    {
      base.MyUpdate(otherScreenHasFocus, coveredByOtherScreen);
      this.GameSceneManager.TitleBar().MyUpdate();
      if (PathConfig.DemoModeEnabled)
      {
        // The idle timer grows only while demo mode is on; the demo starts outside menu mode, when
        // the scene is active and the timer reaches the random cap.
        mIdleTimer += Time.deltaTime;
        if (!IsInMenu && mIdleTimer >= mGameResultsRandomCapTime && !mHasStartedDemo && GetState() == SceneState.Active)
        {
          GameSession.GetInstance().StartDemo(true);
          // Keeps later frames from starting the demo again.
          mHasStartedDemo = true;
        }
      }
      // Runs before the covered check, so fades and slides keep advancing while another screen is
      // on top.
      UpdateTransitions();
      if (coveredByOtherScreen)
      {
        return;
      }
      if (IsInMenu)
      {
        mElapsedTime += Time.deltaTime;
        // Example: at 0.4 s elapsed, remaining is 30.6 and the label shows 30; at 31 s it shows 0
        // and the auto-select below applies.
        float remaining = TIME_LIMIT - mElapsedTime;
        if (remaining > 0f)
        {
          mTimeLimitText.SetText(((int)remaining).ToString());
        }
        else
        {
          mTimeLimitText.SetText("0");
          // the time is up: select the hovered character for the player whose turn it is
          if (TurnOrder == 0 && !PlayerOneHasSelected)
          {
            // Setting the flag before pressing keeps later frames, which still land in this
            // branch, from pressing again.
            PlayerOneHasSelected = true;
            mSelectingPlayer = 0;
            BButton charBtn = mPlayer1Selection[mPlayer1Point.Row][mPlayer1Point.Column];
            charBtn.Press();
            SoundManager.Instance.PlaySound(TBGFV.DataModel.Sounds.Cancel.ToString());
          }
          else if (TurnOrder == 1 && !PlayerTwoHasSelected)
          {
            PlayerTwoHasSelected = true;
            mSelectingPlayer = 1;
            BButton charBtn = mPlayer1Selection[mPlayer2Point.Row][mPlayer2Point.Column];
            charBtn.Press();
            SoundManager.Instance.PlaySound(TBGFV.DataModel.Sounds.Cancel.ToString());
          }
        }
      }
      // Rotation is in degrees per second: the spinner turns 1, and each cursor turns 40 in
      // opposite directions, only while its player has not chosen and the cursor is active.
      mBackgroundSpinner.transform.Rotate(new Vector3(0f, 0f, 1f * Time.deltaTime));
      if (!PlayerOneHasSelected && mPlayerOneCursor.gameObject.activeSelf)
      {
        mPlayerOneCursor.transform.Rotate(new Vector3(0f, 0f, 40f * Time.deltaTime));
      }
      if (!PlayerTwoHasSelected && mPlayerTwoCursor.gameObject.activeSelf)
      {
        mPlayerTwoCursor.transform.Rotate(new Vector3(0f, 0f, -40f * Time.deltaTime));
      }
    }

    private void UpdateTransitions()
    {
      UpdatePanelSlide();
      UpdatePlayerWindowFades();
      // The title slides by GetTransitionPosition() * 500 (0.5 gives 250), and the other elements
      // take the transition alpha.
      mTitle.SetPosition(new Vector2(0f, GetTransitionPosition() * 500f), false);
      mTitle.SetAlpha(GetTransitionAlpha());
      SpriteFader.SetAlpha(mBackgroundSpinner, GetTransitionAlpha());
      for (int i = 0; i < mCharIcons.Length; i++)
      {
        for (int j = 0; j < mCharIcons[i].Length; j++)
        {
          mCharIcons[i][j].SetAlpha(GetTransitionAlpha());
          mCharIconShadows[i][j].SetAlpha(GetTransitionAlpha());
          mCharIconHovers[i][j].SetAlpha(GetTransitionAlpha());
          mCharNameLabels[i][j].SetAlpha(GetTransitionAlpha());
        }
      }
      mPlayerOneLabel.SetAlpha(GetTransitionAlpha());
      mPlayerTwoLabel.SetAlpha(GetTransitionAlpha());
      mPlayerOneCursorLabel.SetAlpha(GetTransitionAlpha());
      mPlayerTwoCursorLabel.SetAlpha(GetTransitionAlpha());
      mInstructionsLabel.SetAlpha(GetTransitionAlpha());
      mBackLabel.SetAlpha(GetTransitionAlpha());
      this.GameSceneManager.TitleBar().SetAlpha(GetTransitionAlpha());
      mCanvasGroup.alpha = GetTransitionAlpha();
      // The players' window group is faded only when it exists.
      if (mPlayersWindowsCanvasGroup != null)
      {
        mPlayersWindowsCanvasGroup.alpha = GetTransitionAlpha();
      }
    }

    private void UpdatePanelSlide()
    {
      // At 60 fps deltaTime is about 0.0167, so each timer drops about 0.083 per frame and a full
      // slide from 1 ends in 0.2 s.
      float step = Time.deltaTime / WINDOW_SLIDE_TIME;
      mPlayerOneSlideTimer -= step;
      mPlayerTwoSlideTimer -= step;
      if (mPlayerOneSlideTimer < 0f)
      {
        mPlayerOneSlideTimer = 0f;
      }
      if (mPlayerTwoSlideTimer < 0f)
      {
        mPlayerTwoSlideTimer = 0f;
      }
      // Panels fade in as their slide timers drain; a timer of 0.25 gives alpha 0.75.
      mPlayerOnePanel.SetAlpha(1f - mPlayerOneSlideTimer);
      mPlayerTwoPanel.SetAlpha(1f - mPlayerTwoSlideTimer);
      float playerOneOffset = 0f;
      float playerTwoOffset = 0f;
      // In the first half of the scene transition this alpha overrides the slide fade: transition
      // 0.25 gives panel alpha 0.5, remaining 0.5, and with a drained slide timer an offset of
      // 1000 * (0.5 / 2) / 0.5 = 500.
      if (GetTransitionAlpha() < TRANSITION_HALF)
      {
        float alpha = GetTransitionAlpha() / TRANSITION_HALF;
        mPlayerOnePanel.SetAlpha(alpha);
        mPlayerTwoPanel.SetAlpha(alpha);
        float remaining = (TRANSITION_HALF - GetTransitionAlpha()) / TRANSITION_HALF;
        float playerOneRemaining = remaining;
        float playerTwoRemaining = remaining;
        // In single-player mode only the active player's panel is pushed by the transition; the
        // other moves only by its own slide timer.
        if (mStage == 1)
        {
          if (TurnOrder == 0)
          {
            playerTwoRemaining = 0f;
          }
          else
          {
            playerOneRemaining = 0f;
          }
        }
        playerOneOffset = WINDOW_SLIDE_DISTANCE * ((mPlayerOneSlideTimer + playerOneRemaining) / 2f) / TRANSITION_HALF;
        playerTwoOffset = WINDOW_SLIDE_DISTANCE * ((mPlayerTwoSlideTimer + playerTwoRemaining) / 2f) / TRANSITION_HALF;
      }
      else if (GetTransitionAlpha() == 1f)
      {
        // At exactly full transition only the slide timers move the panels; between half and full
        // transition both offsets stay 0.
        playerOneOffset = WINDOW_SLIDE_DISTANCE * mPlayerOneSlideTimer / TRANSITION_HALF;
        playerTwoOffset = WINDOW_SLIDE_DISTANCE * mPlayerTwoSlideTimer / TRANSITION_HALF;
      }
      // Player one's panel moves by negative x and positive y, and player two's by positive x and
      // positive y.
      mPlayerOnePanel.SetPosition(new Vector2(-1f * playerOneOffset, playerOneOffset), false);
      mPlayerTwoPanel.SetPosition(new Vector2(playerTwoOffset, playerTwoOffset), false);
    }

    private void UpdatePlayerWindowFades()
    {
      // Each window timer rises by deltaTime / 0.2 while its player has focus and falls by
      // deltaTime / 0.4 otherwise, so a full fade in takes 0.2 s and a full fade out 0.4 s.
      float step = 0f;
      if (PlayerOneScreenHasFocus)
      {
        step = Time.deltaTime / FADE_IN_TIME;
      }
      else
      {
        step = -(Time.deltaTime / FADE_OUT_TIME);
      }
      PlayerOnewindowsizingtimer = Mathf.Clamp01(PlayerOnewindowsizingtimer + step);
      SetPlayerWindowAlpha(0, PlayerOnewindowsizingtimer);
      if (PlayerTwoScreenHasFocus)
      {
        step = Time.deltaTime / FADE_IN_TIME;
      }
      else
      {
        step = -(Time.deltaTime / FADE_OUT_TIME);
      }
      PlayerTwowindowsizingtimer = Mathf.Clamp01(PlayerTwowindowsizingtimer + step);
      SetPlayerWindowAlpha(1, PlayerTwowindowsizingtimer);
    }

    private void SetPlayerWindowAlpha(int player, float alpha)
    {
      // player is 0 or 1; the loop runs over the description array length (4) and indexes the
      // other three per-player arrays the same way, so all of them must be at least that long.
      mPlayerBlankWindows[player].GetCanvasGroup().alpha = alpha;
      for (int i = 0; i < mPlayerCharDescriptions[player].Length; i++)
      {
        mPlayerCharNameLabels[player][i].SetAlpha(alpha);
        mPlayerCharDescriptions[player][i].SetAlpha(alpha);
        mPlayerPortraitShadows[player][i].SetAlpha(alpha);
        mPlayerPortraits[player][i].SetAlpha(alpha);
      }
    }

    public override string ToString()
    {
      return base.ToString();
    }

    /// <summary>
    /// Value type for a grid cell; its constructor takes column before row while HoverCharacter
    /// takes row before column, and assignments copy it.
    /// </summary>
    private struct Point
    {
      public int Column;
      public int Row;

      public Point (int column, int row)
      {
        Column = column;
        Row = row;
      }

      public bool MatchesPoint (Point other)
      {
        return Column == other.Column && Row == other.Row;
      }

      public bool MatchesCoordinates (int column, int row)
      {
        return Column == column && Row == row;
      }

      public override string ToString ()
      {
        return "(" + Column + "," + Row + ")";
      }
    }
  }
}
