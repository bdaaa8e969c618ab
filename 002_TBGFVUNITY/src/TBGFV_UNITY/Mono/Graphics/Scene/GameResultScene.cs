/*
 * Result screen shown after a match. MyUpdate first checks that the result loaded; if it did not,
 * it queues a single error message, and closing that message reports false to the result callback.
 * Once loaded, the scene animates the panel, backdrop, buttons and results image from the
 * transition values and shows the rank-up scene once after the result arrives. It can also start
 * demo mode after a random idle time that any key resets. Quit and Confirm play the cancel cue and
 * report false or true to the same callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TBGFV_UNITY.Mono.Serialized.InputWrapper;
using AnimationEngine;
using App.TextLabels;
using Audio;

namespace TBGFV_UNITY.Mono.Graphics.Scene
{
  public partial class GameResultScene : GameScene
  {
    /// <summary>
    /// Distance a window slides over its share of the transition.
    /// </summary>
    private const float WINDOW_SLIDING_DISTANCE_FACTOR = 2000;
    private const float RESULT_MESSAGE_FADE_IN_START_TIMINGS = 0.7f;
    private GameObject windows;

    private BButton continueButton;
    private BButton retryResult;

    private RawImage backdropImage;

    private Transform ResultsImageTransform;
    private RankDisplay playerOneRank;
    private RankDisplay playerTwoRank;
    private bool resultRetrieved;
    /// <summary>
    /// Set when the rank-up scene is queued, so it is added only once.
    /// </summary>
    private bool hasShownRankUpScreen;

    private int currentRank;

    private float leftBoardStartPosition;
    private float rightBoardStartPosition;
    private float grcStartPosition;

    private Vector2 gameObjectStartPosition;
    private string buttonBackState = "Continue";
    private ResultModel stateResult;
    private Font resultFont;
    private Action<bool> OnBackGameResultWatcherNotifCallBack;

    private bool moveScreenToMainMenu;
    private bool hasClicked;

    private bool gameLoaded;
    private bool hasShownError;

    private ScrollWindowController scrollWindowController;
    private BlankWindowController backBWC;

    private double demoTimer;
    private bool hasDemoChanged;
    private double demoTimeLimit;
    private const double MIN_GAME_RESULTS_TIME = 180;
    private const double MAX_RANDOMIZE_GAME_RESULTS = 240;
    private SpriteRenderer screenSaver;

    public GameResultScene()
    {
    }

    void Awake()
    {
      base.SetTransitionOnTime(0.8f);
      this.SetTransitionOffTime(0.5f);
      // Example: Random.value 0.25 gives a demo limit of 180 + 0.25 * 60 = 195 seconds.
      demoTimeLimit = MIN_GAME_RESULTS_TIME + UnityEngine.Random.value * (MAX_RANDOMIZE_GAME_RESULTS - MIN_GAME_RESULTS_TIME);
    }

    public override void HandleInput()
    {
      base.HandleInput();
      if (InputManager.anyKey)
      {
        // Any key restarts the idle count toward the demo.
        demoTimer = 0;
      }
    }

    public override void Unload()
    {
      // Nothing was created if the game never loaded, so nothing is destroyed.
      if (!gameLoaded)
      {
        return;
      }
      if (scrollWindowController != null)
      {
        Destroy(scrollWindowController.gameObject);
      }
      Destroy(windows);
      Destroy(backBWC.gameObject);
    }

    public override void MyUpdate(bool otherScreenHasFocus, bool coveredByOtherScreen)
    {
      base.MyUpdate(otherScreenHasFocus, coveredByOtherScreen);
      if (!gameLoaded)
      {
        if (!hasShownError)
        {
          // The flag is set before queuing so the message is added only once; the return below
          // still skips all other updates every frame.
          hasShownError = true;
          this.GameSceneManager.AddScene(GameScene.GetScene<MessageScene>().Show("Oops, something went wrong with that match.", 2f,
              new Action(() =>
              {
                // Closing the message reports false, the same outcome as Quit.
                OnBackGameResultWatcherNotifCallBack(false);
              }), false, 1400f, 300f));
        }

        return;
      }

      UpdateGameResultAnimations();

      if (resultRetrieved && !hasShownRankUpScreen)
      {
        // only handle rank up if the result is retrieved and 
        // not being shown yet
        hasShownRankUpScreen = true;
        // The rank-up scene is initialized with a null first argument and currentRank.
        this.GameSceneManager.AddScene(GameScene.GetScene<RankUpScene>().Initialize(null, currentRank));
      }
      if (PathConfig.DemoModeEnabled)
      {
        demoTimer += Time.deltaTime;
        // Starts the demo once, when the idle time passes the limit and the scene is active.
        if (demoTimer >= demoTimeLimit && !hasDemoChanged && GetState() == SceneState.Active)
        {
          GameSession.GetInstance().StartDemo(true);
          hasDemoChanged = true;
        }
      }
    }

    private void UpdateGameResultAnimations()
    {
      // Panel offset: transition position 1 gives 2000, 0.7 gives 1000, and 0.4 or below is
      // clamped to 0 on the next line.
      float windowTrnasition = WINDOW_SLIDING_DISTANCE_FACTOR * ((GetTransitionPosition() - 0.4f) / 0.6f);

      resultPanel.SetPosition(gameObjectStartPosition + new Vector2(Mathf.Max(0, windowTrnasition), 0), Vector2.zero, false);

      // update backdrop position 
      float leftB = Mathf.Lerp(leftBoardStartPosition, 530f, (GetTransitionAlpha() - 0.25f) / 0.45f);
      // Mathf.Lerp clamps t, so the backdrop x stays at its start position until alpha 0.25 and
      // reaches 530 at alpha 0.7.
      Vector3 screenPos = backdropImage.transform.localPosition;
      backdropImage.rectTransform.localPosition = new Vector3(leftB, screenPos.y, screenPos.z);

      // update button positions 
      float rightB = Mathf.Lerp(rightBoardStartPosition, 718.5f, (GetTransitionAlpha() - 0.25f) / 0.45f);
      // Both buttons share the same x, which reaches 718.5 over the same alpha range.
      Vector3 screenPos3 = continueButton.transform.localPosition;
      Vector3 screenPos4 = retryResult.transform.localPosition;
      continueButton.transform.localPosition = new Vector3(rightB, screenPos3.y, screenPos3.z);
      retryResult.transform.localPosition = new Vector3(rightB, screenPos4.y, screenPos4.z);

      // update results image position 
      float backDropPosition = WINDOW_SLIDING_DISTANCE_FACTOR * ((GetTransitionPosition() - 0.6f) / 0.6f);
      // Starts later than the panel: position 1 gives about 1333, and 0.6 or below gives 0.
      backDropPosition = Math.Max(0f, backDropPosition);

      // While a popup is open the results image stays in place and only the screen saver sprite
      // fades.
      if (!IsPopupActive ())
      {
        ResultsImageTransform.localPosition = new Vector3(backDropPosition, ResultsImageTransform.localPosition.y, ResultsImageTransform.localPosition.z);
      }
      else
      {
        SpriteFader.SetAlpha(screenSaver, GetTransitionAlpha());
      }

      if (scrollWindowController != null)
      {
        scrollWindowController.UpdateTransition(GetTransitionAlpha());
      }
      // backBWC is faded without a null check, unlike the optional scroll window.
      this.backBWC.UpdateTransition(GetTransitionAlpha());

      if (this.randomPieceController != null)
      {
        this.randomPieceController.SetTextTransition(GetTransitionAlpha());
      }
    }

    /// <summary>
    /// Plays the cancel cue, then reports false; Confirm does the same but reports true.
    /// </summary>
    public void Quit()
    {
      OnBackButtonClick();
      OnBackGameResultWatcherNotifCallBack(false);
    }

    public void Confirm()
    {
      OnBackButtonClick();
      OnBackGameResultWatcherNotifCallBack(true);
    }

    private void OnBackButtonClick()
    {
      SoundManager.Instance.PlaySound(TBGFV.DataModel.Sounds.Cancel.ToString());
    }
  }
}
