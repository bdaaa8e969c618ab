namespace TBGFV_UNITY.Graphics.Sprites.Lib
{
    /// <summary>
    /// Text styles; the lower-cased name is the key LoadingManager registers the text prefab under.
    /// </summary>
    public enum GameFont
    {
        BlueText,
        DisplayText,
        InvertedDisplayText,
        RedText,
        ComboText
    }
}
