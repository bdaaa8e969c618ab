using System;
using App.TextLabels;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TBGFV_UNITY.Mono.Graphics.Scene
{
  public partial class GameResultScene
  {
    private TextLabel resultPanel;
    private RandomPieceController randomPieceController;

    /// <summary>
    /// The result to show and the watcher that Continue (false) or Retry (true) tells.
    /// </summary>
    public GameResultScene Configure(ResultModel result, Action<bool> watcher)
    {
      stateResult = result;
      OnBackGameResultWatcherNotifCallBack = watcher;
      return this;
    }

    /// <summary>
    /// The result has arrived: the screen replaces the match, over the menu background.
    /// </summary>
    public void ShowResult()
    {
      gameLoaded = true;
      BackgroundScene background = GetScene<BackgroundScene>();
      background.SetSpriteBackground(GameSession.GetInstance().MenuBackground(), 1920, 1920);
      LoadingScene.LoadScene(this.GameSceneManager, false, background, this);
    }

    /// <summary>
    /// Builds the result UI from "GameResultUI" once a result has arrived: the winner, each
    /// player's HP, cleared rows and rank, and the Continue and Retry buttons.
    /// </summary>
    public override void Load()
    {
      if (!gameLoaded)
      {
        return;
      }
      windows = this.GameSceneManager.Loading.ClonePrefab(null, "GameResultUI");
      windows.transform.SetParent(this.GameSceneManager.MainCanvas.transform, false);
      Transform ui = windows.transform;
      backdropImage = ui.Find("Backdrop").GetComponent<RawImage>();
      ResultsImageTransform = ui.Find("ResultsImage");
      playerOneRank = ResultsImageTransform.Find("Rank1").GetComponent<RankDisplay>();
      playerTwoRank = ResultsImageTransform.Find("Rank2").GetComponent<RankDisplay>();
      backBWC = ui.Find("BackWindow").GetComponent<BlankWindowController>();
      continueButton = backBWC.transform.Find("Continue").GetComponent<BButton>();
      retryResult = backBWC.transform.Find("Retry").GetComponent<BButton>();
      screenSaver = ui.Find("ScreenSaver").GetComponent<SpriteRenderer>();

      continueButton.gameObject.GetComponentInChildren<Text>().text = buttonBackState;
      continueButton.onClick.AddListener(() => Press(false));
      retryResult.onClick.AddListener(() => Press(true));
      leftBoardStartPosition = backdropImage.transform.localPosition.x;
      rightBoardStartPosition = continueButton.transform.localPosition.x;

      int winner = stateResult.Winner;
      resultPanel = new TextLabel();
      resultPanel.Create("Player " + (winner + 1) + " wins! (" + stateResult.Players[winner].GetCharacter() + ")",
        ui.Find("ResultPanel").gameObject, Color.white, 0, 0, Vector2.zero);
      resultPanel.SetVisible(true);
      gameObjectStartPosition = resultPanel.PositionPx();

      RankDisplay[] ranks = { playerOneRank, playerTwoRank };
      for (int i = 0; i < ranks.Length; i++)
      {
        MatchPlayer player = stateResult.Players[i];
        ResultsImageTransform.Find("Player" + (i + 1)).GetComponent<Text>().text =
          "P" + (i + 1) + " " + player.GetCharacter() + "  HP " + player.GetHp() + "  Rows " + player.GetRowsCleared();
        int rank = GameSession.GetInstance().GetRank(i);
        ranks[i].Show(rank, rank, 0f);
      }

      // Local ranks need no server, so the rank change is known at once.
      currentRank = stateResult.RankBefore;
      resultRetrieved = true;
    }

    /// <summary>
    /// Continue takes the selection only once this screen has focus, so the key that closes the
    /// rank-up popup above it does not press a button too.
    /// </summary>
    private void Update()
    {
      if (gameLoaded && IsIdle() && HasFocus() && EventSystem.current.currentSelectedGameObject == null)
      {
        EventSystem.current.SetSelectedGameObject(continueButton.gameObject);
      }
    }

    /// <summary>
    /// Only the first press counts.
    /// </summary>
    private void Press(bool retry)
    {
      if (hasClicked)
      {
        return;
      }
      hasClicked = true;
      if (retry)
      {
        Confirm();
      }
      else
      {
        Quit();
      }
    }
  }
}
