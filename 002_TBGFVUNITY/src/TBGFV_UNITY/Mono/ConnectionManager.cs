namespace TBGFV_UNITY.Mono
{
    /// <summary>
    /// The network connection of the match.
    /// </summary>
    public class ConnectionManager
    {
        private GameClientType mClientType = GameClientType.Local;

        /// <summary>
        /// Allows the disconnection packet to be sent once the match hands over.
        /// </summary>
        public void SetDisconnect()
        {
        }

        public GameClientType GetGameClientType()
        {
            return mClientType;
        }
    }

    public enum GameClientType
    {
        Local
    }
}
