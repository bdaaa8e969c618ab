using App.TextLabels;

namespace TBGFV_UNITY.Mono.Graphics.Scene
{
  public partial class DemoGameplayScene
  {
    private TextLabel wwwText;
    private DemoGamePlayData gamePlayData;
    private GameConfig gameConfigManager;
    private RandomPieceController randomPieceController;

    /// <summary>
    /// The configuration the games are made from; two of its characters, picked at random, play
    /// every game.
    /// </summary>
    public DemoGameplayScene Setup(GameConfig config)
    {
      gameConfigManager = config;
      randomPieceController = new RandomPieceController();
      string[] characters = new string[2];
      for (int i = 0; i < characters.Length; i++)
      {
        characters[i] = config.Characters[(int)(UnityEngine.Random.value * config.Characters.Length) % config.Characters.Length].ToString();
      }
      gamePlayData = new DemoGamePlayData(randomPieceController, characters);
      return this;
    }

    /// <summary>
    /// The characters of the two computer players.
    /// </summary>
    public string[] GetCharacters()
    {
      DemoPlayer[] players = gamePlayData.GetPlayers();
      return new[] { players[0].GetCharacter().GetName(), players[1].GetCharacter().GetName() };
    }

    private bool IsGameReady()
    {
      return GameSession.GetInstance().IsReady();
    }
  }
}
