namespace TBGFV_UNITY.Mono.Serialized.InputWrapper
{
    /// <summary>
    /// A game slot; the value is the Rewired player the slot starts mapped to.
    /// </summary>
    public enum PlayerNum
    {
        One = 0,
        Two = 1
    }
}
