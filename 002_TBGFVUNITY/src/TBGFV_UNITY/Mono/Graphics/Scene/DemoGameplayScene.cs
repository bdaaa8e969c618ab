/*
 * Plays a demo match of randomly generated games, with a pulsing press-key sprite, a logo and a
 * text label drawn over it. Load builds that overlay, queues 50 random games when a config manager
 * is present, starts the theme music of the character at player index 1 and hands the current
 * session to the engine. MyUpdate then advances the game at double speed and animates the prompt.
 * Any key returns to the main menu through the loading scene, and Unload stops the session,
 * restores the cursor and tears down the shared UI parents.
 */
using System;
using System.Text;
using UnityEngine;
using TBGFV.GameEngine.Input;
using TBGFV_UNITY.Mono.Serialized.InputWrapper;
using TBGFV_UNITY.Graphics.Sprites.Lib;
using Steamworks;
using AnimationEngine;
using App.TextLabels;
using Audio;

namespace TBGFV_UNITY.Mono.Graphics.Scene
{
  public partial class DemoGameplayScene : GameScene
  {
    private const float PRESS_KEY_TIMER_DELTA = 0.01f;
    private const float LOGO_BLINK_TIMER_DELTA = 0.025f;

    private const float LOGO_ALPHA_DELTA = 0.4f;

    /// <summary>
    /// Base scale of the prompt; MyUpdate varies it by ±0.025 around this value.
    /// </summary>
    private const float PRESS_KEY_BASE_SIZE = 0.5f;

    /// <summary>
    /// Both Y values are applied negated, placing the prompt at -4.8 and the logo at -3.4 in local
    /// space.
    /// </summary>
    private const float WWW_POSITION_Y = 4.8f;
    private const float LOGO_POSITION_Y = 3.4f;

    private const string WWW_TEXT = "www.WelteLor.com";

    // session state
    protected InputManager InputSource;

    protected PlayerInputState[] PlayerInputStates;
    protected PlayerNum[] PlayerNumbers;

    /// <summary>
    /// Held in a field so the Steam overlay callback registration stays referenced while the scene
    /// lives.
    /// </summary>
    private Callback<GameOverlayActivated_t> myCallback;

    private SpriteRenderer pressKey;
    private SpriteRenderer logo;

    private float wwwSize = 0.2f;

    public DemoGameplayScene()
    {
      InputSource = InputManager.Instance;
    }

    #region GameScene Implementation

    void OnEnable()
    {
      myCallback = Callback<GameOverlayActivated_t>.Create(OnGameOverlayActivated);
    }
    void OnGameOverlayActivated(GameOverlayActivated_t pCallback)
    {
    }
    public override void Load()
    {
      LoadingManager manager = this.GameSceneManager.Loading;

      // Make the mouse invisible //
      Cursor.visible = false;

      // Press a key //
      pressKey = SpriteFactory.CreateSprite(gameObject, "Graphics/Screens/pressKeyStart", "pressKeyMessage", true);
      pressKey.transform.localPosition = new Vector2(0, -WWW_POSITION_Y);
      // The prompt sorts on layer 8, above the logo and label on layer 7; all of them use order 5.
      pressKey.sortingLayerID = 8;
      pressKey.sortingOrder = 5;

      // Logo //
      logo = SpriteFactory.CreateSprite(gameObject, "Graphics/Screens/logo2", "logo", true);
      logo.sortingLayerID = 7;
      logo.sortingOrder = 5;
      SpriteFader.SetAlpha(logo, 0.75f);
      logo.transform.localScale = new Vector2(0.4f, 0.4f);
      logo.transform.localPosition = new Vector2(0, -LOGO_POSITION_Y);
      // The label is placed relative to the logo, converted to grid space and offset by (110, 80).
      Vector2 spritePosition = (Vector2)VectorExtensions.ToGridSpace(logo.transform.localPosition);

      GameObject advPackText = manager.GetTextObject(base.transform, GameFont.ComboText);
      wwwText = new TextLabel();
      wwwText.Create(WWW_TEXT, advPackText, UnityEngine.Color.white, 0, 10, spritePosition + new Vector2(110f, 80f), false, 1f);
      wwwText.SetScale(new Vector2(wwwSize, wwwSize));
      wwwText.SetSortingLayerId(7);
      wwwText.ApplySortingOrder(5);
      wwwText.SetVisible(true);

      // Load the game config file and start the game.
      if (gameConfigManager != null)
      {
        // Queues 50 random games and sizes the piece controller for the same count, so all three
        // calls use numGames.
        int numGames = 50;
        for (int i = 0; i < numGames; i++)
        {
          gamePlayData.AddRandomGame(gamePlayData.Settings().RandomGame);
        }
        UnityEngine.Debug.Log("Current gamecount " + gamePlayData.Settings().GetRandomGameCount());
        gamePlayData.PrepareNextRandomGameSession(numGames, gameConfigManager);
        randomPieceController.Setup(numGames);
      }

      // Uses the theme of the character at player index 1.
      MusicManager.Instance.Play(gamePlayData.GetPlayers()[1].GetCharacter().GetThemeSong(), false, 1f);
      MusicManager.Instance.ClearCrossfade(1f);
      UiHelpers.ActiveParent.SetActive(true);
      this.GameSceneManager.SceneRoot.SetActive(true);

      // The session is attached before Begin starts it, and MyUpdate attaches it again every
      // frame.
      EngineManager.GetInstance().Attach(randomPieceController, gamePlayData.CurrentSession());
      EngineManager.GetInstance().Begin(gamePlayData.CurrentSession(), false);
    }

