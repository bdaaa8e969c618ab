using AnimationEngine;
using App.TextLabels;
using App.WrappedText;
using TBGFV.GameCharacters;
using TBGFV_UNITY.Mono.Serialized.DataModel;
using TBGFV_UNITY.Mono.Serialized.InputWrapper;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TBGFV_UNITY.Mono.Graphics.Scene
{
  public partial class CharacterSelectScene
  {
    private const string LockedName = "Locked";

    /// <summary>
    /// The grid's cell objects by [row][column], named as the mouse hover reads them.
    /// </summary>
    private static readonly string[][] CellObjects =
    {
      new[] { "tsubaki", "leon", "luna", "peng" },
      new[] { "joseph", "harland", "jack", "rafael" }
    };

    /// <summary>
    /// The character each cell picks, as its SelectName handler reports it; the disabled cell
    /// picks nobody.
    /// </summary>
    private static readonly string[][] CellCharacters =
    {
      new[] { CharacterName.EvilEmperor.ToString(), null, CharacterName.GeminiBlack.ToString(), CharacterName.Doubt.ToString() },
      new[] { CharacterName.Roulette.ToString(), CharacterName.Masquerade.ToString(), CharacterName.Bartley.ToString(), CharacterName.Joaquin.ToString() }
    };

    private PortraitController[][] mCharIcons;
    private PortraitController[][] mCharIconShadows;
    private PortraitController[][] mCharIconHovers;
    private PortraitController[][] mPlayerPortraits;
    private PortraitController[][] mPlayerPortraitShadows;
    private TextLabel[][] mCharNameLabels;
    private TextLabel[][] mPlayerCharNameLabels;
    private WrappedTextLabel[][] mPlayerCharDescriptions;
    private ScenePanel mTitle;
    private ScenePanel mPlayerOnePanel;
    private ScenePanel mPlayerTwoPanel;
    private TextLabel mPlayerOneLabel;
    private TextLabel mPlayerTwoLabel;
    private TextLabel mPlayerOneCursorLabel;
    private TextLabel mPlayerTwoCursorLabel;
    private TextLabel mInstructionsLabel;
    private TextLabel mBackLabel;
    private TextLabel mTimeLimitText;

    /// <summary>
    /// Builds the grid and the player windows from "CharacterSelectUI". Each player window keeps
    /// one entry per grid column and shows the one under its cursor.
    /// </summary>
    public override void Load()
    {
      // Start allocates the grids, but would first run on the next frame, after this build and
      // before the first MyUpdate. It runs here instead, and the behaviour stays disabled so the
      // engine does not run it again; the scene manager drives the scene all the same.
      Start();
      enabled = false;

      Transform canvas = this.GameSceneManager.MainCanvas.transform;
      mGameObject = this.GameSceneManager.Loading.ClonePrefab(null, "CharacterSelectUI");
      mGameObject.transform.SetParent(canvas, false);
      Transform ui = mGameObject.transform;
      mCanvasGroup = mGameObject.GetComponent<CanvasGroup>();
      mTitle = ui.Find("Title").GetComponent<ScenePanel>();
      mPlayerOnePanel = ui.Find("PlayerOnePanel").GetComponent<ScenePanel>();
      mPlayerTwoPanel = ui.Find("PlayerTwoPanel").GetComponent<ScenePanel>();
      mBackgroundSpinner = ui.Find("BackgroundSpinner").GetComponent<SpriteRenderer>();
      mPlayerOneCursor = ui.Find("PlayerOneCursor").GetComponent<Image>();
      mPlayerTwoCursor = ui.Find("PlayerTwoCursor").GetComponent<Image>();
      mPlayerTwoCursor.gameObject.SetActive(mStage == 2);
      mPlayerOneLabel = Label(ui.Find("PlayerOnePanel/Label"));
      mPlayerTwoLabel = Label(ui.Find("PlayerTwoPanel/Label"));
      mPlayerOneCursorLabel = Label(ui.Find("PlayerOneCursor/Label"));
      mPlayerTwoCursorLabel = Label(ui.Find("PlayerTwoCursor/Label"));
      mInstructionsLabel = Label(ui.Find("Instructions"));
      mBackLabel = Label(ui.Find("Back"));
      ui.Find("TimeLimit").gameObject.SetActive(IsInMenu);
      mTimeLimitText = Label(ui.Find("TimeLimit"));

      EffectFactory effects = EffectFactory.Instance();
      UnityAction[][] handlers =
      {
        new UnityAction[] { SelectNameTwo, null, SelectNameThree, SelectNameFour },
        new UnityAction[] { SelectNameSix, SelectNameSeven, SelectNameEight, SelectNameNine }
      };
      for (int row = 0; row < CellObjects.Length; row++)
      {
        for (int column = 0; column < CellObjects[row].Length; column++)
        {
          Transform cell = ui.Find("Grid/" + CellObjects[row][column]);
          mCharIconShadows[row][column] = effects.CreatePortrait(cell, (SpriteData)null);
          mCharIcons[row][column] = effects.CreatePortrait(cell, (SpriteData)null);
          mCharIconHovers[row][column] = effects.CreatePortrait(cell, (SpriteData)null);
          mCharNameLabels[row][column] = Label(cell.Find("Name"));
          mCharNameLabels[row][column].SetText(CellCharacters[row][column] ?? LockedName);
          mPlayer1Selection[row][column] = cell.GetComponent<BButton>();
          if (handlers[row][column] != null)
          {
            mPlayer1Selection[row][column].onClick.AddListener(handlers[row][column]);
          }
          else
          {
            mPlayer1Selection[row][column].interactable = false;
          }
        }
      }

      // The player windows stay up when the grid is hidden after the last pick.
      mPlayerWindows = ui.Find("PlayerWindows").gameObject;
      mPlayerWindows.transform.SetParent(canvas, false);
      mPlayersWindowsCanvasGroup = mPlayerWindows.GetComponent<CanvasGroup>();
      for (int player = 0; player < mPlayerBlankWindows.Length; player++)
      {
        BlankWindowController window = mPlayerWindows.transform.Find(player == 0 ? "PlayerOneWindow" : "PlayerTwoWindow").GetComponent<BlankWindowController>();
        window.SetWindowPos(mWindowPosition[player].ToCenteredCanvasPosition());
        window.SetTextWindowDim(mWindowSize.x, mWindowSize.y);
        mPlayerBlankWindows[player] = window;
        for (int column = 0; column < mPlayerCharNameLabels[player].Length; column++)
        {
          Transform entry = window.transform.Find("Column" + column);
          mPlayerPortraitShadows[player][column] = effects.CreatePortrait(entry, (SpriteData)null);
          mPlayerPortraits[player][column] = effects.CreatePortrait(entry, (SpriteData)null);
          mPlayerCharNameLabels[player][column] = Label(entry.Find("Name"));
          mPlayerCharDescriptions[player][column] = new WrappedTextLabel();
          mPlayerCharDescriptions[player][column].Create(string.Empty, entry.Find("Description").gameObject, Color.white, 0, 0, Vector2.zero);
          mPlayerCharDescriptions[player][column].SetVisible(true);
        }
      }

      // The cursors drive the hover, so no UI element keeps the selection.
      EventSystem.current.SetSelectedGameObject(null);
      this.GameSceneManager.TitleBar().SetVisible(true);
      AnimateCharacterSelect();
      if (mStage == 2)
      {
        AnimatePlayer2CharacterSelect();
      }
    }

    private static TextLabel Label(Transform text)
    {
      TextLabel label = new TextLabel();
      label.Create(text.GetComponent<TextMesh>().text, text.gameObject, Color.white, 0, 0, Vector2.zero);
      label.SetVisible(true);
      return label;
    }

    /// <summary>
    /// Each player moves a cursor with their own keys and picks with their own submit; the
    /// disabled cell cannot be picked. Back from either player returns to the main menu. In
    /// two-player mode the second cursor takes player two's keys.
    /// </summary>
    public override void HandleInput()
    {
      UpdateMouseCursorCoordinates();
      if (!PlayerOneHasSelected)
      {
        if (MoveCursor(ref mPlayer1Point, PlayerNum.One))
        {
          AnimateCharacterSelect();
        }
        if (IsSubmitSelectButtonPressed(2))
        {
          Pick(0, mPlayer1Point);
        }
      }
      if (mStage == 2 && !PlayerTwoHasSelected)
      {
        if (MoveCursor(ref mPlayer2Point, PlayerNum.Two))
        {
          AnimatePlayer2CharacterSelect();
        }
        if (InputManager.CheckButtonDown(2, PlayerNum.Two))
        {
          Pick(1, mPlayer2Point);
        }
      }
      if (InputManager.CheckButtonDown(3, PlayerNum.One) || mStage == 2 && InputManager.CheckButtonDown(3, PlayerNum.Two))
      {
        BackCallback();
      }
    }

    /// <summary>
    /// Right and left step a column, up and down a row (row 0 on top); a step off the grid is
    /// ignored. True when the cursor moved.
    /// </summary>
    private bool MoveCursor(ref Point point, PlayerNum player)
    {
      int column = point.Column;
      int row = point.Row;
      if (InputManager.CheckButtonDown(0, player))
      {
        column++;
      }
      if (InputManager.CheckNegativeButtonDown(0, player))
      {
        column--;
      }
      if (InputManager.CheckButtonDown(1, player))
      {
        row--;
      }
      if (InputManager.CheckNegativeButtonDown(1, player))
      {
        row++;
      }
      if (column < 0 || column >= Columns || row < 0 || row >= Rows || point.MatchesCoordinates(column, row))
      {
        return false;
      }
      point.Column = column;
      point.Row = row;
      return true;
    }

    private void Pick(int player, Point point)
    {
      if (!IsValidPoint(point))
      {
        return;
      }
      mSelectingPlayer = player;
      OnButtonPressed(mPlayer1Selection[point.Row][point.Column]);
    }

    /// <summary>
    /// Moves player one's cursor to the hovered cell and slides their window in again, showing
    /// the hovered character.
    /// </summary>
    private void AnimateCharacterSelect()
    {
      ShowHovered(0, mPlayer1Point, mPlayerOneCursor);
      PlayerOneScreenHasFocus = true;
      mPlayerOneSlideTimer = 1f;
    }

    private void AnimatePlayer2CharacterSelect()
    {
      ShowHovered(1, mPlayer2Point, mPlayerTwoCursor);
      PlayerTwoScreenHasFocus = true;
      mPlayerTwoSlideTimer = 1f;
    }

    private void ShowHovered(int player, Point point, Image cursor)
    {
      cursor.transform.position = mPlayer1Selection[point.Row][point.Column].transform.position;
      Transform window = mPlayerBlankWindows[player].transform;
      for (int column = 0; column < mPlayerCharNameLabels[player].Length; column++)
      {
        window.Find("Column" + column).gameObject.SetActive(column == point.Column);
      }
      mPlayerCharNameLabels[player][point.Column].SetText(CellCharacters[point.Row][point.Column] ?? LockedName);
    }
  }
}
