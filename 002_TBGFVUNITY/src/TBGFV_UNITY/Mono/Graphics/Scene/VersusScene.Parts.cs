namespace TBGFV_UNITY.Mono.Graphics.Scene
{
  public partial class VersusScene
  {
    private MatchEntry[] matchEntries;

    private ScenePanel logoImage;
    private ScenePanel titleBackground;
    private ScenePanel backgroundImage;
    private ScenePanel backgroundTexture;
    private ScenePanel trackBackground1;
    private ScenePanel trackBackground2;

    private ScenePanel leftShade;
    private ScenePanel rightShade;
    private ScenePanel border1;
    private ScenePanel border2;
    private ScenePanel border3;
    private ScenePanel border4;
    private ScenePanel border5;
    private ScenePanel border6;
    private ScenePanel border7;
    private ScenePanel border8;
    private ScenePanel border9;
  }
}