    public override void Unload()
    {
      if (HudPanel.GetInstance().IsVisible())
      {
        HudPanel.GetInstance().Hide();
      }
      // Restores the cursor hidden in Load.
      Cursor.visible = true;

      MusicManager.Instance.Unload();
      GameSession.GetInstance().Stop();
      // Detaches the shared UI parent objects from their current parents and deactivates the
      // active one along with the scene root.
      UiHelpers.ActiveParent.transform.parent = null;
      UiHelpers.InactiveParent.transform.parent = null;
      UiHelpers.ActiveParent.SetActive(false);
      this.GameSceneManager.SceneRoot.SetActive(false);
      Destroy(this);

      this.GameSceneManager.GetFader().TransitionAlpha(1f, 0f, 0.8f);
      this.GameSceneManager.GetFader().TransitionColor(0f, 1f, 1f);
    }

    public override void HandleInput()
    {
      // Input is ignored until the session is ready and no popup is open.
      if (!GameSession.GetInstance().IsReady() || IsPopupActive())
      {
        return;
      }
      // Any key ends the demo: the background is reset, the main menu is loaded, and then the
      // session stops and the play data quits.
      if (Input.anyKeyDown)
      {
        UnityEngine.Debug.Log("QUITTING DEMO");
        SoundManager.Instance.PlaySound(TBGFV.DataModel.Sounds.Cancel.ToString());
        var backgroundScene = GameScene.GetScene<BackgroundScene>();
        backgroundScene.SetSpriteBackground("background", 1920, 1920);
        LoadingScene.LoadScene(this.GameSceneManager, false, new GameScene[]
                                                        { backgroundScene,
                                                          GameScene.GetScene<MainMenuScene>().SetVisible(true)});
        GameSession.GetInstance().Stop();
        gamePlayData.Quit(true);
      }
    }

    private void CheckPauseCallBack()
    {
      // No pause screen opens while quitting or before the game is ready.
      if (gamePlayData.IsQuitting() || !IsGameReady())
      {
        return;
      }
      GamePauseScreen pauseScreen = GameScene.GetScene<GamePauseScreen>();
      this.GameSceneManager.AddScene(pauseScreen);
    }

    public override void MyUpdate(bool otherScreenHasFocus, bool coveredByOtherScreen)
    {
      base.MyUpdate(otherScreenHasFocus, coveredByOtherScreen);
      // The pause state is pushed to the manager every frame, even when the scene is covered.
      this.GameSceneManager.ChangePauseGameState(gamePlayData.IsPaused());

      if (coveredByOtherScreen)
      {
        return;
      }

      // Advances play by twice the frame time, so the demo runs at double speed.
      this.gamePlayData.Update(Time.deltaTime*2f);
      // Both values share sin(time * 3.5), a period of about 1.8 s: scale swings from 0.475 to
      // 0.525 and alpha from 0.1 to 0.9.
      float vOffset = PRESS_KEY_BASE_SIZE + (float)Math.Sin(Time.time * 3.5) * 0.025f;
      float vAlpha = 0.5f + (float)Math.Sin(Time.time * 3.5) * 0.4f;
      SpriteFader.SetAlpha(pressKey, vAlpha);
      pressKey.transform.localScale = new Vector2(vOffset, vOffset);
      EngineManager.GetInstance().Attach(randomPieceController, gamePlayData.CurrentSession());
    }

    public override string ToString()
    {
      // Multi-line dump: the type name, the transition position, a separator, then the play data.
      var sb = new StringBuilder(20);
      sb.AppendLine(this.GetType().Name);
      sb.AppendLine("Transition: " + this.GetTransitionPosition().ToString());
      sb.AppendLine("------------");
      sb.AppendLine(gamePlayData.ToString());

      return sb.ToString();
    }
    #endregion
  }
}
