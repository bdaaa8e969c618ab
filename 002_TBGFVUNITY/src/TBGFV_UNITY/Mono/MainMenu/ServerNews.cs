namespace TBGFV_UNITY.Mono.MainMenu
{
    /// <summary>
    /// The message of the day.
    /// </summary>
    public class ServerNews
    {
        public string Header;
        public string Body;
    }
}
