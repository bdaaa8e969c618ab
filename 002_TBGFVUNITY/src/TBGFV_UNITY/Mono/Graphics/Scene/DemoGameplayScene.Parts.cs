using App.TextLabels;

namespace TBGFV_UNITY.Mono.Graphics.Scene
{
  public partial class DemoGameplayScene
  {
    private TextLabel wwwText;
    private DemoGamePlayData gamePlayData;
    private GameConfig gameConfigManager;
    private RandomPieceController randomPieceController;

    private bool IsGameReady()
    {
      return GameSession.GetInstance().IsReady();
    }
  }
}
