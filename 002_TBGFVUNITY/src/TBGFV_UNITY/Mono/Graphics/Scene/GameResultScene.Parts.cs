using App.TextLabels;

namespace TBGFV_UNITY.Mono.Graphics.Scene
{
  public partial class GameResultScene
  {
    private TextLabel resultPanel;
    private RandomPieceController randomPieceController;

    /// <summary>
    /// Shows the result of the finished stage; the result UI is not built yet.
    /// </summary>
    public void ShowResult()
    {
    }
  }
}
