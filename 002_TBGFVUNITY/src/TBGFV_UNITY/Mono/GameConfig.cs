using System.Collections.Generic;
using TBGFV.GameCharacters;

namespace TBGFV_UNITY.Mono
{
    /// <summary>
    /// The loaded game configuration: the characters the character select offers and the piece set.
    /// </summary>
    public class GameConfig
    {
        public readonly CharacterName[] Characters =
        {
            CharacterName.EvilEmperor, CharacterName.Doubt, CharacterName.GeminiBlack, CharacterName.Bartley,
            CharacterName.Roulette, CharacterName.Masquerade, CharacterName.Joaquin
        };
        public readonly List<PieceShape> Shapes;

        public GameConfig(LoadingManager loadingManager)
        {
            Shapes = EngineManager.LoadShapes(loadingManager);
        }
    }
}
