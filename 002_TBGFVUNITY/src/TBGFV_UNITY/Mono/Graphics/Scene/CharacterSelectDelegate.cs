namespace TBGFV_UNITY.Mono.Graphics.Scene
{
    /// <summary>
    /// Told the picked character's name and the picking player; true ends the selection.
    /// </summary>
    public delegate bool CharacterSelectDelegate(string characterName, int playerIndex);
}
