using AnimationEngine;
using App.TextLabels;
using App.WrappedText;

namespace TBGFV_UNITY.Mono.Graphics.Scene
{
  public partial class CharacterSelectScene
  {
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
    /// Moves player one's cursor and info window to the hovered cell; nothing is built to move yet.
    /// </summary>
    private void AnimateCharacterSelect()
    {
    }

    private void AnimatePlayer2CharacterSelect()
    {
    }
  }
}
