namespace TBGFV_UNITY.Mono.Graphics.Scene
{
  public partial class GamePauseScreen
  {
    private bool canReset;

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
