/*
 * Credits scene holding an array of lines and a current index; DisplayTheNextLine walks at most
 * NB_OF_LINES (5) entries from that index, stopping early at the array end.
 */
namespace TBGFV_UNITY.Mono.Graphics.Scene
{
  public class CreditsScene : GameScene
  {
    private const string LINE_1 = "";
    private const string LINE_2 = "";
    private const int NB_OF_LINES = 5;

    private string[] lines;
    private int currentLine;
    public CreditsScene()
    {
    }

    private void DisplayTheNextLine ()
    {
      for (int i = currentLine; i < currentLine + NB_OF_LINES; i++)
      {
        if (i >= lines.Length)
        {
          break;
        }
      }
    }
  }
}
