namespace TBGFV.GameCharacters
{
    /// <summary>
    /// The story-mode opponents, spelled as in CharacterName: story mode parses CharacterName
    /// strings into this enum.
    /// </summary>
    public enum Characters
    {
        EvilEmperor,
        Doubt,
        GeminiBlack,
        Bartley,
        Roulette,
        Masquerade,
        Joaquin
    }
}
