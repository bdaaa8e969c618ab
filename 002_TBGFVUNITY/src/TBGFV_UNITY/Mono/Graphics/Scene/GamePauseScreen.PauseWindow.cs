using TBGFV.DataModel;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TBGFV_UNITY.Mono.Graphics.Scene
{
  public partial class GamePauseScreen
  {
    private bool canReset;

    /// <summary>
    /// Builds the window from "PauseUI" with its Resume, Options and Main Menu buttons; player
    /// two's Start counts only in a versus match.
    /// </summary>
    public override void Load()
    {
      window = this.GameSceneManager.Loading.ClonePrefab(null, "PauseUI").GetComponent<ScrollWindowController>();
      window.transform.SetParent(this.GameSceneManager.MainCanvas.transform, false);
      Transform content = window.GetContent();
      resumeButton = content.Find("Resume").gameObject;
      optionsButton = content.Find("Options").GetComponent<Button>();
      mainMenuButton = content.Find("MainMenu").GetComponent<Button>();
      resumeButton.GetComponent<Button>().onClick.AddListener(CheckPauseCallBack);
      optionsButton.onClick.AddListener(GiveOptionsButtonFunctionality);
      mainMenuButton.onClick.AddListener(GiveMainMenuButtonFunctionality);

      playMode = GameSession.GetInstance().CurrentMatch().Mode();
      isSinglePlayerMode = playMode != GameMode.Versus;
      canReset = true;
    }

    /// <summary>
    /// Resume is selected again only while nothing is, for example after the options screen
    /// closes, so moving between the buttons is not undone.
    /// </summary>
    private void Update()
    {
      canReset = EventSystem.current.currentSelectedGameObject == null;
    }

    /// <summary>
    /// Resumes the match by leaving the pause screen, once it is fully shown.
    /// </summary>
    private void CheckPauseCallBack()
    {
      if (IsIdle())
      {
        ExitScene();
      }
    }
  }
}
