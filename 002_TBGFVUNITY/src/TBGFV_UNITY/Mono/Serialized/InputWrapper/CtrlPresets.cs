namespace TBGFV_UNITY.Mono.Serialized.InputWrapper
{
    /// <summary>
    /// A control preset; the value is the Rewired player id whose map it uses.
    /// </summary>
    public enum CtrlPresets
    {
        PlayerOne = 0,
        PlayerTwo = 1
    }
}
