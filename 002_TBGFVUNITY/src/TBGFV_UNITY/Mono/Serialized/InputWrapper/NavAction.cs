namespace TBGFV_UNITY.Mono.Serialized.InputWrapper
{
    /// <summary>
    /// Menu-navigation actions; the value is the Rewired action id.
    /// </summary>
    public enum NavAction
    {
        Cancel = 3,
        Fire3 = 4
    }
}
