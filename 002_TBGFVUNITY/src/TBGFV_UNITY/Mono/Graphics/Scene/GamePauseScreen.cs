/*
 * Pause menu scene shown over gameplay, with main menu and options actions. HandleInput calls
 * CheckPauseCallBack when player one presses, when player two presses outside single-player mode,
 * or when the system button is pressed. MyUpdate keeps the resume button selected while canReset
 * holds and no other screen has focus, then drives the window transition. WithCloseAction stores
 * an optional callback that Unload runs before destroying the window.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TBGFV.DataModel;
using TBGFV_UNITY.Mono.Serialized.InputWrapper;
using AnimationEngine;
using Audio;

namespace TBGFV_UNITY.Mono.Graphics.Scene
{
  public partial class GamePauseScreen : GameScene
  {
    private ScrollWindowController window;
    private Button mainMenuButton;
    private Button optionsButton;
    private Button replayButton;

    private Action onExitingPause;

    private bool isSinglePlayerMode;
    private GameObject resumeButton;
    private GameMode playMode;

    public GamePauseScreen()
    {
      this.SetTransitionOnTime(0.3f);
      this.SetTransitionOffTime(0.2f);
    }

    /// <summary>
    /// Returns this for chaining; calling it with no argument clears any earlier action.
    /// </summary>
    public GamePauseScreen WithCloseAction(Action onExitingPause = null)
    {
      this.onExitingPause = onExitingPause;
      return this;
    }

    public override void Unload()
    {
      // The close action runs before the window is destroyed.
      if (onExitingPause != null)
      {
        onExitingPause();
      }
      Destroy(this.window.gameObject);
    }

    public override void HandleInput()
    {
      //the input manager checks if the player pressed start, esc during pause menu
      if (InputManager.CheckButtonDown(4, PlayerNum.One) ||
        ((!this.isSinglePlayerMode && InputManager.CheckButtonDown(4, PlayerNum.Two)) || InputManager.IsSystemButtonDown(12)))
      {
        CheckPauseCallBack();
      }
    }


    public override void MyUpdate(bool otherScreenHasFocus, bool coveredByOtherScreen)
    {
      if (canReset && !otherScreenHasFocus)
      {
        // Selected again every frame, so a cleared or moved selection returns to the resume
        // button.
        EventSystem.current.SetSelectedGameObject(resumeButton);
      }
      base.MyUpdate(otherScreenHasFocus, coveredByOtherScreen);
      window.UpdateTransition(GetTransitionAlpha());
    }


    private void GiveMainMenuButtonFunctionality()
    {
      UnityEngine.Debug.Log("Main Menu");
      if (HudPanel.GetInstance().IsVisible())
      {
        HudPanel.GetInstance().Hide();
      }
      // ensure that background scene is still there
      var backgroundScene = GameScene.GetScene<BackgroundScene>();
      backgroundScene.SetSpriteBackground("background", 1920, 1920);

      MainMenuScene mainMenuScene = GameScene.GetScene<MainMenuScene>();
      // Made visible before it is handed to the loading scene along with the background.
      mainMenuScene.SetVisible(true);

      LoadingScene.LoadScene(this.GameSceneManager, false, new GameScene[]
                                            { backgroundScene,
				                      mainMenuScene
						      });
      SoundManager.Instance.PlaySound(TBGFV.DataModel.Sounds.Cancel.ToString());
    }

    private void GiveOptionsButtonFunctionality()
    {
      UnityEngine.Debug.Log("Options");
      MainOptionsScene mainOptionsScene = GameScene.GetScene<MainOptionsScene>();
      // Options opens on top of the pause screen, with its intro not skipped.
      mainOptionsScene.skipIntro = false;

      this.GameSceneManager.AddScene(mainOptionsScene);
      SoundManager.Instance.PlaySound(TBGFV.DataModel.Sounds.Cancel.ToString());
    }
  }
}
