namespace TBGFV.GameCharacters
{
    /// <summary>
    /// Every character. The names build asset keys ("&lt;name&gt;-bundle", "&lt;name&gt;face",
    /// "&lt;name&gt;Cutin"), so they match the assets exactly.
    /// </summary>
    public enum CharacterName
    {
        EvilEmperor,
        Doubt,
        GeminiBlack,
        Bartley,
        Roulette,
        Masquerade,
        Joaquin,
        Harland,
        Neosapien_Red_female
    }
}
